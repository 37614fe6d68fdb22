/*
 * Data-access contract for customer assignments. The IQueryable results are deferred, so callers
 * can add filters, ordering or paging before enumeration runs the query. Single-item lookups
 * return the entity itself.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Repositories
{
    public interface ICustomerAssignmentRepository
    {
        IQueryable<CustomerAssignment> GetAllCurrent();

        CustomerAssignment GetCurrentByCustomerId(int customerId);

        IQueryable<CustomerAssignment> GetAllByCustomerId(int customerId);

        IQueryable<CustomerAssignment> GetAllCurrentWithoutAttendanceByDate(DateTimeOffset date);

        /// <summary>
        /// This range and GetAllForExport take DateTime, while GetAllBetweenDates takes
        /// DateTimeOffset.
        /// </summary>
        IQueryable<CustomerAssignment> GetAllCurrentByDateRange(DateTime start, DateTime end);

        IQueryable<CustomerAssignment> GetAll();
        IQueryable<CustomerAssignment> GetAllByDate(DateTimeOffset date);
        IQueryable<CustomerAssignment> GetAllBetweenDates(DateTimeOffset start, DateTimeOffset end);
        CustomerAssignment GetById(int id);
        bool Add(CustomerAssignment entity);
        bool Update(CustomerAssignment entity);
        IQueryable<AssignmentExport> GetAllForExport(DateTime start, DateTime end);
    }
}
