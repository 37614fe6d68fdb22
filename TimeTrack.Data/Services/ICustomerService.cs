/*
 * Customer service contract that mirrors ICustomerRepository method for method, including the
 * date-based GetAllWithoutAttendanceByDate.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Services
{
    public interface ICustomerService
    {
        IQueryable<Customer> GetAll();
        Customer GetById(int id);
        Customer GetByStringId(string id);
        bool Add(Customer entity);
        bool Update(Customer entity);

        IQueryable<Customer> GetAllWithoutAttendanceByDate(DateTimeOffset date);
    }
}
