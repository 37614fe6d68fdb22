/*
 * Login account with a username and password, holding its sessions in a list the constructor
 * starts empty.
 */
using System.Collections.Generic;

namespace TimeTrack.Data.Models
{
    public class Employee
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public List<EmployeeSession> EmployeeSessions { get; set; }

        public Employee()
        {
            EmployeeSessions = new List<EmployeeSession>();
        }
    }
}
