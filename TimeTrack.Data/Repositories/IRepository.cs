/*
 * Generic data-access contract: a deferred IQueryable listing, lookup by int or string id, and Add
 * and Update that return a bool.
 */
using System.Linq;

namespace TimeTrack.Data.Repositories
{
    public interface IRepository<T>
    {
        IQueryable<T> GetAll();
        T GetById(int id);
        T GetByStringId(string id);
        bool Add(T entity);
        bool Update(T entity);
    }
}
