/*
 * Tests the data layer directly: migration and seeding, the unchecked-assignment query, weekly
 * report slots and their printed form, export rows, and ending sessions. Each test builds
 * assignments and attendance through the fixture's helpers and repositories. Where a result must
 * come from storage rather than from tracked entities, it is read through a fresh DataContext or
 * AsNoTracking.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using TimeTrack.App.Services;
using TimeTrack.Data;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;
using TimeTrack.Data.Services;
using Xunit;

namespace TimeTrack.Tests
{
    public class DataTests : DatabaseTest
    {
        [Fact]
        public void NewDatabaseIsMigratedAndSeededOnce()
        {
            // The migration was already applied when the context was created.
            Assert.Contains(Context.Database.GetAppliedMigrations(), m => m.EndsWith("_InitialCreate"));
            // Running the seeder again on a seeded database adds nothing: one admin is still the
            // only employee.
            DataInitializer.Initialize(new DataContext());
            Assert.Equal("admin", Assert.Single(Context.Employees.ToList()).Username);
            Assert.Equal(3, Context.AssignmentStatusCodes.Count());
            Assert.Equal(9, Context.AttendanceStatusCodes.Count());
            // The seed makes 3 assignment statuses, 9 attendance status codes and a single Site
            // with Id 106.
            Assert.Equal(106, Assert.Single(Context.Site.ToList()).Id);

            // A database file that can't be migrated stops the context, and so the start, at once.
            var file = Context.Database.GetDbConnection().DataSource;
            // Pooled connections keep the file open, so they are closed before it is overwritten
            // and again before it is deleted.
            SqliteConnection.ClearAllPools();
            File.WriteAllText(file, "not a database");
            try
            {
                // The constructor itself throws, because it migrates the database on creation.
                Assert.Throws<SqliteException>(() => new DataContext());
            }
            finally
            {
                SqliteConnection.ClearAllPools();
                File.Delete(file);
            }
        }

        [Fact]
        public void AssignmentLeavesTheUncheckedListOnceItHasARecordThatDay()
        {
            var first = AddAssignment(1, "Baker", Sunday.AddDays(-10));
            AddAssignment(2, "Adams", Sunday.AddDays(-10), Sunday.AddDays(30));
            // Both assignments are unchecked on Sunday, in last-name order: Adams, then Baker.
            Assert.Equal(new[] { 2, 1 }, Assignments.GetAllCurrentWithoutAttendanceByDate(Sunday).Select(a => a.Id).ToArray());

            AddAttendance(first, Sunday, 9, 17);
            // Once Baker has a Sunday record only Adams is left, yet the next day both are
            // unchecked again, because the query looks at one date only.
            Assert.Equal(2, Assert.Single(Assignments.GetAllCurrentWithoutAttendanceByDate(Sunday).ToList()).Id);
            Assert.Equal(2, Assignments.GetAllCurrentWithoutAttendanceByDate(Sunday.AddDays(1)).Count());
        }

        [Fact]
        public void WeeklyReportPutsEachRecordInItsWeekdaySlot()
        {
            var first = AddAssignment(1, "Baker", Sunday.AddDays(-10));
            AddAssignment(2, "Adams", Sunday.AddDays(-10));
            var monday = AddAttendance(first, Sunday.AddDays(1), 9, 17);
            var friday = AddAttendance(first, Sunday.AddDays(5), 9, 12);
            // This record falls a week later, outside the report range.
            AddAttendance(first, Sunday.AddDays(7), 9, 17);

            var rows = Attendances.GetWeeklyReport(Sunday, Sunday.AddDays(6)).ToList();
            var baker = rows.Single(r => r.CustomerAssignment.Id == 1);
            Assert.Equal(monday.Id, baker.MondayAttendance.Id);
            Assert.Equal(friday.Id, baker.FridayAttendance.Id);
            Assert.Null(baker.SundayAttendance);
            // Monday's 8 hours plus Friday's 3 give 11:00; Adams has no records and shows 00:00.
            Assert.Equal("11:00", baker.TotalWeeklyTime);
            Assert.Equal("00:00", rows.Single(r => r.CustomerAssignment.Id == 2).TotalWeeklyTime);

            // The printed rows become a DataTable whose columns are the row property names; a day
            // without a record prints "No Record", check-ins use 12-hour time and totals use
            // hours:minutes.
            var printed = ImportExportService.ToDataTable(Attendances.GetWeeklyReportToPrint(Sunday, Sunday.AddDays(6)).ToList());
            var printedBaker = printed.Rows.Cast<DataRow>().Single(r => (string)r["LastName"] == "Baker");
            Assert.Equal(("No Record", "09:00 AM", "08:00", "03:00", "11:00"), ((string)printedBaker["SundayTotalTime"],
                (string)printedBaker["MondayCheckIn"], (string)printedBaker["MondayTotalTime"], (string)printedBaker["FridayTotalTime"], (string)printedBaker["TotalWeeklyTime"]));
        }

        [Fact]
        public void ExportRowsCarrySiteIdAndMinutesAndOnlyEndedAssignments()
        {
            var first = AddAssignment(1, "Baker", Sunday.AddDays(-10));
            // Adams ends inside the range with status 3, which exports as Dropped.
            AddAssignment(2, "Adams", Sunday.AddDays(-10), Sunday.AddDays(2), status: 3);
            var record = AddAttendance(first, Sunday.AddDays(1), 9, 17);
            record.LunchTime = TimeSpan.FromMinutes(30);
            Attendances.Update(record);

            AddAttendance(first, Sunday.AddDays(7), 9, 17);

            var row = Assert.Single(Attendances.GetAllForExport(Sunday, Sunday.AddDays(6)).ToList());
            // The exported customer id joins the site id 106 and the customer id with a hyphen.
            Assert.Equal($"106-{first.CustomerId}", row.CustomerId);
            Assert.Equal(30, row.Lunch);
            // TotalTime is in minutes: 09:00–17:00 is 480, minus 30 for lunch, gives 450.
            Assert.Equal(450, row.TotalTime);
            var ended = Assert.Single(Assignments.GetAllForExport(Sunday, Sunday.AddDays(6)).ToList());
            // Only assignments that ended in the range are exported, so Baker, with no end date,
            // is left out.
            Assert.Equal((2, "Dropped"), (ended.AssignmentId, ended.AssignmentStatus));

            // Rows come in date order, also where the formatted dates would sort otherwise.
            AddAttendance(first, new DateTime(2025, 12, 31), 9, 17);
            AddAttendance(first, new DateTime(2026, 1, 2), 9, 17);
            // As MM/dd/yyyy text, 01/02/2026 would sort before 12/31/2025; the rows follow the
            // dates instead.
            Assert.Equal(new[] { "12/31/2025", "01/02/2026" },
                Attendances.GetAllForExport(new DateTime(2025, 12, 1), new DateTime(2026, 1, 31)).Select(r => r.AttendanceDate).ToArray());
        }

        [Fact]
        public void EndAllSessionsLeavesNoOpenSession()
        {
            var admin = Context.Employees.Single();
            Sessions.StartSession(admin.Id, DateTimeOffset.Now);
            // StartSession doesn't close an earlier session, so the employee now has two open
            // ones.
            Sessions.StartSession(admin.Id, DateTimeOffset.Now);
            Assert.Equal(2, Context.EmployeeSessions.Count(s => s.SessionTerminate == null));

            Sessions.EndAllSessions();
            // GetAll returns nothing although the rows remain, so it lists open sessions only.
            Assert.Empty(new EmployeeSessionService(new EmployeeSessionRepository(Context)).GetAll());
            // AsNoTracking reads the stored end times rather than the tracked entities.
            var ended = Context.EmployeeSessions.AsNoTracking().OrderBy(s => s.Id).Select(s => s.SessionTerminate).ToList();

            // EndSession ends the employee's open session and leaves the ended ones as they were.
            Sessions.StartSession(admin.Id, DateTimeOffset.Now);
            Sessions.EndSession(admin.Id);
            // A second EndSession finds no open session and changes nothing.
            Sessions.EndSession(admin.Id);
            Sessions.EndAllSessions();
            var all = Context.EmployeeSessions.AsNoTracking().OrderBy(s => s.Id).ToList();
            // Later ends leave the first two sessions' end times exactly as they were.
            Assert.Equal(ended, all.Take(2).Select(s => s.SessionTerminate).ToList());
            Assert.NotNull(all[2].SessionTerminate);
        }
    }
}
