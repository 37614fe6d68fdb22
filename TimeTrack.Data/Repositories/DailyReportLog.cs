namespace TimeTrack.Data.Repositories
{
    /// <summary>
    /// Holds no state or members yet.
    /// </summary>
    public class DailyReportLog
    {
        public DailyReportLog()
        {
        }
    }
}
