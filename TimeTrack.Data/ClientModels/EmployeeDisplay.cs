/*
 * Flat client-side shape of an employee, with both dates as DateTimeOffset and an optional
 * PermissionId.
 */
using System;

namespace TimeTrack.Data.ClientModels
{
    public class EmployeeDisplay
    {
        public int Id { get; set; }

        public string EmailAddress { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public DateTimeOffset HireDate { get; set; }

        /// <summary>
        /// Not nullable, so an employee with no termination holds DateTimeOffset.MinValue by
        /// default.
        /// </summary>
        public DateTimeOffset TerminationDate { get; set; }

        public int? PermissionId { get; set; }
    }
}
