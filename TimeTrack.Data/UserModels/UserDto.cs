/*
 * Carries a username and password as two settable strings, with no validation.
 */
namespace TimeTrack.Data.UserModels
{
    public class UserDto
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
