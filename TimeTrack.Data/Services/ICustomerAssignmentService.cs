/*
 * Service-layer contract for assignments that repeats ICustomerAssignmentRepository member for
 * member, except GetAllByDate, which this interface leaves out.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Services
{
    public interface ICustomerAssignmentService
    {

        IQueryable<CustomerAssignment> GetAllCurrent();

        CustomerAssignment GetCurrentByCustomerId(int customerId);

        IQueryable<CustomerAssignment> GetAllByCustomerId(int customerId);

        IQueryable<CustomerAssignment> GetAllCurrentWithoutAttendanceByDate(DateTimeOffset date);

        IQueryable<CustomerAssignment> GetAll();
        IQueryable<CustomerAssignment> GetAllBetweenDates(DateTimeOffset start, DateTimeOffset end);
        /// <summary>
        /// This range is DateTime, so passed values carry no offset, unlike the DateTimeOffset
        /// bounds of GetAllBetweenDates.
        /// </summary>
        IQueryable<CustomerAssignment> GetAllCurrentByDateRange(DateTime start, DateTime end);
        CustomerAssignment GetById(int id);
        bool Add(CustomerAssignment entity);
        bool Update(CustomerAssignment entity);
        IQueryable<AssignmentExport> GetAllForExport(DateTime start, DateTime end);
    }
}
