/*
 * Printable weekly row for one customer: each day's check-in, check-out, comment and total time
 * arrive as preformatted strings, and TotalWeeklyTime parses the seven day totals back into time
 * spans, adds them and formats the sum as hours and minutes.
 */
using System;

namespace TimeTrack.Data.Models
{
    public class PrintedWeeklyReportModel
    {       
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string SundayCheckIn { get; set; }
        public string SundayCheckOut { get; set; }
        public string SundayComment { get; set; }
        public string SundayTotalTime { get; set; }

        public string MondayCheckIn { get; set; }
        public string MondayCheckOut { get; set; }
        public string MondayComment { get; set; }
        public string MondayTotalTime { get; set; }

        public string TuesdayCheckIn { get; set; }
        public string TuesdayCheckOut { get; set; }
        public string TuesdayComment { get; set; }
        public string TuesdayTotalTime { get; set; }

        public string WednesdayCheckIn { get; set; }
        public string WednesdayCheckOut { get; set; }
        public string WednesdayComment { get; set; }
        public string WednesdayTotalTime { get; set; }

        public string ThursdayCheckIn { get; set; }
        public string ThursdayCheckOut { get; set; }
        public string ThursdayComment { get; set; }
        public string ThursdayTotalTime { get; set; }

        public string FridayCheckIn { get; set; }
        public string FridayCheckOut { get; set; }
        public string FridayComment { get; set; }
        public string FridayTotalTime { get; set; }

        public string SaturdayCheckIn { get; set; }
        public string SaturdayCheckOut { get; set; }
        public string SaturdayComment { get; set; }
        public string SaturdayTotalTime { get; set; }

        /// <summary>
        /// Recomputed from the day strings on every read, so it follows later changes to them.
        /// </summary>
        public string TotalWeeklyTime {
            get
            {
                return this.CalculateTotalTime();
            } }

        private string CalculateTotalTime()
        {
            TimeSpan sunday;
            // TryParse sets the out value to zero when parsing fails, so a null, empty or
            // unreadable day total adds nothing; parsing follows the current culture.
            TimeSpan.TryParse(this.SundayTotalTime, out sunday);

            TimeSpan monday;
            TimeSpan.TryParse(this.MondayTotalTime, out monday);

            TimeSpan tuesday;
            TimeSpan.TryParse(this.TuesdayTotalTime, out tuesday);

            TimeSpan wednesday;
            TimeSpan.TryParse(this.WednesdayTotalTime, out wednesday);

            TimeSpan thursday;
            TimeSpan.TryParse(this.ThursdayTotalTime, out thursday);

            TimeSpan friday;
            TimeSpan.TryParse(this.FridayTotalTime, out friday);

            TimeSpan saturday;
            TimeSpan.TryParse(this.SaturdayTotalTime, out saturday);

            // Seven day totals can exceed a day: five days of 09:00 give 45 hours, which TimeSpan
            // holds as 1 day 21 hours.
            TimeSpan result = sunday + monday + tuesday + wednesday + thursday + friday + saturday;

            // Folds whole days back into hours so the sum does not wrap at 24: 1 day 21 hours
            // becomes 45, giving "45:00"; seconds are dropped.
            return ((result.Days*24) + result.Hours).ToString("00") + ":" + result.Minutes.ToString("00");
        }
    }
}
