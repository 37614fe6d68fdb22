/*
 * Carries a pass flag and a message; a new instance starts with false and null.
 */
namespace TimeTrack.App.Models
{
    public class ValidationModel
    {
        public bool Validated { get; set; }
        public string Message { get; set; }
        public ValidationModel()
        {
        }
    }
}
