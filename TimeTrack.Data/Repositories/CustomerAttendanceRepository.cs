/*
 * Reads and writes customer attendance records through an Entity Framework context, and shapes
 * them into export rows and weekly grids. The query methods return IQueryable results with the
 * assignment and customer navigations loaded. Add and Update each persist one entity and turn any
 * save exception into false. Both weekly reports follow one pattern: the assignment service
 * supplies the assignments current in the range, the context supplies the attendances in the
 * range, a GroupJoin on assignment Id pairs them, and each attendance goes into the slot for its
 * weekday. GetWeeklyReportByCustomerId reuses the full weekly report and picks one customer's row
 * from it.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;

namespace TimeTrack.Data.Repositories
{
    /// <summary>
    /// Customer Attendance Repository
    /// </summary>
    public class CustomerAttendanceRepository : ICustomerAttendanceRepository
    {
        /// <summary>
        /// Shared by every method. Add and Update call SaveChanges on it, so any other changes
        /// tracked by this same context are saved along with their entity.
        /// </summary>
        private readonly DataContext _context;
        /// <summary>
        /// Used only by the two weekly report methods, to find the assignments that become the
        /// report rows.
        /// </summary>
        private readonly ICustomerAssignmentService _customerAssignmentService;

        /// <summary>
        /// Creates a new instance of <see cref="CustomerAttendanceRepository"/>
        /// </summary>
        /// <param name="context">Database Context</param>
        /// <param name="customerAssignmentService">Customer Assignment Service</param>
        public CustomerAttendanceRepository(DataContext context, ICustomerAssignmentService customerAssignmentService)
        {
            _context = context;
            _customerAssignmentService = customerAssignmentService;
        }

        /// <summary>
        /// Gets all attendances
        /// </summary>
        /// <returns>All Attendances</returns>
        public IQueryable<CustomerAttendance> GetAll()
        {
            // Loads each attendance's assignment and that assignment's customer, oldest date
            // first. The query runs only when the caller enumerates it.
            return _context.CustomerAttendances.Include(x => x.CustomerAssignment).ThenInclude(ca => ca.Customer).OrderBy(x => x.AttendanceDate);
        }

        /// <summary>
        /// Gets an attendance specified by an id
        /// </summary>
        /// <param name="id">Id of the attendance</param>
        /// <returns>Attendance with matching Id</returns>
        public CustomerAttendance GetById(
            int id)
        {
            // Loads the assignment but not its customer, and returns null when no attendance has
            // this id.
            return _context.CustomerAttendances.Include(x => x.CustomerAssignment).FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Gets all attendances for a customer
        /// </summary>
        /// <param name="customerId">Customer Id</param>
        /// <returns>All customer attendances</returns>
        public IQueryable<CustomerAttendance> GetAllForCustomer(int customerId)
        {
            // Filters through the assignment's CustomerId, so attendances from every assignment of
            // the customer are returned, oldest first.
            return _context.CustomerAttendances.Where(x => x.CustomerAssignment.CustomerId == customerId).Include(x => x.CustomerAssignment).ThenInclude(ca => ca.Customer).OrderBy(x => x.AttendanceDate);
        }

        /// <summary>
        /// Gets an attendance for a customer by date
        /// </summary>
        /// <param name="id">Customer Id</param>
        /// <param name="date">Date</param>
        /// <returns>A customer attendance for a date</returns>
        public CustomerAttendance GetForCustomerByDate(int id, DateTimeOffset date)
        {
            // Compares the whole AttendanceDate value, not only its calendar day, so the date
            // passed must equal the stored value. Returns null when nothing matches, and the first
            // record found when several do.
            return _context.CustomerAttendances.Include(x => x.CustomerAssignment).ThenInclude(ca => ca.Customer).FirstOrDefault(x =>
                x.CustomerAssignment.CustomerId == id && x.AttendanceDate == date);
        }

        /// <summary>
        /// Gets all customer attendances for a date
        /// </summary>
        /// <param name="date">Date to filter by</param>
        /// <returns>A list of customer attendances for a given date</returns>
        public IQueryable<CustomerAttendance> GetAllByDate(DateTimeOffset date)
        {
            // Also loads the status code, and sorts by the customer's last name instead of by
            // date, since every row shares the one date.
            return _context.CustomerAttendances
                .Include(x => x.CustomerAssignment)
                .ThenInclude(ca => ca.Customer)
                .Include(y => y.AttendanceStatusCode)
                .Where(x => x.AttendanceDate == date)
                .OrderBy(x => x.CustomerAssignment.Customer.LastName);
        }

        /// <summary>
        /// Gets list of attendances for export
        /// </summary>
        /// <param name="start">Start Date</param>
        /// <param name="end">End Date</param>
        /// <returns>List of attendances for export</returns>
        public IQueryable<AttendanceExport> GetAllForExport(DateTimeOffset start, DateTimeOffset end)
        {
            // Taking Date drops the time of day, so a start of 2 March 15:00 still includes
            // records from 2 March 00:00.
            var startDate = start.Date;
            // Widening the end by one day keeps records from the last requested day. For example,
            // an end of 7 March becomes 8 March 00:00 as the upper bound, which is excluded.
            var endDate = end.Date.AddDays(1);
            // The first Site row supplies the prefix for every exported CustomerId.
            var site = _context.Site.FirstOrDefault();
            // Projects each attendance into a flat export row. CustomerId joins the site id and
            // the customer id with a dash, so site 3 and customer 42 give "3-42". The date is
            // written with the short date format "d". Lunch, additional and total time are given
            // as total minutes, so a 45-minute lunch exports as 45.
            return _context.CustomerAttendances.Where(x => x.AttendanceDate >= startDate && x.AttendanceDate < endDate)
                .Include(ca => ca.CustomerAssignment).ThenInclude(c => c.Customer)
                // Ordered by the stored date, before it is formatted as text.
                .OrderBy(x => x.AttendanceDate)
                .Select(x =>
                new AttendanceExport
                {
                    AttendanceDate = x.AttendanceDate.Date.ToString("d"),
                    CustomerId = $"{site.Id}-{x.CustomerAssignment.CustomerId}",
                    AssignmentId = x.CustomerAssignmentId,
                    CSACaseId = x.CustomerAssignment.Customer.CSACaseId,
                    CheckIn = x.CheckIn,
                    CheckOut = x.CheckOut,
                    Lunch = x.LunchTime.TotalMinutes,
                    AdditionalTime = x.AdditionalTime.TotalMinutes,
                    AttendanceComment = x.Comment,
                    AttendanceStatusCodeId = x.AttendanceStatusCodeId,
                    Validated = x.Validated,
                    TotalTime = x.TotalTime.TotalMinutes
                });
        }

        /// <summary>
        /// Gets weekly report
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        /// <returns>A list of weekly reports</returns>
        public IQueryable<WeeklyReportModel> GetWeeklyReport(DateTime startDate, DateTime endDate)
        {
            // Rows are built in memory and returned through AsQueryable, so any further filtering
            // by callers, as in GetWeeklyReportByCustomerId, runs in memory rather than in the
            // database.
            var reports = new List<WeeklyReportModel>();

            // Both bounds reach one day past endDate so the last requested day is covered. With an
            // endDate of Saturday 00:00, for example, the attendance bound becomes Sunday 00:00,
            // which is excluded.
            var assignments = _customerAssignmentService.GetAllCurrentByDateRange(startDate, endDate.AddDays(1));
            // Status codes are loaded so each report's attendances carry them.
            var attendances = _context.CustomerAttendances
                .Where(x => x.AttendanceDate >= startDate && x.AttendanceDate < endDate.AddDays(1))
                .Include(x => x.AttendanceStatusCode);

            // GroupJoin pairs every assignment with its attendances by assignment Id. An
            // assignment with no attendance still yields a report, with an empty group.
            foreach (var assignment in assignments.GroupJoin(attendances, ca => ca.Id, a => a.CustomerAssignmentId, (customerAssignment, customerAttendances) => new
            {
                CustomerAssignment = customerAssignment, Attendances = customerAttendances
            }))
            {
                // One report is made per assignment, so a customer with two current assignments
                // appears in two rows.
                var weeklyReport = new WeeklyReportModel
                {
                    CustomerId = assignment.CustomerAssignment.CustomerId,
                    CustomerName = assignment.CustomerAssignment.Customer.FullName,
                    CustomerAssignment = assignment.CustomerAssignment
                };

                // Each attendance fills the slot for its weekday. If the range covers more than
                // one week, a later attendance on the same weekday in enumeration order replaces
                // the earlier one. Days without an attendance stay null.
                foreach (var att in assignment.Attendances)
                {
                    switch (att.AttendanceDate.DayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            weeklyReport.SundayAttendance = att;
                            break;
                        case DayOfWeek.Monday:
                            weeklyReport.MondayAttendance = att;
                            break;
                        case DayOfWeek.Tuesday:
                            weeklyReport.TuesdayAttendance = att;
                            break;
                        case DayOfWeek.Wednesday:
                            weeklyReport.WednesdayAttendance = att;
                            break;
                        case DayOfWeek.Thursday:
                            weeklyReport.ThursdayAttendance = att;
                            break;
                        case DayOfWeek.Friday:
                            weeklyReport.FridayAttendance = att;
                            break;
                        case DayOfWeek.Saturday:
                            weeklyReport.SaturdayAttendance = att;
                            break;
                    }
                }

                reports.Add(weeklyReport);
            }
            

            return reports.AsQueryable();
        }

        /// <summary>
        /// Adds an attendance
        /// </summary>
        /// <param name="entity">Attendance to add</param>
        /// <returns>Result of adding attendance</returns>
        public bool Add(CustomerAttendance entity)
        {
            // The entity is tracked as added before the save. If the save fails, it remains
            // tracked in this context.
            _context.CustomerAttendances.Add(entity);

            // Any exception from saving, such as a database constraint failure, is swallowed and
            // reported as false, so callers get no detail of the cause.
            try
            {
                _context.SaveChanges();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates an attendance
        /// </summary>
        /// <param name="entity">Attendance to Update</param>
        /// <returns>Result of updating the attendance</returns>
        public bool Update(CustomerAttendance entity)
        {
            // Marks the entity as modified so its properties are written on save. Failures are
            // handled the same way as in Add.
            _context.CustomerAttendances.Update(entity);

            try
            {
                _context.SaveChanges();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets a weekly report for an individual customer
        /// </summary>
        /// <returns>A weekly report for a given customer</returns>
        public WeeklyReportModel GetWeeklyReportByCustomerId(int customerId, DateTime start, DateTime end)
        {
            // Builds the whole weekly report for the range, then filters it in memory. Returns the
            // customer's first row, or null when the customer has no current assignment in the
            // range.
            return this.GetWeeklyReport(start, end).FirstOrDefault(x => x.CustomerId == customerId);
        }

        /// <summary>
        /// Gets weekly report to print
        /// </summary>
        /// <returns>List of printable weekly reports</returns>
        public IQueryable<PrintedWeeklyReportModel> GetWeeklyReportToPrint(DateTime start, DateTime end)
        {
            // Unlike GetWeeklyReport, these rows hold preformatted text for printing rather than
            // attendance entities.
            var reports = new List<PrintedWeeklyReportModel>();

            // The range handling matches GetWeeklyReport: the assignment range and the exclusive
            // attendance bound both extend one day past end.
            var assignments = _customerAssignmentService.GetAllCurrentByDateRange(start, end.AddDays(1));
            // The status code must be loaded here, because a day with zero total time prints its
            // description.
            var attendances = _context.CustomerAttendances
                .Where(x => x.AttendanceDate >= start && x.AttendanceDate < end.AddDays(1))
                .Include(x => x.AttendanceStatusCode);

            foreach (var assignment in assignments.GroupJoin(attendances, ca => ca.Id, a => a.CustomerAssignmentId, (customerAssignment, customerAttendances) => new
            {
                CustomerAssignment = customerAssignment,
                Attendances = customerAttendances
            }))
            {
                // Every day starts as "No Record", which stays in place for days with no
                // attendance in the range.
                var weeklyReport = new PrintedWeeklyReportModel
                {
                    LastName = assignment.CustomerAssignment.Customer.LastName,
                    FirstName = assignment.CustomerAssignment.Customer.FirstName,
                    SundayTotalTime = "No Record",
                    MondayTotalTime = "No Record",
                    TuesdayTotalTime = "No Record",
                    WednesdayTotalTime = "No Record",
                    ThursdayTotalTime = "No Record",
                    FridayTotalTime = "No Record",
                    SaturdayTotalTime = "No Record"
                };

                // As in GetWeeklyReport, a later attendance on the same weekday overwrites the
                // text written earlier.
                foreach (var att in assignment.Attendances)
                {
                    switch (att.AttendanceDate.DayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            // Times use a 12-hour clock with an AM/PM designator, so 14:05 prints
                            // as "02:05 PM". A missing check-in or check-out leaves that field
                            // unset.
                            if (att.CheckIn.HasValue)
                            {
                                weeklyReport.SundayCheckIn = att.CheckIn.Value.ToString("hh:mm tt");
                            }

                            if (att.CheckOut.HasValue)
                            {
                                weeklyReport.SundayCheckOut = att.CheckOut.Value.ToString("hh:mm tt");
                            }

                            weeklyReport.SundayComment = att.Comment;
                            // A positive total prints as hours and minutes taken from the
                            // TimeSpan's Hours and Minutes parts, so 7 h 5 min prints as "07:05".
                            // A total of zero or less prints the status code description instead.
                            weeklyReport.SundayTotalTime = att.TotalTime > TimeSpan.Zero ? $"{att.TotalTime.Hours:00}:{att.TotalTime.Minutes:00}" : att.AttendanceStatusCode.Description;
                            break;
                        // Each remaining weekday repeats the Sunday steps for its own fields.
                        case DayOfWeek.Monday:
                            if (att.CheckIn.HasValue)
                            {
                                weeklyReport.MondayCheckIn = att.CheckIn.Value.ToString("hh:mm tt");
                            }
                            if (att.CheckOut.HasValue)
                            {
                                weeklyReport.MondayCheckOut = att.CheckOut.Value.ToString("hh:mm tt");
                            }

                            weeklyReport.MondayComment = att.Comment;
                            weeklyReport.MondayTotalTime = att.TotalTime > TimeSpan.Zero ? $"{att.TotalTime.Hours:00}:{att.TotalTime.Minutes:00}" : att.AttendanceStatusCode.Description;
                            break;
                        case DayOfWeek.Tuesday:
                            if (att.CheckIn.HasValue)
                            {
                                weeklyReport.TuesdayCheckIn = att.CheckIn.Value.ToString("hh:mm tt");
                            }
                            if (att.CheckOut.HasValue)
                            {
                                weeklyReport.TuesdayCheckOut = att.CheckOut.Value.ToString("hh:mm tt");
                            }

                            weeklyReport.TuesdayComment = att.Comment;
                            weeklyReport.TuesdayTotalTime = att.TotalTime > TimeSpan.Zero ? $"{att.TotalTime.Hours:00}:{att.TotalTime.Minutes:00}" : att.AttendanceStatusCode.Description;
                            break;
                        case DayOfWeek.Wednesday:
                            if (att.CheckIn.HasValue)
                            {
                                weeklyReport.WednesdayCheckIn = att.CheckIn.Value.ToString("hh:mm tt");
                            }
                            if (att.CheckOut.HasValue)
                            {
                                weeklyReport.WednesdayCheckOut = att.CheckOut.Value.ToString("hh:mm tt");
                            }

                            weeklyReport.WednesdayComment = att.Comment;
                            weeklyReport.WednesdayTotalTime = att.TotalTime > TimeSpan.Zero ? $"{att.TotalTime.Hours:00}:{att.TotalTime.Minutes:00}" : att.AttendanceStatusCode.Description;
                            break;
                        case DayOfWeek.Thursday:
                            if (att.CheckIn.HasValue)
                            {
                                weeklyReport.ThursdayCheckIn = att.CheckIn.Value.ToString("hh:mm tt");
                            }
                            if (att.CheckOut.HasValue)
                            {
                                weeklyReport.ThursdayCheckOut = att.CheckOut.Value.ToString("hh:mm tt");
                            }

                            weeklyReport.ThursdayComment = att.Comment;
                            weeklyReport.ThursdayTotalTime = att.TotalTime > TimeSpan.Zero ? $"{att.TotalTime.Hours:00}:{att.TotalTime.Minutes:00}" : att.AttendanceStatusCode.Description;
                            break;
                        case DayOfWeek.Friday:
                            if (att.CheckIn.HasValue)
                            {
                                weeklyReport.FridayCheckIn = att.CheckIn.Value.ToString("hh:mm tt");
                            }
                            if (att.CheckOut.HasValue)
                            {
                                weeklyReport.FridayCheckOut = att.CheckOut.Value.ToString("hh:mm tt");
                            }

                            weeklyReport.FridayComment = att.Comment;
                            weeklyReport.FridayTotalTime = att.TotalTime > TimeSpan.Zero ? $"{att.TotalTime.Hours:00}:{att.TotalTime.Minutes:00}" : att.AttendanceStatusCode.Description;
                            break;
                        case DayOfWeek.Saturday:
                            if (att.CheckIn.HasValue)
                            {
                                weeklyReport.SaturdayCheckIn = att.CheckIn.Value.ToString("hh:mm tt");
                            }
                            if (att.CheckOut.HasValue)
                            {
                                weeklyReport.SaturdayCheckOut = att.CheckOut.Value.ToString("hh:mm tt");
                            }

                            weeklyReport.SaturdayComment = att.Comment;
                            weeklyReport.SaturdayTotalTime = att.TotalTime > TimeSpan.Zero ? $"{att.TotalTime.Hours:00}:{att.TotalTime.Minutes:00}" : att.AttendanceStatusCode.Description;
                            break;
                        default:
                            weeklyReport.SundayTotalTime = "No Attendance Record";
                            break;
                    }
                }

                reports.Add(weeklyReport);
            }


            return reports.AsQueryable();
        }
    }
}
