/*
 * Serves customer assignment operations through ICustomerAssignmentService by forwarding every
 * call, with its arguments unchanged, to the injected ICustomerAssignmentRepository. It adds no
 * filtering, validation or caching, so results, null returns and exceptions are whatever the
 * repository gives back. Queries come back as IQueryable and are not run here, so when and how the
 * database is queried is decided by the repository and by the caller that enumerates them.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;

namespace TimeTrack.Data.Services
{
    public class CustomerAssignmentService : ICustomerAssignmentService
    {
        private readonly ICustomerAssignmentRepository _repository;

        public CustomerAssignmentService(ICustomerAssignmentRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Sorting, filtering and loading of related data all come from the repository.
        /// </summary>
        public IQueryable<CustomerAssignment> GetAllCurrent()
        {
            return _repository.GetAllCurrent();
        }

        public CustomerAssignment GetCurrentByCustomerId(int customerId)
        {
            return _repository.GetCurrentByCustomerId(customerId);
        }

        public IQueryable<CustomerAssignment> GetAllByCustomerId(int customerId)
        {
            return _repository.GetAllByCustomerId(customerId);
        }

        public IQueryable<CustomerAssignment> GetAllCurrentWithoutAttendanceByDate(DateTimeOffset date)
        {
            return _repository.GetAllCurrentWithoutAttendanceByDate(date);
        }

        /// <summary>
        /// This DateTimeOffset range and the DateTime range below are forwarded in their own types;
        /// pick the one that fits the caller's values.
        /// </summary>
        public IQueryable<CustomerAssignment> GetAllBetweenDates(DateTimeOffset start, DateTimeOffset end)
        {
            return _repository.GetAllBetweenDates(start, end);
        }

        public IQueryable<CustomerAssignment> GetAllCurrentByDateRange(DateTime start, DateTime end)
        {
            return _repository.GetAllCurrentByDateRange(start, end);
        }

        public IQueryable<CustomerAssignment> GetAll()
        {
            return _repository.GetAll();
        }

        public CustomerAssignment GetById(int id)
        {
            return _repository.GetById(id);
        }

        public bool Add(CustomerAssignment entity)
        {
            return _repository.Add(entity);
        }

        public bool Update(CustomerAssignment entity)
        {
            return _repository.Update(entity);
        }

        /// <summary>
        /// The export range goes through as given, with no check that start comes before end.
        /// </summary>
        public IQueryable<AssignmentExport> GetAllForExport(DateTime start, DateTime end)
        {
            return _repository.GetAllForExport(start, end);
        }
    }
}
