/*
 * Handles a login click: it looks up the employee named in the email box, checks the typed
 * password against the stored one and moves pages through the MvvmLight messenger. Success starts
 * a session and sends the administration view model; any failure shows one error text and sends
 * the login view model again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TimeTrack.Data.Repositories;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;
using TimeTrack.Business.Managers;
using TimeTrack.App.Views.Login;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.App.Services;

namespace TimeTrack.App.Views.Login
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : UserControl
    {
        public LoginView()
        {
            InitializeComponent();
        }
        public void LoginCheck(object sender, RoutedEventArgs eventArgs)
        {
            // Read before the lookups, so the session starts at click time rather than after the
            // checks.
            DateTimeOffset loginTime = DateTimeOffset.Now;
            // Each service builds its own DataContext, so the two share no context.
            EmployeeService employeeService = new EmployeeService(new EmployeeRepository(new DataContext()));
            EmployeeSessionManager employeeSessionManager =
                new EmployeeSessionManager(
                    new EmployeeSessionService(new EmployeeSessionRepository(new DataContext())));
            PasswordManager passwordManager = new PasswordManager();
            string username = EmailAddress.Text;
            Employee currentEmployee = employeeService.GetByStringId(username);
            // An unknown username shows the same message as a wrong password, so the two cases look
            // alike.
            if (currentEmployee == null)
            {
                errormessage.Text = "Username or password does not match.";
                EmailAddress.Text = username;
                // Only the password is cleared; the username stays for another try.
                Password.Password = "";
                Messenger.Default.Send(new ChangePage(typeof(LoginViewModel)));
                return;
            }
            // PasswordManager compares the typed text with the stored Password value; only a true
            // result starts a session.
            if (passwordManager.CheckPassword(Password.Password, currentEmployee.Password))
            {
                employeeSessionManager.StartSession(currentEmployee.Id, loginTime);
                Messenger.Default.Send(new ChangePage(typeof(TimeTrack.App.Views.Administration.AdministrationViewModel)));
            }
            else
            {
                errormessage.Text = "Username or password does not match.";
                EmailAddress.Text = username;
                // Same failure handling as the unknown-user branch.
                Password.Password = "";
                Messenger.Default.Send(new ChangePage(typeof(LoginViewModel)));
            }
        }
    }
}
