/*
 * Data-access contract for attendance records, covering single lookups by id or by customer and
 * date, export rows, and weekly report projections over a date range.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Repositories
{
    public interface ICustomerAttendanceRepository
    {
        IQueryable<CustomerAttendance> GetAll();
        CustomerAttendance GetById(int id);

        IQueryable<CustomerAttendance> GetAllForCustomer(int id);

        CustomerAttendance GetForCustomerByDate(int id, DateTimeOffset date);

        IQueryable<CustomerAttendance> GetAllByDate(DateTimeOffset date);

        IQueryable<AttendanceExport> GetAllForExport(DateTimeOffset start, DateTimeOffset end);

        /// <summary>
        /// The report methods take DateTime bounds, while GetAllForExport and GetAllByDate take
        /// DateTimeOffset.
        /// </summary>
        IQueryable<WeeklyReportModel> GetWeeklyReport(DateTime start, DateTime end);

        IQueryable<PrintedWeeklyReportModel> GetWeeklyReportToPrint(DateTime start, DateTime end);

        WeeklyReportModel GetWeeklyReportByCustomerId(int customerId, DateTime start, DateTime end);

        bool Add(CustomerAttendance entity);
        bool Update(CustomerAttendance entity);
    }
}
