/*
 * Tests customer search, customer edit actions and the weekly report view model on the test
 * database. Assignments are built by the fixture with supplied ids and mostly first name Ann, then
 * changed through the view models' commands. Stored results are read back with a fresh
 * DataContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TimeTrack.App.Factories;
using TimeTrack.App.Views.Administration.Views.Reports;
using TimeTrack.Data.Models;
using Xunit;

namespace TimeTrack.Tests
{
    public class CustomerAndReportTests : DatabaseTest
    {
        [Fact]
        public void CustomersAreSearchedByNameInCurrentAndPastLists()
        {
            // Baker is active with no end date and so is current; Adams has an end date and
            // inactive Bakewell is not active, so both land in the past list.
            AddAssignment(1, "Baker", Sunday);
            AddAssignment(2, "Adams", Sunday, Sunday.AddDays(20));
            var inactive = AddAssignment(3, "Bakewell", Sunday);
            inactive.Active = false;
            Assignments.Update(inactive);

            var vm = new CustomersViewModelFactory(Assignments).ConstructViewModel();
            Assert.Equal(new[] { 1 }, vm.FilteredCurrentCustomerAssignments.Select(a => a.Id).ToArray());
            Assert.Equal(new[] { 2, 3 }, vm.FilteredPastCustomerAssignments.Select(a => a.Id).ToArray());
            // Search matches part of the last name regardless of case: "bAKe" finds Baker and
            // Bakewell but not Adams.
            vm.SearchText = "bAKe";
            Assert.Equal(new[] { 1 }, vm.FilteredCurrentCustomerAssignments.Select(a => a.Id).ToArray());
            Assert.Equal(new[] { 3 }, vm.FilteredPastCustomerAssignments.Select(a => a.Id).ToArray());

            var refreshed = new List<string>();
            vm.PropertyChanged += (sender, e) => refreshed.Add(e.PropertyName);
            // The search command raises PropertyChanged for both filtered lists; sorting the names
            // makes the check independent of the order they are raised in.
            vm.SearchCustomersCommand.Execute(null);
            Assert.Equal(new[] { "FilteredCurrentCustomerAssignments", "FilteredPastCustomerAssignments" }, refreshed.OrderBy(n => n).ToArray());
        }

        [Fact]
        public void CustomerEditSavesDropsAndCompletesOnce()
        {
            var baker = AddAssignment(1, "Baker", Sunday);
            AddAssignment(2, "Adams", Sunday);
            AddAssignment(3, "Clark", Sunday);
            AddAttendance(baker, Monday, 9, 17);
            var factory = new CustomerEditViewModelFactory(Assignments, Attendances);

            var edit = factory.ConstructViewModel(3);
            // A new assignment has status 1; saving with status 2 stores that code.
            Assert.Equal(1, edit.CurrentStatus);
            edit.CurrentStatus = 2;
            edit.SaveCustomerAssignmentRelayCommand.Execute(null);
            Assert.Equal(2, new DataContext().CustomerAssignments.Find(3).AssignmentStatusCodeId);

            var drop = factory.ConstructViewModel(1);
            // SelectedCustomerAttendance holds Baker's one Monday record.
            Assert.Single(drop.SelectedCustomerAttendance);
            drop.SelectedCustomer.RequiredHours = 42;
            drop.SaveCustomerAssignmentRelayCommand.Execute(null);
            Assert.Equal(42, new DataContext().CustomerAssignments.Find(1).RequiredHours);
            // Dropping without a comment is refused.
            drop.DropCustomerCommand.Execute(null);
            Assert.Equal("Please include a comment when Completing/Dropping customers.", drop.OutputMessage);
            drop.SelectedCustomer.Comment = "moved away";
            drop.DropCustomerCommand.Execute(null);
            Assert.Equal("Customer has been dropped.", drop.OutputMessage);
            Assert.Equal("Dropped", drop.SelectedCustomer.Status.Description);
            // An assignment that has been dropped can't be completed afterwards.
            drop.CompleteCustomerCommand.Execute(null);
            Assert.Equal("Customer was already dropped or completed!", drop.OutputMessage);

            var complete = factory.ConstructViewModel(2);
            complete.SelectedCustomer.Comment = "finished";
            complete.CompleteCustomerCommand.Execute(null);
            Assert.Equal("Customer has been completed.", complete.OutputMessage);
            var stored = new DataContext().CustomerAssignments.OrderBy(a => a.Id).ToList();
            // Dropped stores code 3 and completed code 2, and both set EndDate to today.
            Assert.Equal((3, DateTime.Today), (stored[0].AssignmentStatusCodeId, stored[0].EndDate));
            Assert.Equal((2, DateTime.Today), (stored[1].AssignmentStatusCodeId, stored[1].EndDate));
        }

        [Fact]
        public void WeeklyReportShowsEachDayAndTheWeeksTotal()
        {
            var baker = AddAssignment(1, "Baker", Sunday.AddDays(-10));
            AddAssignment(2, "Adams", Sunday.AddDays(-10));
            var monday = AddAttendance(baker, Monday, 9, 17);
            var saturday = AddAttendance(baker, Sunday.AddDays(6), 9, 12);

            // Setting the start date to Sunday moves both Day7 and SelectedEndDate to six days
            // later.
            var vm = new ReportsViewModel(Attendances) { SelectedStartDate = Sunday };
            Assert.Equal((Sunday.AddDays(6), Sunday.AddDays(6)), (vm.Day7, vm.SelectedEndDate));
            // Rows come in "Last, First" name order, and every assignment appears, including Adams
            // with no records.
            Assert.Equal(new[] { "Adams, Ann", "Baker, Ann" }, vm.CustomerAssignments.Select(r => r.CustomerName).ToArray());
            var row = vm.CustomerAssignments[1];
            Assert.Equal((monday.Id, saturday.Id), (row.MondayAttendance.Id, row.SaturdayAttendance.Id));
            // Monday's 09:00–17:00 adds 8 hours and Saturday's 09:00–12:00 adds 3, giving 11:00.
            Assert.Equal("11:00", row.TotalWeeklyTime);
        }
    }
}
