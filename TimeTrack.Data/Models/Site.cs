/*
 * Named site record whose Id the database does not generate.
 */
namespace TimeTrack.Data.Models
{
    public class Site
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
