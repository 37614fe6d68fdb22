/*
 * Serves customer attendance lookups, saves, exports and weekly reports through
 * ICustomerAttendanceService by forwarding each call unchanged to the injected
 * ICustomerAttendanceRepository. The service holds no state beyond that repository and adds no
 * checks, so null results, query execution and errors all follow the repository. List methods
 * return IQueryable, leaving it to the caller to enumerate or refine the query.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;

namespace TimeTrack.Data.Services
{
    public class CustomerAttendanceService : ICustomerAttendanceService
    {
        private readonly ICustomerAttendanceRepository _repository;
        public CustomerAttendanceService(ICustomerAttendanceRepository repository)
        {
            _repository = repository;
        }
        public IQueryable<CustomerAttendance> GetAll()
        {
            return _repository.GetAll();
        }

        public CustomerAttendance GetById(int id)
        {
            return _repository.GetById(id);
        }

        public IQueryable<CustomerAttendance> GetAllForCustomer(int id)
        {
            return _repository.GetAllForCustomer(id);
        }

        public CustomerAttendance GetForCustomerByDate(int id, DateTimeOffset date)
        {
            return _repository.GetForCustomerByDate(id, date);
        }

        public IQueryable<CustomerAttendance> GetAllByDate(DateTimeOffset date)
        {
            return _repository.GetAllByDate(date);
        }

        /// <summary>
        /// The export takes DateTimeOffset bounds while the weekly reports take DateTime; each is
        /// forwarded in its own type without conversion.
        /// </summary>
        public IQueryable<AttendanceExport> GetAllForExport(DateTimeOffset start, DateTimeOffset end)
        {
            return _repository.GetAllForExport(start,end);
        }

        public bool Add(CustomerAttendance entity)
        {
            return _repository.Add(entity);
        }

        public bool Update(CustomerAttendance entity)
        {
            return _repository.Update(entity);
        }

        /// <summary>
        /// Start and end are passed exactly as given, with no adjustment to week boundaries.
        /// </summary>
        public IQueryable<WeeklyReportModel> GetWeeklyReport(DateTime start, DateTime end)
        {
            return _repository.GetWeeklyReport(start, end);
        }

        public WeeklyReportModel GetWeeklyReportByCustomerId(int customerId, DateTime start, DateTime end)
        {
            // Single-customer form of the weekly report, returning one model rather than a query.
            return _repository.GetWeeklyReportByCustomerId(customerId, start, end);
        }

        public IQueryable<PrintedWeeklyReportModel> GetWeeklyReportToPrint(DateTime start, DateTime end)
        {
            return _repository.GetWeeklyReportToPrint(start, end);
        }
    }
}
