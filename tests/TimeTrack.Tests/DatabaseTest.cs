/*
 * Shared base for the database-backed tests: each test class built on it starts from a database
 * that has been deleted and passed through DataInitializer again, so parallel test runs are
 * switched off for the whole assembly. The constructor wires the services over one shared
 * DataContext, and the two helpers add assignments and attendances through those services, so test
 * data goes through the same Add paths as the program's own data.
 */
using System;
using System.Globalization;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.Business.Managers;
using TimeTrack.Data;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;
using TimeTrack.Data.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TimeTrack.Tests
{
    /// <summary>
    /// Resets the program's own database and the shared messenger, then joins the real services
    /// over one DataContext, as Bootstrap's container does.
    /// </summary>
    public abstract class DatabaseTest
    {
        /// <summary>
        /// A fixed day with Monday as the day after, so the tests that use them don't depend on the
        /// current date.
        /// </summary>
        protected static readonly DateTime Sunday = new DateTime(2026, 3, 1);
        protected static readonly DateTime Monday = Sunday.AddDays(1);
        protected readonly DataContext Context;
        protected readonly CustomerAssignmentService Assignments;
        protected readonly CustomerAttendanceService Attendances;
        protected readonly CustomerService Customers;
        protected readonly EmployeeSessionManager Sessions;

        protected DatabaseTest()
        {
            // A separate short-lived context deletes the database, which clears rows left by any
            // earlier test before it is reinitialized.
            new DataContext().Database.EnsureDeleted();
            DataInitializer.Initialize(new DataContext());
            // Clears messenger registrations made by earlier tests, so their objects don't receive
            // this test's messages.
            Messenger.Reset();
            // Fixes the culture so formatted dates and numbers come out the same on every machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Context = new DataContext();
            Assignments = new CustomerAssignmentService(new CustomerAssignmentRepository(Context));
            // The attendance repository takes the assignment service, so Assignments has to be
            // built first.
            Attendances = new CustomerAttendanceService(new CustomerAttendanceRepository(Context, Assignments));
            Customers = new CustomerService(new CustomerRepository(Context));
            Sessions = new EmployeeSessionManager(new EmployeeSessionService(new EmployeeSessionRepository(Context)));
        }

        /// <summary>
        /// Customer values come from the id: id 3 gives customer Id 30 and CSACaseId 300. The
        /// estimated end is three months after start, and a null end leaves the assignment open.
        /// </summary>
        protected CustomerAssignment AddAssignment(int id, string lastName, DateTime start, DateTime? end = null, int status = 1)
        {
            var assignment = new CustomerAssignment
            {
                Id = id,
                AssignmentDescription = "Assignment " + id,
                Customer = new Customer { Id = id * 10, CSACaseId = id * 100, LastName = lastName, FirstName = "Ann" },
                StartDate = start,
                EstimatedEndDate = start.AddMonths(3),
                EndDate = end,
                AssignmentStatusCodeId = status,
                Active = true
            };
            Assignments.Add(assignment);
            return assignment;
        }

        /// <summary>
        /// Times are whole hours on the day's date: inHour 9 and outHour 17 give 09:00 and 17:00.
        /// CustomerId is read from the assignment rather than from its Customer object.
        /// </summary>
        protected CustomerAttendance AddAttendance(CustomerAssignment assignment, DateTime day, int inHour, int outHour, int status = 1)
        {
            var attendance = new CustomerAttendance
            {
                CustomerId = assignment.CustomerId,
                CustomerAssignmentId = assignment.Id,
                AttendanceDate = day.Date,
                CheckIn = day.Date.AddHours(inHour),
                CheckOut = day.Date.AddHours(outHour),
                AttendanceStatusCodeId = status
            };
            Attendances.Add(attendance);
            return attendance;
        }
    }
}
