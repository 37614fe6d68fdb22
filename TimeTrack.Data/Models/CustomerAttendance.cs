/*
 * One day's attendance against a required assignment: check times, extra and lunch time, status
 * and a validation flag, with TotalTime computed on each read from those values.
 */
using System;

namespace TimeTrack.Data.Models
{
    public class CustomerAttendance
    {
        public int Id { get; set; }
        public int? CustomerId { get; set; }
        public int CustomerAssignmentId { get; set; }
        public CustomerAssignment CustomerAssignment { get; set; }
        public DateTimeOffset AttendanceDate { get; set; }
        public DateTime? CheckIn { get; set; }
        public DateTime? CheckOut { get; set; }
        public TimeSpan AdditionalTime { get; set; }
        public TimeSpan LunchTime { get; set; }
        public int AttendanceStatusCodeId { get; set; }
        public AttendanceStatusCode AttendanceStatusCode { get; set; }
        public string Comment { get; set; }
        public TimeSpan TotalTime { get { return DailyTotalTime(); } }
        public bool Validated { get; set; }

        /// <summary>
        /// Worked time is CheckOut minus CheckIn only when both are set, else zero; then additional
        /// time is added and lunch subtracted. Example: 09:00 to 17:00 with 0:30 extra and 1:00
        /// lunch gives 8:00 + 0:30 - 1:00 = 7:30. With a check time missing and 0:30 lunch, the
        /// result is -0:30.
        /// </summary>
        private TimeSpan DailyTotalTime()
        {
            TimeSpan result = TimeSpan.Zero;

            if (this.CheckIn.HasValue)
            {
                if (this.CheckOut.HasValue)
                {
                    result = this.CheckOut.Value - this.CheckIn.Value;
                }
            }

            result += AdditionalTime;
            result -= LunchTime;
            return result;
        }
    }
}
