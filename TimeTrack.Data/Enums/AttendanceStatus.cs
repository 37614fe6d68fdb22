namespace TimeTrack.Data.Enums
{
    /// <summary>
    /// Attendance statuses that ValidationService checks. Values follow the seeded
    /// AttendanceStatusCodes where one fits (Worked is the code stored on records with times);
    /// Cancelled, Scheduled and Rescheduled have no seeded code.
    /// </summary>
    public enum AttendanceStatus
    {
        Unknown = 0,
        Worked = 1,
        Unscheduled = 2,
        Absent = 3,
        SickLeave = 4,
        Cancelled = 10,
        Scheduled = 11,
        Rescheduled = 12
    }
}
