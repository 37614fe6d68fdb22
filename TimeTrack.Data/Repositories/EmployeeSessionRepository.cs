/*
 * Employee-session data access over a shared DataContext; GetAll yields only sessions still open,
 * and Add and Update save at once.
 */
using System;
using System.Linq;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Repositories
{
    public class EmployeeSessionRepository : IRepository<EmployeeSession>
    {
        private readonly DataContext _context;

        public EmployeeSessionRepository(DataContext context)
        {
            _context = context;
        }
        public IQueryable<EmployeeSession> GetAll()
        {
            // Open means no termination time or one still in the future; now is read once, when
            // GetAll builds the query, not when it runs.
            var now = DateTimeOffset.Now;
            return _context.EmployeeSessions.Where(x => x.SessionTerminate == null || x.SessionTerminate > now);
        }

        public EmployeeSession GetById(int id)
        {
            // Matches on EmployeeId, not on the session's own Id, so it returns one session of
            // that employee, open or closed, with no ordering applied.
            return _context.EmployeeSessions.FirstOrDefault(x => x.EmployeeId == id);
        }

        public EmployeeSession GetByStringId(string id)
        {
            throw new NotImplementedException();
        }

        public bool Add(EmployeeSession entity)
        {
            _context.EmployeeSessions.Add(entity);
            _context.SaveChanges();
            return true;
        }
        public bool Update(EmployeeSession entity)
        {
            _context.EmployeeSessions.Update(entity);
            _context.SaveChanges();
            return true;
        }
    }
}
