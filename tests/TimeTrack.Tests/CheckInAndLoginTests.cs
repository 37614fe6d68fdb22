/*
 * Tests punching in and out on the check-in page and the calls behind logging in. The assignment
 * starts relative to DateTime.Today because punches use the current clock. Login goes through the
 * seeded employee, its stored password and a new session.
 */
using System;
using System.Linq;
using TimeTrack.App.Views.CheckIn;
using TimeTrack.Business.Managers;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;
using TimeTrack.Data.Services;
using Xunit;

namespace TimeTrack.Tests
{
    public class CheckInAndLoginTests : DatabaseTest
    {
        [Fact]
        public void PunchInThenOutStoresRoundedTimesAndRefusesASecondPunch()
        {
            AddAssignment(1, "Baker", DateTime.Today.AddDays(-10));
            var vm = new CheckInViewModel(Attendances, Customers, Assignments);
            vm.PunchInCommand.Execute(null);
            // Without a selected customer, the command only sets a message.
            Assert.Equal("Please select a customer.", vm.CheckinMessage);

            vm.SelectedCustomer = vm.Customers.Single();
            // Before any punch, the weekly total reads 00:00.
            Assert.Equal("00:00", vm.SelectedCustomerReport.TotalWeeklyTime);
            vm.PunchInCommand.Execute(null);
            Assert.StartsWith("Baker, Ann was sucessfully checked in at ", vm.CheckinMessage);
            vm.PunchOutCommand.Execute(null);
            Assert.StartsWith("Baker, Ann was checked out at ", vm.CheckinMessage);
            // A second punch-in on the same day is refused and names the earlier time.
            vm.PunchInCommand.Execute(null);
            Assert.StartsWith("Baker, Ann has already checked in today at ", vm.CheckinMessage);

            var record = new DataContext().CustomerAttendances.Single();
            Assert.Equal(DateTime.Today, record.AttendanceDate.Date);
            foreach (var time in new[] { record.CheckIn.Value, record.CheckOut.Value })
            {
                // Stored times fall on a quarter hour with zero seconds. Rounding to the nearest
                // 15 minutes moves a time by at most 7.5 minutes, so the 8-minute range leaves
                // slack for the test's run time.
                Assert.Equal((0, 0), (time.Minute % 15, time.Second));
                Assert.InRange((time - DateTime.Now).TotalMinutes, -8, 8);
            }
            // The page shows the check-in time in 12-hour "hh:mm tt" form.
            Assert.Equal(record.CheckIn.Value.ToString("hh:mm tt"), vm.SelectedCustomerAttendanceCheckIn);

            // Clearing the selection makes punch-out refuse too.
            vm.SelectedCustomer = null;
            vm.PunchOutCommand.Execute(null);
            Assert.Equal("Please select a customer.", vm.CheckinMessage);
        }

        [Fact]
        public void LogInChecksTheSeededPasswordAndStartsASession()
        {
            // The calls that LoginView.LoginCheck makes.
            var employees = new EmployeeService(new EmployeeRepository(new DataContext()));
            var sessions = new EmployeeSessionManager(new EmployeeSessionService(new EmployeeSessionRepository(new DataContext())));
            var passwords = new PasswordManager();
            // An unknown username yields null instead of an exception.
            Assert.Null(employees.GetByStringId("nobody"));
            var admin = employees.GetByStringId("admin");
            // CheckPassword takes the typed text and the stored value; only the seeded password
            // matches.
            Assert.False(passwords.CheckPassword("wrong", admin.Password));
            Assert.True(passwords.CheckPassword("timetracking", admin.Password));

            sessions.StartSession(admin.Id, DateTimeOffset.Now);
            // StartSession stores exactly one open session, with a null SessionTerminate, for that
            // employee.
            Assert.Equal(admin.Id, Assert.Single(new DataContext().EmployeeSessions.Where(s => s.SessionTerminate == null).ToList()).EmployeeId);
        }
    }
}
