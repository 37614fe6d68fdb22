/*
 * Lookup row pairing an assignment status id with its description; DataContext makes Id
 * caller-assigned.
 */
namespace TimeTrack.Data.Models
{
    public class AssignmentStatusCode
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
