/*
 * Wires up the application's dependency container and runs it: ConfigureServices registers
 * windows, view models, managers, repositories, services and factories, then the provider is
 * built, the database is initialized and Startup shows the main window modally. Everything except
 * DataContext is registered as transient, so each resolution, including every page switch done
 * through the provider, yields a fresh object. All repositories and services share the one
 * DataContext. Any exception escaping initialization or the main window's modal run is answered by
 * showing the error window.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using TimeTrack.App.Factories;
using TimeTrack.App.Services;
using TimeTrack.App.Views.CheckIn;
using TimeTrack.App.Views.Administration;
using TimeTrack.App.Views.Administration.Views.Attendance;
using TimeTrack.App.Views.Administration.Views.Customers;
using TimeTrack.App.Views.Administration.Views.Edit;
using TimeTrack.App.Views.Administration.Views.Import;
using TimeTrack.App.Views.Administration.Views.Reports;
using TimeTrack.App.Views.Administration.Views.Reports.Views;
using TimeTrack.App.Views.Login;
using TimeTrack.Business.Managers;
using TimeTrack.Data;
using TimeTrack.Data.Migrations;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;
using TimeTrack.Data.Services;

namespace TimeTrack.App
{
    public class Bootstrap
    {
        /// <summary>
        /// All work happens in the constructor. Registration must come before BuildServiceProvider,
        /// because services added afterwards are not in the built provider. Initialization runs
        /// before Start so the database is ready when the main window opens.
        /// </summary>
        public Bootstrap(IServiceCollection serviceCollection)
        {
            ConfigureServices(serviceCollection);
            var serviceProvider = serviceCollection.BuildServiceProvider();
            try
            {
                // Initialization uses its own new DataContext, not the singleton registered in
                // ConfigureServices; the container's context is only created when something first
                // resolves it.
                DataInitializer.Initialize(new DataContext());
                // ShowDialog returns only when the main window closes, so this try also covers
                // exceptions that escape while the window is open.
                serviceProvider.GetService<Startup>().Start();
            }
            catch (Exception)
            {
                // The error window alone: Startup would build the main window, whose services need
                // the database that may be what failed.
                serviceProvider.GetService<ErrorWindow>().ShowDialog();
            }
        }

        private void ConfigureServices(IServiceCollection serviceCollection)
        {
            serviceCollection.AddTransient<Startup>();
            serviceCollection.AddTransient<MainWindow>();
            serviceCollection.AddTransient<ErrorWindow>();

            // ViewModels
            serviceCollection.AddTransient<MainWindowViewModel>();
            serviceCollection.AddTransient<LoginViewModel>();
            serviceCollection.AddTransient<AdministrationViewModel>();
            serviceCollection.AddTransient<CheckInViewModel>();
            serviceCollection.AddTransient<ImportExportViewModel>();
            
            // managers
            serviceCollection.AddTransient<IPasswordManager, PasswordManager>();

            // service
            serviceCollection.AddTransient<ImportExportService>();
            serviceCollection.AddTransient<ReportsViewModel>();
            serviceCollection.AddTransient<CustomersViewModel>();
            serviceCollection.AddTransient<WeeklyCustomersReportViewModel>();
            serviceCollection.AddTransient<DailyAttendanceViewModel>();
            serviceCollection.AddTransient<EditAttendanceRecordViewModel>();
            serviceCollection.AddTransient<DropCustomerViewModel>();
            serviceCollection.AddTransient<CustomerEditViewModel>();
            serviceCollection.AddTransient<EditAttendanceViewModel>();

            // The single DataContext lives as long as the provider, so every transient repository
            // and service below works on the same context across all pages.
            serviceCollection.AddSingleton<DataContext>();
            // The generic interfaces are registered closed over Employee or EmployeeSession.
            // Consumers must ask for exactly IEmployeeService<Employee>,
            // IRepository<EmployeeSession> and so on; a request closed over any other type finds
            // no registration.
            serviceCollection.AddTransient<IEmployeeService<Employee>, EmployeeService>();
            serviceCollection.AddTransient<IEmployeeRepository<Employee>, EmployeeRepository>();
            serviceCollection.AddTransient<ICustomerService, CustomerService>();
            serviceCollection.AddTransient<ICustomerRepository, CustomerRepository>();
            serviceCollection.AddTransient<IRepository<EmployeeSession>, EmployeeSessionRepository>();
            serviceCollection.AddTransient<IService<EmployeeSession>, EmployeeSessionService>();
            serviceCollection.AddTransient<IEmployeeSessionManager, EmployeeSessionManager>();
            serviceCollection.AddTransient<ICustomerAttendanceRepository, CustomerAttendanceRepository>();
            serviceCollection.AddTransient<ICustomerAttendanceService, CustomerAttendanceService>();
            serviceCollection.AddTransient<ICustomerAssignmentRepository, CustomerAssignmentRepository>();
            serviceCollection.AddTransient<ICustomerAssignmentService, CustomerAssignmentService>();
            // Factory interfaces map to concrete factories, and like the rest a new factory
            // instance is made for each consumer.
            serviceCollection.AddTransient<ICustomerEditViewModelFactory, CustomerEditViewModelFactory>();
            serviceCollection.AddTransient<IEditAttendanceViewModelFactory, EditAttendanceViewModelFactory>();
            serviceCollection.AddTransient<IDailyAttendanceViewModelFactory, DailyAttendanceViewModelFactory>();
            serviceCollection.AddTransient<ICustomersViewModelFactory, CustomersViewModelFactory>();
            serviceCollection.AddTransient<IValidationService, ValidationService>();
        }
    }
}
