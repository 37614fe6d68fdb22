/*
 * Wraps a single customer id in one settable property.
 */
namespace TimeTrack.App.Models
{
    public class CustomerIdModel
    {
        public int CustomerId { get; set; }
    }
}
