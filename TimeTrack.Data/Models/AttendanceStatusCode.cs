/*
 * Lookup row pairing an attendance status id with its description; Id is caller-assigned.
 */
namespace TimeTrack.Data.Models
{
    public class AttendanceStatusCode
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
