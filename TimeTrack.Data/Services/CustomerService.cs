/*
 * Serves customer reads and writes through ICustomerService by handing each call straight to the
 * injected ICustomerRepository. Nothing is validated or transformed here, so return values and
 * failures are the repository's own.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;

namespace TimeTrack.Data.Services
{
    public class CustomerService : ICustomerService
    {
        private readonly ICustomerRepository _customerRepository;

        public CustomerService(ICustomerRepository customerRepository)
        {
            _customerRepository = customerRepository;
        }


        public bool Add(Customer entity)
        {
            return _customerRepository.Add(entity);
        }

        public IQueryable<Customer> GetAll()
        {
            return _customerRepository.GetAll();
        }

        public Customer GetById(int id)
        {
            return _customerRepository.GetById(id);
        }

        /// <summary>
        /// Looks up by a string key instead of the integer id; how that key is matched is up to the
        /// repository.
        /// </summary>
        public Customer GetByStringId(string id)
        {
            return _customerRepository.GetByStringId(id);
        }

        public bool Update(Customer entity)
        {
            return _customerRepository.Update(entity);
        }

        /// <summary>
        /// The date goes through unchanged; what counts as having attendance on it is decided by
        /// the repository.
        /// </summary>
        public IQueryable<Customer> GetAllWithoutAttendanceByDate(DateTimeOffset date)
        {
            return _customerRepository.GetAllWithoutAttendanceByDate(date);
        }
    }
}
