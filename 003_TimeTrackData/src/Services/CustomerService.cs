using System;
using System.Linq;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;

namespace TimeTrack.Data.Services
{
    /// <summary>
    /// Pass-through to the customer repository with no validation of its own.
    /// </summary>
    public class CustomerService : ICustomerService
    {
        private readonly ICustomerRepository _customerRespository;

        public CustomerService(ICustomerRepository customerRespository)
        {
            _customerRespository = customerRespository;
        }


        public bool Add(Customer entity)
        {
            return _customerRespository.Add(entity);
        }

        public IQueryable<Customer> GetAll()
        {
            return _customerRespository.GetAll();
        }

        public Customer GetById(int id)
        {
            return _customerRespository.GetById(id);
        }

        public Customer GetByStringId(string id)
        {
            return _customerRespository.GetByStringId(id);
        }

        public bool Update(Customer entity)
        {
            return _customerRespository.Update(entity);
        }

        /// <summary>
        /// Finds customers that still lack attendance for the given date.
        /// </summary>
        public IQueryable<Customer> GetAllWithoutAttendanceByDate(DateTimeOffset date)
        {
            return _customerRespository.GetAllWithoutAttendanceByDate(date);
        }
    }
}
