/*
 * Serves Employee reads, writes and deletes through IEmployeeService<Employee> by forwarding each
 * call to the injected IEmployeeRepository<Employee>. No logic of its own sits between caller and
 * repository, so results and errors pass through unchanged.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;

namespace TimeTrack.Data.Services
{
    public class EmployeeService : IEmployeeService<Employee>
    {
        private readonly IEmployeeRepository<Employee> _employeeRepository;

        public EmployeeService(IEmployeeRepository<Employee> employeeRepository)
        {
            _employeeRepository = employeeRepository;
        }


        public bool Add(Employee entity)
        {
            return _employeeRepository.Add(entity);
        }

        public IQueryable<Employee> GetAll()
        {
            return _employeeRepository.GetAll();
        }

        public Employee GetById(int id)
        {
            return _employeeRepository.GetById(id);
        }

        public Employee GetByStringId(string id)
        {
            return _employeeRepository.GetByStringId(id);
        }

        public bool Update(Employee entity)
        {
            return _employeeRepository.Update(entity);
        }

        /// <summary>
        /// Delete needs only the id and returns the repository's bool as is.
        /// </summary>
        public bool Delete(int id)
        {
            return _employeeRepository.Delete(id);
        }
    }
}
