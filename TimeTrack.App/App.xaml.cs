using System;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using TimeTrack.Business.Managers;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;
using TimeTrack.Data.Services;

namespace TimeTrack.App
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static IServiceProvider Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            this.Application_Startup();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // base.OnExit still runs if closing sessions throws, so shutdown always completes.
            try
            {
                this.CloseAllSessions();
            }
            finally
            {
                base.OnExit(e);
            }
        }

        public void Application_Startup()
        {
            var services = new ServiceCollection();
            this.ConfigureServices(services);
            new Bootstrap(services);

            // Closes sessions still open from an earlier run, so none carries over into this one.
            this.CloseAllSessions();
        }

        /// <summary>
        /// Configure Dependency injection container
        /// </summary>
        public void ConfigureServices(IServiceCollection services)
        {
        }

        private void CloseAllSessions()
        {
            // Builds its own data context on each call instead of using Container. A database that
            // can't be opened holds no session to close, and start has shown the error window.
            try
            {
                var employeeSessionManager = new EmployeeSessionManager(new EmployeeSessionService(new EmployeeSessionRepository(new DataContext())));
                employeeSessionManager.EndAllSessions();
            }
            catch (Exception)
            {
            }
        }
    }
}
