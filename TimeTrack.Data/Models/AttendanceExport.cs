/*
 * Flat export row for one attendance entry: the date as text, customer, assignment and case ids,
 * nullable check-in and check-out, lunch, additional and total time as doubles, comment, status id
 * and validation flag.
 */
using System;

namespace TimeTrack.Data.Models
{
    public class AttendanceExport
    {
        public string AttendanceDate { get; set; }
        public string CustomerId { get; set; }
        public int AssignmentId { get; set; }
        public int CSACaseId { get; set; }
        public DateTime? CheckIn { get; set; }
        public DateTime? CheckOut { get; set; }
        public double Lunch { get; set; }
        public double AdditionalTime { get; set; }
        public string AttendanceComment { get; set; }
        public int AttendanceStatusCodeId { get; set; }
        public bool Validated { get; set; }
        public Double TotalTime { get; set; }
    }
}
