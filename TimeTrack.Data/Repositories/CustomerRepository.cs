/*
 * Customer data access over a shared DataContext: queries return unexecuted IQueryables, and Add
 * and Update save at once, returning true or letting SaveChanges exceptions pass to the caller.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Repositories
{
    public class CustomerRepository : ICustomerRepository
    {
        private readonly DataContext _context;
        public CustomerRepository(DataContext context)
        {
            _context = context;
        }

        public bool Add(Customer entity)
        {
            _context.Customers.Add(entity);
            _context.SaveChanges();
            return true;
        }

        public IQueryable<Customer> GetAll()
        {
            // Loads attendances and assignments with each customer, which
            // Customer.CurrentAssignment needs in order to find anything.
            return _context.Customers.Include(att => att.CustomerAttendances).Include(ca => ca.Assignments);
        }

        public IQueryable<Customer> GetAllWithoutAttendanceByDate(DateTimeOffset date)
        {
            // Keeps customers with no attendance stored at exactly this DateTimeOffset, time and
            // offset included; customers with no attendances at all pass, because All is true on
            // an empty set. Results are ordered by last name.
            return _context.Customers
                .Include(x => x.CustomerAttendances)
                .Where(a => a.CustomerAttendances.All(x => x.AttendanceDate != date))
                .Include(x => x.Assignments)
                .OrderBy(x => x.LastName);
        }

        public Customer GetById(int id)
        {
            // Includes no related lists; unless those rows are already tracked, Assignments stays
            // empty and CurrentAssignmentId on the result returns 0.
            return _context.Customers.FirstOrDefault(x => x.Id == id);
        }

        public Customer GetByStringId(string id)
        {
            throw new NotImplementedException();
        }

        public bool Update(Customer entity)
        {
            _context.Customers.Update(entity);
            _context.SaveChanges();
            return true;
        }
    }
}
