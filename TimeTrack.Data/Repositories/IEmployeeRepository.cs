/*
 * Generic repository contract matching IRepository<T> plus Delete by id; the two interfaces are
 * not related by inheritance.
 */
using System.Linq;

namespace TimeTrack.Data.Repositories
{
    public interface IEmployeeRepository<T>
    {
        IQueryable<T> GetAll();
        T GetById(int id);
        T GetByStringId(string id);
        bool Add(T entity);
        bool Update(T entity);
        bool Delete(int id);

    }
}
