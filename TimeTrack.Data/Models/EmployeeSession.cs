/*
 * One login session of an employee; a null SessionTerminate keeps it open until a termination time
 * is set.
 */
using System;

namespace TimeTrack.Data.Models
{
    public class EmployeeSession
    {
        public int Id { get; set; }
        public int EmployeeId { get; set; }
        public Employee Employee { get; set; }
        public DateTimeOffset SessionStart { get; set; }
        public DateTimeOffset? SessionTerminate { get; set; }        
    }
}
