/*
 * Employee data access over a shared DataContext: lookups by numeric id or by username, an add
 * that saves at once, and a delete that saves at once when the id exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Repositories
{
    public class EmployeeRepository : IEmployeeRepository<Employee>
    {
        private readonly DataContext _context;

        public EmployeeRepository(DataContext context)
        {
            _context = context;
        }
        public bool Add(Employee entity)
        {
            _context.Employees.Add(entity);
            // A failed save is written to the console and rethrown, so the caller still gets the
            // exception, and true means the row was saved.
            try
            {
                _context.SaveChanges();
            }
            catch (Exception e )
            {
                System.Console.WriteLine(e);
                throw;
            }
                        
            return true;
        }

        public IQueryable<Employee> GetAll()
        {
            return _context.Employees;
        }

        public Employee GetById(int id)
        {
            return _context.Employees.FirstOrDefault(x => x.Id == id);
        }

        public Employee GetByStringId(string id)
        {
            // Treats the string id as the username and returns the first matching row, with no
            // ordering applied.
            return _context.Employees.FirstOrDefault(x => x.Username == id);
        }

        public bool Update(Employee entity)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// An unknown id deletes nothing and returns false.
        /// </summary>
        public bool Delete (int id)
        {
            var foundEntity = GetById(id);
            if (foundEntity == null)
                return false;
            _context.Remove(foundEntity);
            _context.SaveChanges();
            return true;
        }
    }
}
