/*
 * Tests the daily attendance and attendance edit view models against the test database. The daily
 * view model is built by its factory and only gets its date from an UpdateSelectedDateModel sent
 * on the default messenger, so the message must follow construction. Status codes 1, 2 and 3 match
 * the app's AttendanceStatus values Scheduled, NoSchedule and NoShow. Stored results are read
 * through a fresh DataContext, so they show what was saved rather than what is tracked in memory.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.App.Factories;
using TimeTrack.App.Models;
using TimeTrack.App.Services;
using TimeTrack.Data.Models;
using Xunit;

namespace TimeTrack.Tests
{
    public class AttendanceTests : DatabaseTest
    {
        [Fact]
        public void DailyAttendanceChecksCustomersInWithTheirStatus()
        {
            // All three start ten days before Sunday, so each is current on Monday.
            AddAssignment(1, "Baker", Sunday.AddDays(-10));
            AddAssignment(2, "Adams", Sunday.AddDays(-10));
            AddAssignment(3, "Clark", Sunday.AddDays(-10));
            var vm = new DailyAttendanceViewModelFactory(Attendances, Assignments).ConstructViewModel();
            Messenger.Default.Send(new UpdateSelectedDateModel { NewSelectedDate = Monday });
            // The unchecked list comes in last-name order, Adams (2), Baker (1), Clark (3), not in
            // insertion order.
            Assert.Equal(new[] { 2, 1, 3 }, vm.CustomersWithoutAttendance.Select(a => a.Id).ToArray());

            // Each of the three commands takes the assignment to check in and stores a record with
            // its own status.
            vm.CheckInSelectedCustomerCommand.Execute(vm.CustomersWithoutAttendance.Single(a => a.Id == 1));
            vm.CheckInSelectedCustomerAsNoShowCommand.Execute(vm.CustomersWithoutAttendance.Single(a => a.Id == 2));
            vm.CheckInSelectedCustomerAsNotScheduledCommand.Execute(vm.CustomersWithoutAttendance.Single(a => a.Id == 3));

            Assert.Empty(vm.CustomersWithoutAttendance);
            // The checked list keeps name order; the pairs show that check-in stores code 1,
            // no-show 3 and not scheduled 2.
            Assert.Equal(new[] { (2, 3), (1, 1), (3, 2) }, vm.CustomersWithAttendance.Select(r => (r.CustomerAssignmentId, r.AttendanceStatusCodeId)).ToArray());
            Assert.All(vm.CustomersWithAttendance, r => Assert.Equal(Monday, r.AttendanceDate.Date));
        }

        [Fact]
        public void DailyAttendanceBulkActionsKeepTheirRules()
        {
            var baker = AddAssignment(1, "Baker", Sunday.AddDays(-10));
            AddAssignment(2, "Adams", Sunday.AddDays(-10));
            // Baker already has a Monday record with a 45-minute lunch, so only Adams is
            // unchecked.
            AddAttendance(baker, Monday, 9, 17).LunchTime = TimeSpan.FromMinutes(45);
            var vm = new DailyAttendanceViewModelFactory(Attendances, Assignments).ConstructViewModel();
            Messenger.Default.Send(new UpdateSelectedDateModel { NewSelectedDate = Monday });

            // With no bulk status chosen, the command stores nothing and only sets the message.
            vm.SetAllUncheckedAttendanceStatusCommand.Execute(null);
            Assert.Equal("Please select a status!", vm.SavingBulkChangesMessage);
            vm.StatusForAllUncheckedAttendance = 3;
            vm.SetAllUncheckedAttendanceStatusCommand.Execute(null);
            Assert.Equal("Saved!", vm.SavingBulkChangesMessage);
            Assert.Empty(vm.CustomersWithoutAttendance);
            // Adams gets the chosen code 3 while Baker keeps his 1; the order is still Adams,
            // Baker.
            Assert.Equal(new[] { 3, 1 }, vm.CustomersWithAttendance.Select(r => r.AttendanceStatusCodeId).ToArray());

            vm.LunchTimeValueForAll = TimeSpan.FromMinutes(30);
            vm.SetAllAttendanceLunchTimeValuesCommand.Execute(null);
            // Adams' new record takes the 30 minutes, but Baker's existing 45 minutes stays as it
            // was.
            Assert.Equal(new[] { 30.0, 45.0 }, vm.CustomersWithAttendance.Select(r => r.LunchTime.TotalMinutes).ToArray());

            // No additional time value was set, so the command refuses with a message.
            vm.SetAllAttendanceAdditionalTimeValuesCommand.Execute(null);
            Assert.Equal("Please select a time.", vm.SavingBulkChangesMessage);
        }

        [Fact]
        public void DailyAttendanceEditSavesTimesUnderItsRules()
        {
            AddAssignment(1, "Baker", Sunday.AddDays(-10));
            var vm = new DailyAttendanceViewModelFactory(Attendances, Assignments).ConstructViewModel();
            Messenger.Default.Send(new UpdateSelectedDateModel { NewSelectedDate = Monday });
            // The check-in stores status Scheduled with no times, which the edit save below
            // rejects.
            vm.CheckInSelectedCustomerCommand.Execute(vm.CustomersWithoutAttendance.Single());

            vm.SelectCustomerToEditCommand.Execute(vm.CustomersWithAttendance.Single());
            // Selecting a record for editing switches to tab index 2.
            Assert.Equal(2, vm.SelectedTabIndex);
            // The times belong to the record's own day, whatever date the picker shows now.
            vm.SelectedDate = Monday.AddDays(1);
            vm.SaveChangesToCustomerCommand.Execute(null);
            Assert.Equal("Status set to 'Scheduled' but no time value has been set.", vm.SavingSelectedCustomerMessage);
            // Text that doesn't parse as a time is rejected before any save.
            vm.CheckInTimeForSelectedCustomer = "nine";
            vm.SaveChangesToCustomerCommand.Execute(null);
            Assert.Equal("Check-in time is not a valid time.", vm.SavingSelectedCustomerMessage);

            vm.CheckInTimeForSelectedCustomer = "09:00";
            vm.CheckOutTimeForSelectedCustomer = "17:00";
            // The times are combined with the record's date, Monday, not with the picker's
            // Tuesday, giving stored values of Monday 09:00 and 17:00.
            vm.SaveChangesToCustomerCommand.Execute(null);
            Assert.Equal("Saved!", vm.SavingSelectedCustomerMessage);
            var stored = new DataContext().CustomerAttendances.Single();
            Assert.Equal((Monday.AddHours(9), Monday.AddHours(17)), (stored.CheckIn, stored.CheckOut));

            // Additional time without a comment is refused.
            vm.SelectedCustomer.AdditionalTime = TimeSpan.FromMinutes(15);
            vm.SaveChangesToCustomerCommand.Execute(null);
            Assert.Equal("Adding Additional Time requires a comment. Please add a comment before saving changes.", vm.SavingSelectedCustomerMessage);
        }

        [Fact]
        public void EditAttendanceRoundsTimesClearsAtOnceAndValidates()
        {
            var record = AddAttendance(AddAssignment(1, "Baker", Sunday.AddDays(-10)), Monday, 8, 16);
            // This factory takes an attendance record id rather than a date.
            var vm = new EditAttendanceViewModelFactory(Assignments, Attendances, Customers, new ValidationService()).ConstructViewModel(record.Id);

            // Setting the text rounds at once to the nearest quarter hour: 09:07 becomes 09:00,
            // 09:08 becomes 09:15 and 09:53 becomes 10:00, so the cut lies between 7 and 8
            // minutes.
            vm.CheckInTimeForSelectedCustomer = "09:07";
            Assert.Equal(Monday.AddHours(9), vm.SelectedCustomer.CheckIn);
            vm.CheckInTimeForSelectedCustomer = "09:08";
            Assert.Equal(Monday.AddHours(9.25), vm.SelectedCustomer.CheckIn);
            vm.CheckOutTimeForSelectedCustomer = "09:53";
            Assert.Equal(Monday.AddHours(10), vm.SelectedCustomer.CheckOut);
            vm.SaveChangesToCustomerCommand.Execute(null);
            Assert.Equal(Monday.AddHours(9.25), new DataContext().CustomerAttendances.Single().CheckIn);

            // Clearing the check-out time writes to the database at once, with no save command.
            vm.ClearCheckOutTimeCommand.Execute(null);
            Assert.Null(new DataContext().CustomerAttendances.Single().CheckOut);

            // A record can't be validated while a time is missing: the save reports through
            // ValidationMessage and the stored flag stays false.
            vm.SelectedCustomer.Validated = true;
            vm.SaveChangesToCustomerCommand.Execute(null);
            Assert.Equal("Check In and Check Out times are required to validate.", vm.ValidationMessage);
            Assert.False(new DataContext().CustomerAttendances.Single().Validated);
        }
    }
}
