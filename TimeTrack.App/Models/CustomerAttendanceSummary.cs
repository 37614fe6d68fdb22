/*
 * Holds a customer and an assignment, each as both an id and an object, together with a total
 * hours duration stored as a TimeSpan.
 */
using System;
using TimeTrack.Data.Models;

namespace TimeTrack.App.Models
{
    public class CustomerAttendanceSummary
    {
        public int CustomerId { get; set; }
        public Customer Customer { get; set; }
        public int CustomerAssignmentId { get; set; }
        public CustomerAssignment CustomerAssignment { get; set; }
        public TimeSpan TotalHours { get; set; }
    }
}
