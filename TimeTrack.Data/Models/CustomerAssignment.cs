/*
 * One assignment of a customer with start, estimated and actual end dates, required hours, a
 * status code and its attendances; a null EndDate leaves it open for Customer.CurrentAssignment,
 * and DataContext deletes its attendances along with it.
 */
using System;
using System.Collections.Generic;

namespace TimeTrack.Data.Models
{
    public class CustomerAssignment
    {
        public int Id { get; set; }
        public string AssignmentDescription { get; set; }
        public int CustomerId { get; set; }
        public Customer Customer { get; set; }
        public DateTime StartDate { get; set; }
        public List<CustomerAttendance> CustomerAttendances { get; set; }
        public int AssignmentStatusCodeId { get; set; }
        public AssignmentStatusCode Status { get; set; }
        public string Comment { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? EndDateSet { get; set; }
        public DateTime EstimatedEndDate { get; set; }
        public decimal RequiredHours { get; set; }
        public bool Active { get; set; }
    }
}
