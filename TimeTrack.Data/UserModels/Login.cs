/*
 * Holds the submitted sign-in fields; the Required attributes make validation reject a missing or
 * empty value with the given message.
 */
using System.ComponentModel.DataAnnotations;

namespace TimeTrack.Data.UserModels
{
    public class Login
    {
        [Required(ErrorMessage = "User Name is required!")]
        public string UserName { get; set; }

        [Required(ErrorMessage = "Password is required!")]
        public string Password { get; set; }

        public Login()
        {
            
        }
    }
}
