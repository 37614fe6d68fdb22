/*
 * Shows a seven-day attendance report starting on a selected day. The constructor moves
 * SelectedStartDate to the most recent Sunday. Each change of that date broadcasts an
 * UpdateSummaryStartDate, refreshes the Day2 to Day7 headers, sets the end date six days later,
 * and reloads rows from GetWeeklyReport sorted by customer name. The instance also listens for
 * UpdateSummaryStartDate, so other views can move its week. Three commands navigate by sending
 * AdministrationPageChange messages, with a date message sent first for the daily view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using TimeTrack.App.Models;
using TimeTrack.App.Services;
using TimeTrack.App.Views.Administration.Views.Attendance;
using TimeTrack.App.Views.Administration.Views.Customers;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Views.Administration.Views.Reports
{
    public class ReportsViewModel:ViewModelBase
    {
        /// <summary>
        /// Rows from GetWeeklyReport for the selected range, ordered by CustomerName.
        /// </summary>
        private ObservableCollection<WeeklyReportModel> _customerAssignments;


        private ICustomerAttendanceService _customerAttendanceService { get; set; }

        private DateTime _selectedStartDate { get; set; }
        private DateTime _selectedEndDate { get; set; }
        
        // Commands

        public RelayCommand<int> ShowCustomerEditViewCommand { get; set; }
        public RelayCommand<int> ShowEditCustomerAttendanceCommand { get; set; }

        public RelayCommand<DateTime> ShowDailyAttendanceViewCommand { get; set; }

        /// <summary>
        /// Column dates for the week: Day2 to Day7 are SelectedStartDate plus 1 to 6 days, e.g. a
        /// Sunday start gives Monday to Saturday. They are computed on read, so the
        /// SelectedStartDate setter must raise their names.
        /// </summary>
        public DateTime Day2
        {
            get { return SelectedStartDate.AddDays(1); }
        }
        public DateTime Day3
        {
            get { return SelectedStartDate.AddDays(2); }
        }
        public DateTime Day4
        {
            get { return SelectedStartDate.AddDays(3); }
        }
        public DateTime Day5
        {
            get { return SelectedStartDate.AddDays(4); }
        }
        public DateTime Day6
        {
            get { return SelectedStartDate.AddDays(5); }
        }
        public DateTime Day7
        {
            get { return SelectedStartDate.AddDays(6); }
        }

        #region  // ========== Properties ==========

        public ObservableCollection<WeeklyReportModel> CustomerAssignments
        {
            get => _customerAssignments;
            set
            {
                if (_customerAssignments == value)
                    return;

                _customerAssignments = value;
                RaisePropertyChanged();
            }
        }

        public DateTime SelectedStartDate
        {
            get => _selectedStartDate;
            set
            {
                var dateChange = new UpdateSummaryStartDate();
                // Read before the field changes, so the message carries the previous start date.
                dateChange.OldSelectedDate = SelectedStartDate;

                // A repeated date reloads the rows but neither broadcasts nor raises changes, so a
                // date echoed back through the messenger stops here.
                if (_selectedStartDate == value)
                {
                    LoadData();
                    return;
                }
                
                _selectedStartDate = value;
                dateChange.NewSelectedDate = value;
                Messenger.Default.Send(dateChange);

                RaisePropertyChanged();
                RaisePropertyChanged("Day2");
                RaisePropertyChanged("Day3");
                RaisePropertyChanged("Day4");
                RaisePropertyChanged("Day5");
                RaisePropertyChanged("Day6");
                RaisePropertyChanged("Day7");
                // The end date is moved before LoadData so the query uses the new range.
                SetEndDate();

                LoadData();
            }
        }

        public DateTime SelectedEndDate
        {
            get => _selectedEndDate;
            set
            {
                if (_selectedEndDate == value)
                    return;

                _selectedEndDate = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        //------------------------------------------------------------------------------

        // One parameterized constructor defined to be used for regular use and for DI
        public ReportsViewModel(ICustomerAttendanceService customerAttendanceService)
        {
            _customerAttendanceService = customerAttendanceService;

            var currentDate = DateTime.Now;

            var dayStart = DayOfWeek.Sunday;

            // DayOfWeek counts Sunday as 0, so diff is the number of days since the last Sunday:
            // Wednesday (3) gives (7 + 3) % 7 = 3, and Sunday gives 0, keeping today.
            int diff = (7 + (currentDate.DayOfWeek - dayStart)) % 7;

            // This first assignment happens before the registration below, so its broadcast does
            // not come back to this instance.
            SelectedStartDate = currentDate.AddDays(-1 * diff).Date;

            ShowCustomerEditViewCommand = new RelayCommand<int>((id) =>
            {
                ShowCustomerEditView(id);
            });

            ShowEditCustomerAttendanceCommand = new RelayCommand<int>((customerAttendanceId) =>
            {
                ShowEditCustomerAttendance(customerAttendanceId);
            });

            ShowDailyAttendanceViewCommand = new RelayCommand<DateTime>((date) =>
            {
                ShowDailyAttendanceView(date);
            });

            Messenger.Default.Register<UpdateSummaryStartDate>(this, (selectedDate) => ChangeSelectedDate(selectedDate));
            LoadData();
        }

        private void ChangeSelectedDate(UpdateSummaryStartDate selectedDate)
        {
            SelectedStartDate = selectedDate.NewSelectedDate;
        }

        private void ShowDailyAttendanceView(DateTime date)
        {
            var changeDate = new UpdateSelectedDateModel();
            changeDate.NewSelectedDate = date;

            // The chosen date goes out as an UpdateSelectedDateModel before the switch to
            // DailyAttendanceViewModel is requested.
            Messenger.Default.Send(changeDate);
            Messenger.Default.Send(new AdministrationPageChange(typeof(DailyAttendanceViewModel), 0, 0));
        }

        private void ShowEditCustomerAttendance(int customerAttendanceId)
        {
            Messenger.Default.Send(new AdministrationPageChange(typeof(EditAttendanceViewModel), 0,
                customerAttendanceId));
        }

        private void ShowCustomerEditView(int id)
        {
            // Passes the customer id as the second argument and 0 as the third, the mirror of
            // ShowEditCustomerAttendance.
            Messenger.Default.Send(new AdministrationPageChange(typeof(CustomerEditViewModel), id, 0));
        }

        private void SetEndDate()
        {
            // Six days after the start gives a seven-day range counting both ends, matching Day2
            // to Day7.
            SelectedEndDate = SelectedStartDate.AddDays(6);
        }

        private void LoadData()
        {
            var weeklyReport = _customerAttendanceService.GetWeeklyReport(SelectedStartDate, SelectedEndDate)
                .OrderBy(x => x.CustomerName);
            CustomerAssignments = new ObservableCollection<WeeklyReportModel>(weeklyReport);
        }
    }
}
