/*
 * Keeps the administration area's active child view model in CurrentViewModel and switches it
 * through the relay commands or through AdministrationPageChange messages from the Messenger. Some
 * children are injected instances reused on every switch, while the customers, customer edit, edit
 * attendance and daily attendance pages get a fresh instance from a factory each time. It also
 * holds a selected date and a summary start date, broadcasting each change over the Messenger; the
 * daily attendance and reports pages rebroadcast the current date when shown. Message
 * registrations happen in the constructor before the dates are first set, so those first
 * assignments already go through the messaging path.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.App.Factories;
using TimeTrack.App.Models;
using TimeTrack.App.Services;
using TimeTrack.App.Views.Administration.Views.Attendance;
using TimeTrack.App.Views.Administration.Views.Customers;
using TimeTrack.App.Views.Administration.Views.Import;
using TimeTrack.App.Views.Administration.Views.Reports;
using TimeTrack.App.Views.Administration.Views.Reports.Views;

using TimeTrack.App.Views.Login;


namespace TimeTrack.App.Views.Administration
{
    public class AdministrationViewModel : ViewModelBase
    {
        #region Private Variables

        /// <summary>
        /// Backing field for CurrentViewModel; it is set by the constructor's first
        /// ShowDailyAttendanceView call and stays null in design mode, where the daily attendance
        /// factory is null.
        /// </summary>
        private ViewModelBase _currentViewModel;

        /// <summary>
        /// Injected instances are assigned as they are each time their page is shown, so the same
        /// object comes back after switching away and back.
        /// </summary>
        private readonly ImportExportViewModel _importExportViewModel;
        private readonly ReportsViewModel _reportsViewModel;
        private readonly CustomersViewModel _customersViewModel;
        private readonly WeeklyCustomersReportViewModel _weeklyCustomersReportViewModel;
        private readonly DailyAttendanceViewModel _dailyAttendanceViewModel;

        /// <summary>
        /// Factories build a new child view model on every navigation; the two edit factories take
        /// the id carried by the navigation message.
        /// </summary>
        private readonly ICustomerEditViewModelFactory _customerEditViewModelFactory;
        private readonly IEditAttendanceViewModelFactory _editAttendanceViewModelFactory;
        private readonly IDailyAttendanceViewModelFactory _dailyAttendanceViewModelFactory;
        private readonly ICustomersViewModelFactory _customersViewModelFactory;
        #endregion

        #region Properties
        public ViewModelBase CurrentViewModel
        {
            get { return _currentViewModel; }

         
            set
            {
                // Set stores the value and raises PropertyChanged only when it differs; the next
                // call raises it again unconditionally, so reassigning the same instance still
                // notifies bindings.
                Set(ref _currentViewModel, value);
                RaisePropertyChanged("CurrentViewModel");
            }
        }

        /// <summary>
        /// Backing store for SelectedDate; it holds default(DateTime) until the constructor assigns
        /// today.
        /// </summary>
        private DateTime _selectedDate { get; set; }
        /// <summary>
        /// Backing store for SummaryStartDate, initialised by the constructor to the most recent
        /// Sunday and afterwards changed by messages.
        /// </summary>
        private DateTime _summarySelectedDate { get; set; }

        #endregion

        #region  RelayCommand

        public RelayCommand ShowImportExportViewCommand { get; }
        public RelayCommand ShowLoginViewCommand { get; }
        public RelayCommand ShowReportsViewCommand { get; }
        public RelayCommand ShowCustomersViewCommand { get; }
        public RelayCommand ShowPreValidationViewCommand { get; }
        public RelayCommand ShowValidateCustomerViewCommand { get; }
        public RelayCommand ShowDailyAttendanceViewCommand { get; }

        #endregion

        public DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                var model = new UpdateSelectedDateModel
                {
                    OldSelectedDate = DateTime.Today
                };

                // An unchanged value returns before anything is sent, so repeated assignments do
                // not rebroadcast.
                if (_selectedDate == value)
                {
                    return;
                }
                _selectedDate = value;
                model.NewSelectedDate = value;

                // Delivered to recipients registered for UpdateSelectedDateModel; this class
                // listens for SelectedDateChangeModel instead, so the send does not come back
                // here.
                Messenger.Default.Send(model);
            }
        }

        public DateTime SummaryStartDate
        {
            get
            {
                return _summarySelectedDate;
            }
            set
            {
                var model = new UpdateSummaryStartDate
                {
                    OldSelectedDate = DateTime.Today
                };

                // This guard also ends a loop: the class is registered for UpdateSummaryStartDate,
                // so the Send below reaches ChangeSummaryStartDate, which assigns the same value
                // back and returns here without sending again.
                if (_summarySelectedDate == value)
                {
                    return;
                }
                _summarySelectedDate = value;
                model.NewSelectedDate = value;

                Messenger.Default.Send(model);
            }
        }

        #region Constructor

        /// <summary>
        /// Used for design time support
        /// </summary>
        public AdministrationViewModel() : this(null, null, null, null, null, null, null,null,null)
        {
            // The chained constructor has already run with all nulls; outside the designer this
            // throws so the instance is not used at run time.
            if (!IsInDesignMode)
            {
                throw new Exception("Use only for design mode!");
            }
        }

        public AdministrationViewModel(ImportExportViewModel importExportViewModel,
            ReportsViewModel reportsViewModel,
            CustomersViewModel customersViewModel,
            
            WeeklyCustomersReportViewModel weeklyCustomersReportViewModel,
            DailyAttendanceViewModel dailyAttendanceViewModel,

            ICustomerEditViewModelFactory customerEditViewModelFactory,
            IEditAttendanceViewModelFactory editAttendanceViewModelFactory,
            IDailyAttendanceViewModelFactory dailyAttendanceViewModelFactory,
            ICustomersViewModelFactory customersViewModelFactory)
        {
            _importExportViewModel = importExportViewModel;
            _reportsViewModel = reportsViewModel;
            _customersViewModel = customersViewModel;
            _weeklyCustomersReportViewModel = weeklyCustomersReportViewModel;
            _dailyAttendanceViewModel = dailyAttendanceViewModel;

            //FACTORIES...
            _customerEditViewModelFactory = customerEditViewModelFactory;
            _editAttendanceViewModelFactory = editAttendanceViewModelFactory;
            _dailyAttendanceViewModelFactory = dailyAttendanceViewModelFactory;
            _customersViewModelFactory = customersViewModelFactory;

            ShowImportExportViewCommand = new RelayCommand(ShowImportExportView);
            ShowLoginViewCommand = new RelayCommand(ShowLoginView);
            ShowReportsViewCommand = new RelayCommand(ShowReportsView);
            ShowCustomersViewCommand = new RelayCommand(ShowCustomersView);
            ShowDailyAttendanceViewCommand = new RelayCommand(ShowDailyAttendanceView);

            
            Messenger.Default.Register<AdministrationPageChange>(this, ChangeAdministrationPage);
            Messenger.Default.Register<SelectedDateChangeModel>(this, ChangeSelectedDate);
            Messenger.Default.Register<UpdateSummaryStartDate>(this, ChangeSummaryStartDate);

            // Runs before SelectedDate is assigned, so this first broadcast carries
            // default(DateTime); the assignment below then sends a second message with today
            // because the value changed.
            ShowDailyAttendanceView();

            SelectedDate = DateTime.Today;
            DateTime currentDate = DateTime.Now;

            var selectedStartDate = DayOfWeek.Sunday;

            // Days since the most recent Sunday: DayOfWeek numbers Sunday as 0, so on a Wednesday
            // x = (7 + 3) % 7 = 3 and the start is three days back, while on a Sunday x is 0.
            int x = ((7 + (currentDate.DayOfWeek - selectedStartDate)) % 7);
            // Date drops the time of day, so the summary week starts at midnight.
            SummaryStartDate = currentDate.AddDays((-1) * x).Date;
        }
        #endregion

        /// <summary>
        /// Handles UpdateSummaryStartDate messages, including those this class sends itself; the
        /// setter's equality check stops that echo.
        /// </summary>
        private void ChangeSummaryStartDate(UpdateSummaryStartDate startDate)
        {
            SummaryStartDate = startDate.NewSelectedDate;
        }

        private void ShowCustomerEditView(int selectedCustomerId)
        {
            CurrentViewModel = _customerEditViewModelFactory.ConstructViewModel(selectedCustomerId);
        }
        private void ShowEditAttendanceView(int customerAttendanceId)
        {
            CurrentViewModel = _editAttendanceViewModelFactory.ConstructViewModel(customerAttendanceId);
        }
        private void ShowDailyAttendanceView()
        {
            // The null-conditional keeps the design-time constructor, which passes a null factory,
            // from throwing; CurrentViewModel is then null.
            CurrentViewModel = _dailyAttendanceViewModelFactory?.ConstructViewModel();
            
            // Rebroadcasts the current SelectedDate so recipients of UpdateSelectedDateModel
            // receive it even when the date has not changed, a case in which the setter would send
            // nothing.
            var model = new UpdateSelectedDateModel
            {
                OldSelectedDate = DateTime.Today,
                NewSelectedDate = SelectedDate
            };
            Messenger.Default.Send(model);
        }

        private void ShowLoginView()
        {
            // Leaving administration goes through a ChangePage message to whatever handles it;
            // CurrentViewModel is not changed here.
            Messenger.Default.Send(new ChangePage(typeof(LoginViewModel)));
        }

        private void ShowImportExportView()
        {
            CurrentViewModel = _importExportViewModel;
        }

        private void ShowReportsView()
        {
            CurrentViewModel = _reportsViewModel;

            // Resends the current SummaryStartDate when the reused reports page is shown; the echo
            // into ChangeSummaryStartDate assigns an equal value and stops.
            var model = new UpdateSummaryStartDate
            {
                OldSelectedDate = DateTime.Today,
                NewSelectedDate = SummaryStartDate
            };
            Messenger.Default.Send(model);
        }

        private void ShowCustomersView()
        {
            // Unlike the injected customers instance, a new customers view model is built on each
            // visit.
            CurrentViewModel = _customersViewModelFactory.ConstructViewModel();
        }

        private void ShowWeeklyCustomersReportView()
        {
            CurrentViewModel = _weeklyCustomersReportViewModel;
        }
        
        /// <summary>
        /// Assigning through the property broadcasts UpdateSelectedDateModel only if the date
        /// actually changed.
        /// </summary>
        public void ChangeSelectedDate(SelectedDateChangeModel selectedDate)
        {
            SelectedDate = selectedDate.NewSelectedDate;
        }

        private void ChangeAdministrationPage(AdministrationPageChange message)
        {

            // Dispatch compares exact types, so a subclass or any type not listed leaves the
            // current page unchanged; each match returns at once so only one page is shown.
            if (message.ViewModelType == typeof(ImportExportViewModel))
            {
                ShowImportExportView();
                return;
            }
            if (message.ViewModelType == typeof(ReportsViewModel))
            {
                ShowReportsView();
                return;
            }
            if (message.ViewModelType == typeof(CustomersViewModel))
            {
                ShowCustomersView();
                return;
            }

            if (message.ViewModelType == typeof(WeeklyCustomersReportViewModel))
            {
                ShowWeeklyCustomersReportView();
                return;
            }

            if (message.ViewModelType == typeof(DailyAttendanceViewModel))
            {
                ShowDailyAttendanceView();
                return;
            }
            //CUSTOMER EDIT
            if (message.ViewModelType == typeof(CustomerEditViewModel))
            {
                ShowCustomerEditView(message.SelectedCustomerId);
                return;
            }

            //EDIT ATTENDANCE
            if (message.ViewModelType == typeof(EditAttendanceViewModel))
            {
                ShowEditAttendanceView(message.CustomerAttendanceId);
                return;
            }

        }
    }
}
