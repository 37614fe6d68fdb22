/*
 * Flat record pairing an activity and a customer with a flag for whether that time was validated.
 */
namespace TimeTrack.Data.ClientModels
{
    public class ValidationDisplay
    {
        public int ActivityId { get; set; }

        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        public bool TimeValidated { get; set; }
    }
}
