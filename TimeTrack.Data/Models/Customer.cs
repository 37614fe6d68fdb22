/*
 * Customer with a name, case id and optional year-to-date incentive, plus its attendances and
 * assignments in lists the constructor starts empty; the current-assignment helpers search only
 * the assignments actually loaded into that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeTrack.Data.Models
{
    public class Customer
    {
        public int Id { get; set; }
        public int CSACaseId { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        /// <summary>
        /// A null name part concatenates as empty, so a missing FirstName still leaves the trailing
        /// comma and space.
        /// </summary>
        public string FullName { get { return LastName + ", " + FirstName; } }
        public decimal? YTDIncentiveTotal { get; set; }

        public List<CustomerAttendance> CustomerAttendances { get; set; }
        public List<CustomerAssignment> Assignments { get; set; }

        public Customer()
        {
            CustomerAttendances = new List<CustomerAttendance>();
            Assignments = new List<CustomerAssignment>();
        }

        /// <summary>
        /// Returns the first loaded assignment that is Active and has no EndDate or one later than
        /// now, or null if none matches.
        /// </summary>
        public CustomerAssignment CurrentAssignment()
        {
            var now = DateTimeOffset.Now;
            return Assignments.FirstOrDefault(x => (x.EndDate > now || x.EndDate == null) && x.Active);
        }

        public int CurrentAssignmentId()
        {
            var now = DateTimeOffset.Now;
            // The same match reduced to its Id, with 0 standing for no current assignment.
            return Assignments.FirstOrDefault(x => (x.EndDate > now || x.EndDate == null) && x.Active)?.Id ?? 0;
        }
    }
}
