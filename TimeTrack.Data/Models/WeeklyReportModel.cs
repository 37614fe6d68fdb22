/*
 * Weekly view for one customer and assignment, holding up to seven attendance records, one per
 * weekday; TotalWeeklyTime sums their computed totals on each read and formats the result as hours
 * and minutes.
 */
using System;

namespace TimeTrack.Data.Models
{
    public class WeeklyReportModel
    {
        public int? CustomerId { get; set; }        
        public CustomerAssignment CustomerAssignment { get; set; } 
        public string CustomerName { get; set; }
        public CustomerAttendance SundayAttendance { get; set; }
        public CustomerAttendance MondayAttendance { get; set; }
        public CustomerAttendance TuesdayAttendance { get; set; }
        public CustomerAttendance WednesdayAttendance { get; set; }
        public CustomerAttendance ThursdayAttendance { get; set; }
        public CustomerAttendance FridayAttendance { get; set; }
        public CustomerAttendance SaturdayAttendance { get; set; }

        public string TotalWeeklyTime
        {
            get
            {
                return CalculateTotalWeeklyTime();
            }            
        }

        private string CalculateTotalWeeklyTime()
        {
            // A missing day counts as zero; each present day uses CustomerAttendance.TotalTime,
            // which already adds additional time and subtracts lunch.
            TimeSpan sunday = SundayAttendance?.TotalTime ?? TimeSpan.Zero;
            TimeSpan monday = MondayAttendance?.TotalTime ?? TimeSpan.Zero;
            TimeSpan tuesday = TuesdayAttendance?.TotalTime ?? TimeSpan.Zero;
            TimeSpan wednesday = WednesdayAttendance?.TotalTime ?? TimeSpan.Zero;
            TimeSpan thursday = ThursdayAttendance?.TotalTime ?? TimeSpan.Zero;
            TimeSpan friday = FridayAttendance?.TotalTime ?? TimeSpan.Zero;
            TimeSpan saturday = SaturdayAttendance?.TotalTime ?? TimeSpan.Zero;

            TimeSpan result = sunday + monday + tuesday + wednesday + thursday + friday + saturday;
            // Days are folded into hours: 45h30 is held as 1 day 21 hours 30 minutes, which gives
            // 45.
            var normalizedhours = (result.Days * 24) + result.Hours;
            // D2 pads to at least two digits, giving "45:30" or "07:05"; larger values keep all
            // their digits, and seconds are dropped.
            return string.Format("{0:D2}:{1:D2}", normalizedhours, result.Minutes);
        }
    }
}
