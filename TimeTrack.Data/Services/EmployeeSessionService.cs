/*
 * Serves EmployeeSession records through the generic IService contract by forwarding each call to
 * the injected IRepository<EmployeeSession>. It offers reads, Add and Update, with no delete, and
 * every result comes straight from the repository.
 */
using System.Linq;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;

namespace TimeTrack.Data.Services
{
    public class EmployeeSessionService : IService<EmployeeSession>
    {
        private readonly IRepository<EmployeeSession> _repository;

        public EmployeeSessionService(IRepository<EmployeeSession> repository)
        {
            _repository = repository;
        }

        public IQueryable<EmployeeSession> GetAll()
        {
            return _repository.GetAll();
        }

        public EmployeeSession GetById(int id)
        {
            return _repository.GetById(id);
        }

        public EmployeeSession GetByStringId(string id)
        {
            return _repository.GetByStringId(id);
        }

        public bool Add(EmployeeSession entity)
        {
            return _repository.Add(entity);
        }

        public bool Update(EmployeeSession entity)
        {
            return _repository.Update(entity);
        }
    }
}
