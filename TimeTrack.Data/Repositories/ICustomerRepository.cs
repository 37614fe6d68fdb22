/*
 * Customer data access with the same shape as IRepository<Customer> plus a date-based lookup,
 * though it does not inherit that interface.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Repositories
{
    public interface ICustomerRepository
    {
        IQueryable<Customer> GetAll();
        Customer GetById(int id);
        Customer GetByStringId(string id);
        bool Add(Customer entity);
        bool Update(Customer entity);
        IQueryable<Customer> GetAllWithoutAttendanceByDate(DateTimeOffset date);
    }
}
