/*
 * Wraps a single daily punch log id in one settable property.
 */
namespace TimeTrack.App.Models
{
    public class DailyPunchLogIdModel
    {
        public int DailyPunchLogId { get; set; }
    }
}
