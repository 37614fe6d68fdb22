namespace TimeTrack.App.Models
{
    /// <summary>
    /// Attendance status codes as DataInitializer seeds them.
    /// </summary>
    public enum AttendanceStatus
    {
        Scheduled = 1,
        NoSchedule = 2,
        NoShow = 3
    }
}
