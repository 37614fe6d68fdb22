/*
 * Reads and writes CustomerAssignment rows through the EF Core DataContext, and returns most lists
 * as deferred IQueryable queries that run only when the caller enumerates them. Filters combine
 * the Active flag with a day-based window on StartDate and EndDate. Most queries eager-load
 * Customer and Status and sort by the customer's last name. Add and Update save at once, while
 * GetAllForExport runs its range query immediately and reshapes the rows into in-memory
 * AssignmentExport objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Repositories
{
    public class CustomerAssignmentRepository : ICustomerAssignmentRepository
    {
        private readonly DataContext _context;

        public CustomerAssignmentRepository(DataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Get all active customer assignments that have not passed current date
        /// </summary>
        public IQueryable<CustomerAssignment> GetAllCurrent()
        {
            // Only the calendar day of now is compared, so an assignment whose EndDate falls today
            // still counts as current.
            var now = DateTimeOffset.Now;
            return _context.CustomerAssignments.Where(x => (x.EndDate == null || x.EndDate.Value.Date >= now.Date) && x.Active)
            .Include(x => x.CustomerAttendances)
                .Include(x => x.Customer)
                .Include(x => x.Status)
            .OrderBy(x => x.Customer.LastName);
        }

        public CustomerAssignment GetCurrentByCustomerId(int customerId)
        {
            // Returns the first active assignment for the customer, or null when none exists; no
            // related data is loaded, and with several active rows the one returned is not
            // ordered.
            return _context.CustomerAssignments.FirstOrDefault(x => x.CustomerId == customerId && x.Active);
        }

        public IQueryable<CustomerAssignment> GetAllByCustomerId(int customerId)
        {
            return _context.CustomerAssignments.Where(x => x.CustomerId == customerId);
        }

        public IQueryable<CustomerAssignment> GetAllCurrentWithoutAttendanceByDate(DateTimeOffset date)
        {
            // Attendance is matched by day: any CustomerAttendance whose AttendanceDate equals
            // date.Date drops the assignment, and an assignment with no attendances passes because
            // All is true on an empty set.
            return _context.CustomerAssignments.Where(x => (x.EndDate == null || (x.EndDate.Value.Date >= date.Date && x.StartDate <= date.DateTime)) && x.Active)
                .Include(x => x.CustomerAttendances)
                .Include(x => x.Customer)
                .Include(x => x.Status)
                .OrderBy(x => x.Customer.LastName)
                .Where(x => x.CustomerAttendances.All(ca => ca.AttendanceDate != date.Date));
        }

        public IQueryable<CustomerAssignment> GetAllCurrentByDateRange(DateTime start, DateTime end)
        {
            // Overlap test on whole days: with start on day 1 and end on day 7, an assignment that
            // ended on day 0 or starts on day 8 is dropped. Active is not checked and attendances
            // are not loaded.
            return _context.CustomerAssignments.Where(x => (x.EndDate == null || x.EndDate.Value.Date >= start.Date) && x.StartDate <= end.Date)
                .Include(x => x.Customer)
                .Include(x => x.Status)
                .OrderBy(x => x.Customer.LastName);
        }

        public IQueryable<CustomerAssignment> GetAll()
        {
            return _context.CustomerAssignments
                .Include(x => x.CustomerAttendances)
                .Include(x => x.Customer)
                .Include(x => x.Status)
                .OrderBy(x => x.Customer.LastName);
        }

        public IQueryable<CustomerAssignment> GetAllByDate(DateTimeOffset date)
        {
            // Keeps assignments not ended before the given day, whatever their Active flag or
            // start date.
            return _context.CustomerAssignments
                .Where(x => x.EndDate == null || x.EndDate.Value.Date >= date.Date)
                .Include(x => x.CustomerAttendances)
                .Include(x => x.Customer)
                .Include(x => x.Status)
                .OrderBy(x => x.Customer.LastName);
        }

        public IQueryable<CustomerAssignment> GetAllBetweenDates(DateTimeOffset start, DateTimeOffset end)
        {
            // Only the date parts of the offsets are passed, so any time of day is dropped before
            // the range test.
            return GetAllCurrentByDateRange(start.Date, end.Date);
        }

        public CustomerAssignment GetById(int id)
        {
            // ThenInclude also loads each attendance's AttendanceStatusCode; null comes back when
            // no row has the id.
            return _context.CustomerAssignments.Include(x => x.Customer).Include(x => x.Status).Include(x => x.CustomerAttendances).ThenInclude(x => x.AttendanceStatusCode).FirstOrDefault(x => x.Id == id);
        }

        public bool Add(CustomerAssignment entity)
        {
            _context.CustomerAssignments.Add(entity);
            // SaveChanges runs immediately, so true is returned whenever it does not throw; a
            // failure surfaces as its exception.
            _context.SaveChanges();
            return true;
        }

        public bool Update(CustomerAssignment entity)
        {
            _context.CustomerAssignments.Update(entity);
            _context.SaveChanges();
            return true;
        }

        public IQueryable<AssignmentExport> GetAllForExport(DateTime start, DateTime end)
        {
            // Reusing the range query means Customer and Status are already loaded for the reads
            // below; only rows with AssignmentStatusCodeId above 1 are kept.
            var assignments = GetAllCurrentByDateRange(start, end).Where(x => x.AssignmentStatusCodeId > 1);
            var export = new List<AssignmentExport>();
            // Enumerating here executes the database query.
            foreach (var a in assignments)
            {
                var assignmentExport = new AssignmentExport
                {
                    AssignmentId = a.Id,
                    CSACaseId = a.Customer.CSACaseId,
                    AssignmentStatus = a.Status.Description,
                    AssignmentNotes = a.Comment,
                    ClosureDate = a.EndDate,
                    ClosureSet = a.EndDateSet,
                };
                export.Add(assignmentExport);
            }
            // The result wraps an in-memory list, so further LINQ on it runs in memory, not in the
            // database.
            return export.AsQueryable();
        }
    }
}
