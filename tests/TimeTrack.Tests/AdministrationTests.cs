/*
 * Drives the administration shell through its page switches on the test database. The admin view
 * model is built with all its child pages and factories, then registered with the check-in and
 * login view models in a service provider from which MainWindowViewModel resolves pages. Page
 * changes arrive either as messages on the process-wide MvvmLight default messenger or as command
 * executions, and each step asserts which view model is current. Logging out at the end must leave
 * no open employee session.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Extensions.DependencyInjection;
using TimeTrack.App;
using TimeTrack.App.Factories;
using TimeTrack.App.Services;
using TimeTrack.App.Views.Administration;
using TimeTrack.App.Views.Administration.Views.Attendance;
using TimeTrack.App.Views.Administration.Views.Customers;
using TimeTrack.App.Views.Administration.Views.Import;
using TimeTrack.App.Views.Administration.Views.Reports;
using TimeTrack.App.Views.CheckIn;
using TimeTrack.App.Views.Login;
using TimeTrack.App.Views.Administration.Views.Reports.Views;
using TimeTrack.Business.Managers;
using TimeTrack.Data.Models;
using Xunit;

namespace TimeTrack.Tests
{
    public class AdministrationTests : DatabaseTest
    {
        [Fact]
        public void AdministrationPagesSwitchUntilLogOut()
        {
            // Every child page and factory shares the fixture's repositories, so records added
            // below are visible to the pages that load them.
            var admin = new AdministrationViewModel(
                new ImportExportViewModel(new ImportExportService(Customers, Attendances, Assignments)),
                new ReportsViewModel(Attendances), new CustomersViewModel(Assignments),
                new WeeklyCustomersReportViewModel(Customers), new DailyAttendanceViewModel(Assignments, Attendances),
                new CustomerEditViewModelFactory(Assignments, Attendances),
                new EditAttendanceViewModelFactory(Assignments, Attendances, Customers, new ValidationService()),
                new DailyAttendanceViewModelFactory(Attendances, Assignments), new CustomersViewModelFactory(Assignments));
            // Singletons make the provider hand back this same admin instance, which the
            // Assert.Same check after the page change relies on.
            var pages = new ServiceCollection().AddSingleton(admin)
                .AddSingleton(new CheckInViewModel(Attendances, Customers, Assignments))
                .AddSingleton(new LoginViewModel(new PasswordManager())).BuildServiceProvider();
            var main = new MainWindowViewModel(pages, Sessions);
            Assert.IsType<CheckInViewModel>(main.CurrentViewModel);
            // The record exists before the attendance edit page is opened, which loads it by id.
            var record = AddAttendance(AddAssignment(1, "Baker", Sunday), Monday, 9, 17);

            Messenger.Default.Send(new ChangePage(typeof(AdministrationViewModel)));
            Assert.Same(admin, main.CurrentViewModel);
            // Entering administration shows the daily attendance page set to today.
            Assert.Equal(DateTime.Today, Assert.IsType<DailyAttendanceViewModel>(admin.CurrentViewModel).SelectedDate);
            admin.ShowCustomersViewCommand.Execute(null);
            Assert.IsType<CustomersViewModel>(admin.CurrentViewModel);
            admin.ShowImportExportViewCommand.Execute(null);
            Assert.IsType<ImportExportViewModel>(admin.CurrentViewModel);
            admin.ShowReportsViewCommand.Execute(null);
            // The reports page opens on the admin's SummaryStartDate; executing its command with a
            // date then switches the admin to daily attendance for that date.
            Assert.Equal(admin.SummaryStartDate, Assert.IsType<ReportsViewModel>(admin.CurrentViewModel).SelectedStartDate);
            ((ReportsViewModel)admin.CurrentViewModel).ShowDailyAttendanceViewCommand.Execute(Monday);
            Assert.Equal(Monday, Assert.IsType<DailyAttendanceViewModel>(admin.CurrentViewModel).SelectedDate);

            // The message carries a target type and two ids: the customer edit page reads the
            // first, the attendance edit page the second, and the unused one is 0.
            Messenger.Default.Send(new AdministrationPageChange(typeof(CustomerEditViewModel), 1, 0));
            Assert.Equal(1, Assert.IsType<CustomerEditViewModel>(admin.CurrentViewModel).SelectedCustomer.Id);
            Messenger.Default.Send(new AdministrationPageChange(typeof(EditAttendanceViewModel), 0, record.Id));
            // On the attendance edit page SelectedCustomer holds the attendance record itself, so
            // its Id equals record.Id.
            Assert.Equal(record.Id, Assert.IsType<EditAttendanceViewModel>(admin.CurrentViewModel).SelectedCustomer.Id);

            // An open session is needed so that logging out has something to end.
            Sessions.StartSession(Context.Employees.Single().Id, DateTimeOffset.Now);
            admin.ShowLoginViewCommand.Execute(null);
            Assert.IsType<LoginViewModel>(main.CurrentViewModel);
            // A fresh DataContext reads the stored rows rather than the fixture's tracked
            // entities: no session may still have a null SessionTerminate.
            Assert.Empty(new DataContext().EmployeeSessions.Where(s => s.SessionTerminate == null).ToList());
        }
    }
}
