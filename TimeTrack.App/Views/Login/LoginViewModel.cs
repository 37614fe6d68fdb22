/*
 * Backs the login page: holds the entered email address and password, and exposes two commands
 * that switch pages by sending a ChangePage message over the default Messenger, which
 * MainWindowViewModel handles.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.App.Services;
using TimeTrack.App.Views.Administration;
using TimeTrack.App.Views.CheckIn;
using TimeTrack.Business.Managers;

namespace TimeTrack.App.Views.Login
{
    public class LoginViewModel : ViewModelBase
    {
        private readonly IPasswordManager _passwordManager;

        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public RelayCommand ShowAdministrationViewCommand { get; private set; }
        public RelayCommand ShowPunchViewCommand { get; private set; }

        /// <summary>
        /// The error flag makes any compiled call to this constructor a build error, leaving it to
        /// design-time tools; outside design mode it also throws at run time.
        /// </summary>
        [Obsolete("Only for design data", true)]
        public LoginViewModel() : this(null)
        {
            if (!IsInDesignMode)
            {
                throw new Exception("Use only for design mode!");
            }
        }

        public LoginViewModel(IPasswordManager passwordManager)
        {
            _passwordManager = passwordManager;
            ShowAdministrationViewCommand = new RelayCommand(ShowAdministrationView);
            ShowPunchViewCommand = new RelayCommand(ShowPunchView);
        }

        private void ShowAdministrationView()
        {
            Messenger.Default.Send(new ChangePage(typeof(AdministrationViewModel)));
        }

        private void ShowPunchView()
        {
            // Going to check-in this way does not end sessions; MainWindowViewModel does that only
            // on a switch to the login page.
            Messenger.Default.Send(new ChangePage(typeof(CheckInViewModel)));
        }
    }
}
