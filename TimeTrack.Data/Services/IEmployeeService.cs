/*
 * Generic service contract matching IEmployeeRepository<T>; it is the only service interface here
 * that has Delete.
 */
using System.Linq;

namespace TimeTrack.Data.Services
{
    public interface IEmployeeService<T>
    {
        IQueryable<T> GetAll();
        T GetById(int id);
        T GetByStringId(string id);
        bool Add(T entity);
        bool Update(T entity);
        bool Delete(int id);
    }
}
