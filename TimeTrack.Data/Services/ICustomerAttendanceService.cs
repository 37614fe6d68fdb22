/*
 * Service-layer contract for attendance that repeats every member of ICustomerAttendanceRepository
 * with identical signatures, so an implementation can pass each call straight through.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Services
{
    public interface ICustomerAttendanceService
    {
        IQueryable<CustomerAttendance> GetAll();
        CustomerAttendance GetById(int id);
        IQueryable<CustomerAttendance> GetAllForCustomer(int id);

        CustomerAttendance GetForCustomerByDate(int id, DateTimeOffset date);

        IQueryable<CustomerAttendance> GetAllByDate(DateTimeOffset date);

        IQueryable<AttendanceExport> GetAllForExport(DateTimeOffset start, DateTimeOffset end);

        /// <summary>
        /// Weekly results come back as IQueryable, so callers can keep composing on them before
        /// enumerating.
        /// </summary>
        IQueryable<WeeklyReportModel> GetWeeklyReport(DateTime start, DateTime end);

        IQueryable<PrintedWeeklyReportModel> GetWeeklyReportToPrint(DateTime start, DateTime end);

        /// <summary>
        /// The single-customer variant returns one WeeklyReportModel over the same kind of DateTime
        /// range.
        /// </summary>
        WeeklyReportModel GetWeeklyReportByCustomerId(int customerId, DateTime start, DateTime end);

        bool Add(CustomerAttendance entity);
        bool Update(CustomerAttendance entity);
    }

}
