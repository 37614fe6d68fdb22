/*
 * Drives the main window's content: CurrentViewModel holds the page being shown. It is replaced
 * either by the two commands or by ChangePage messages that other view models send through the
 * default Messenger. Each switch resolves the target view model from the service provider, so with
 * transient registrations a page starts fresh every time it is shown. Returning to the login page
 * also ends all employee sessions first.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Extensions.DependencyInjection;
using TimeTrack.App.Services;
using TimeTrack.App.Views.Administration;
using TimeTrack.App.Views.CheckIn;
using TimeTrack.App.Views.Login;
using TimeTrack.Business.Managers;

namespace TimeTrack.App
{
    public class MainWindowViewModel : ViewModelBase
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly IEmployeeSessionManager _sessionManager;
        private ViewModelBase _currentViewModel;
        public ViewModelBase CurrentViewModel
        {
            get => _currentViewModel;
            set => Set(ref _currentViewModel, value);
        }
        public RelayCommand ShowLoginViewCommand { get; private set; }
        public RelayCommand ShowPunchViewCommand { get; private set; }
        
        /// <summary>
        /// The full constructor runs with nulls first, so in design mode the null-conditional in
        /// ShowPunchView leaves CurrentViewModel null. Outside design mode the exception comes only
        /// after that constructor, including the Messenger registration, has run.
        /// </summary>
        public MainWindowViewModel() : this(null, null)
        {
            if (!IsInDesignMode)
            {
                throw new Exception("Use only for design mode!");
            }
        }

        public MainWindowViewModel(IServiceProvider serviceProvider, IEmployeeSessionManager sessionManager)
        {
            _serviceProvider = serviceProvider;
            _sessionManager = sessionManager;
            ShowLoginViewCommand = new RelayCommand(ShowLoginView);
            ShowPunchViewCommand = new RelayCommand(ShowPunchView);
            // Listens for ChangePage messages from any sender, and the window starts on the
            // check-in page.
            Messenger.Default.Register<ChangePage>(this, ChangePage);
            ShowPunchView();
        }

        private void ShowPunchView()
        {
            CurrentViewModel = (ViewModelBase) _serviceProvider?.GetService(typeof(CheckInViewModel));
        }

        private void ShowLoginView()
        {
            // Sessions end before the login page appears, whether the switch was triggered by the
            // command or by a ChangePage message for LoginViewModel.
            _sessionManager.EndAllSessions();
            CurrentViewModel = (ViewModelBase) _serviceProvider.GetService(typeof(LoginViewModel));
        }

        private void ShowAdministrationView()
        {
            CurrentViewModel = (ViewModelBase) _serviceProvider.GetService(typeof(AdministrationViewModel));
        }

        private void ChangePage(ChangePage message)
        {
            // Matches the exact requested type. A ChangePage for any other view model type, such
            // as ReportsViewModel, falls through all three checks and leaves the current page
            // unchanged.
            if (message.ViewModelType == typeof(LoginViewModel))
            {
                ShowLoginView();
                return;
            }

            if (message.ViewModelType == typeof(CheckInViewModel))
            {
                ShowPunchView();
                return;
            }

            if (message.ViewModelType == typeof(AdministrationViewModel))
            {
                ShowAdministrationView();
            }
        }
    }
}
