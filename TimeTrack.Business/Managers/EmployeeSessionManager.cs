/*
 * Records employee work sessions through an injected IService<EmployeeSession>. StartSession adds
 * a record with the caller's start time, while EndSession and EndAllSessions set SessionTerminate
 * to the current local time and write each record back through Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;

namespace TimeTrack.Business.Managers
{
    public class EmployeeSessionManager : IEmployeeSessionManager
    {
        private readonly IService<EmployeeSession> _service;

        public EmployeeSessionManager(IService<EmployeeSession> service)
        {
            _service = service;
        }

        public void StartSession(int employeeId, DateTimeOffset startTime)
        {
            var session = new EmployeeSession
            {
                EmployeeId = employeeId,
                SessionStart = startTime
            };

            _service.Add(session);
        }

        public void EndSession(int employeeId)
        {
            // GetAll holds only the open sessions; an employee with none has nothing to end.
            EmployeeSession session = _service.GetAll().FirstOrDefault(x => x.EmployeeId == employeeId);
            if (session == null)
            {
                return;
            }

            session.SessionTerminate = DateTimeOffset.Now;

            _service.Update(session);
        }

        public void EndAllSessions()
        {
            // ToList copies the sessions first, so the loop works over a fixed list even if Update
            // changes what GetAll yields.
            IList<EmployeeSession> sessions = _service.GetAll().ToList();

            foreach (EmployeeSession session in sessions)
            {
                // Now is read once per session, so sessions ended in one call may get slightly
                // different end times.
                session.SessionTerminate = DateTimeOffset.Now;

                _service.Update(session);
            }
        }
    }

    public interface IEmployeeSessionManager
    {
        void StartSession(int employeeId, DateTimeOffset startTime);
        void EndSession(int employeeId);

        void EndAllSessions();
    }
}
