/*
 * Generic service contract with the same five members as IRepository<T>, with no Delete.
 */
using System.Linq;

namespace TimeTrack.Data.Services
{
    public interface IService<T>
    {
        IQueryable<T> GetAll();
        T GetById(int id);
        T GetByStringId(string id);
        bool Add(T entity);
        bool Update(T entity);
    }
}
