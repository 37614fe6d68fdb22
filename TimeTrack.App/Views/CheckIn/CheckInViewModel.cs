/*
 * Drives a check-in screen: the user picks a current customer assignment, and the punch-in and
 * punch-out commands record today's attendance for that customer through the attendance service,
 * with the clock time rounded to a quarter hour. Choosing a customer recomputes the
 * Sunday-to-Saturday week, clears the status message, and loads today's attendance record and a
 * weekly report for that customer. Each command looks up today's record first and then creates
 * one, fills in the missing time, or refuses if that time is already set. It then reloads the
 * record so the displayed check-in and check-out strings follow. Results and refusals are reported
 * through CheckinMessage.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.App.Models;
using TimeTrack.App.Services;
using TimeTrack.App.Views.Login;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Views.CheckIn
{
    public class CheckInViewModel : ViewModelBase
    {
        #region Private Variables
        private readonly ICustomerAttendanceService _customerAttendanceService;
        private readonly ICustomerAssignmentService _customerAssignmentService;
        private readonly ICustomerService _customerService;

        /// <summary>
        /// Week bounds for the weekly report: the start is the most recent Sunday at midnight and
        /// the end six days later; SetStartEndDate recomputes them on each customer change and each
        /// Customers read.
        /// </summary>
        private DateTime _selectedStartDate;
        private DateTime _selectedEndDate;

        private CustomerAssignment _selectedCustomer;
        private CustomerAttendance _selectedCustomerAttendance;
        /// <summary>
        /// Display strings derived in the SelectedCustomerAttendance setter rather than set on
        /// their own.
        /// </summary>
        private string _selectedCustomerAttendanceCheckIn;
        private string _selectedCustomerAttendanceCheckOut;

        private WeeklyReportModel _selectedCustomerReport;
        private string _checkinMessage;
        #endregion

        #region Properties

        public WeeklyReportModel SelectedCustomerReport
        {
            get
            {
                return _selectedCustomerReport;
            }
            set
            {
                _selectedCustomerReport = value;
                RaisePropertyChanged("SelectedCustomerReport");
            }
        }
        public CustomerAttendance SelectedCustomerAttendance
        {
            get
            {
                return _selectedCustomerAttendance;
            }
            set
            {
                // There is no equality check, so reloading the same record still notifies and
                // refreshes both strings.
                _selectedCustomerAttendance = value;

                RaisePropertyChanged("SelectedCustomerAttendance");

                // A null record, meaning no attendance today, shows both placeholders; otherwise
                // each time is formatted as 12-hour hh:mm with the culture's AM/PM designator, so
                // 13:15 shows as 01:15 PM, and a missing time falls back to its placeholder.
                if (SelectedCustomerAttendance == null)
                {
                    SelectedCustomerAttendanceCheckOut = "No Check Out";
                    SelectedCustomerAttendanceCheckIn = "No Check In";
                }
                else
                {
                    SelectedCustomerAttendanceCheckOut = (SelectedCustomerAttendance.CheckOut?.ToString("hh:mm tt") ?? "No Check Out");
                    SelectedCustomerAttendanceCheckIn = SelectedCustomerAttendance.CheckIn?.ToString("hh:mm tt") ?? "No Check In";
                }
            }
        }  
        public string SelectedCustomerAttendanceCheckOut
        {
            get
            {
                return _selectedCustomerAttendanceCheckOut;
            }
            set
            {
                // Equal strings return without raising PropertyChanged.
                if (_selectedCustomerAttendanceCheckOut == value)
                {
                    return;
                }

                _selectedCustomerAttendanceCheckOut = value;

                RaisePropertyChanged("SelectedCustomerAttendanceCheckOut");
            }
        }
        public string SelectedCustomerAttendanceCheckIn
        {
            get
            {
                return _selectedCustomerAttendanceCheckIn;
            }
            set
            {
                if (_selectedCustomerAttendanceCheckIn == value)
                {
                    return;
                }

                _selectedCustomerAttendanceCheckIn = value;

                RaisePropertyChanged("SelectedCustomerAttendanceCheckIn");
            }
        }

        public string CustomerId { get; set; }
        /// <summary>
        /// Each read calls LoadData, which queries the assignment service, returns a new collection
        /// and recomputes the week bounds, so every binding read repeats the query.
        /// </summary>
        public ObservableCollection<CustomerAssignment> Customers
        {
            get { return LoadData(); }
        }

        public string CheckinMessage
        {
            get { return _checkinMessage;  }
            set
            {
                if (_checkinMessage == value)
                {
                    return;
                }

                _checkinMessage = value;
                RaisePropertyChanged("CheckinMessage");

            }   
        }
        public CustomerAssignment SelectedCustomer
        {
            get { return _selectedCustomer; }
            set
            {
                // Assigning the same value does nothing, so the message and loaded data stay as
                // they are.
                if (_selectedCustomer == value) return;

                // Week bounds are refreshed before the report lookup below uses them, so a
                // selection made after the week rolls over queries the new week.
                SetStartEndDate();
                ClearCheckinMessage();
                // Stored before the lookups because both read SelectedCustomer.
                _selectedCustomer = value;
                // These lookups dereference SelectedCustomer, so a cleared selection skips them.
                if (value != null)
                {
                    GetAttendanceRecordForSelectedCustomer();
                    GetWeeklyReportForCustomer();
                }

                RaisePropertyChanged("SelectedCustomer");

            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Used for design mode.
        /// </summary>
        public CheckInViewModel() : this(null, null, null)
        {
            if (!IsInDesignMode)
            {
                throw new Exception("Use only for design mode!");
            }
        }

        public CheckInViewModel(ICustomerAttendanceService customerAttendanceService, ICustomerService customerService, ICustomerAssignmentService customerAssignmentService)
        {
            _customerAttendanceService = customerAttendanceService;
            _customerService = customerService;
            _customerAssignmentService = customerAssignmentService;

            ShowLoginViewCommand = new RelayCommand(ShowLoginView);
            PunchInCommand = new RelayCommand(CheckIn);
            PunchOutCommand = new RelayCommand(CheckOut);
        }
        #endregion

        #region  RelayCommand

        public RelayCommand ShowLoginViewCommand { get; private set; }
        public RelayCommand PunchInCommand { get; private set; }
        public RelayCommand PunchOutCommand { get; private set; }
        #endregion

        private ObservableCollection<CustomerAssignment> LoadData()
        {
            SetStartEndDate();
            
            return new ObservableCollection<CustomerAssignment>(_customerAssignmentService.GetAllCurrent());
        }

        /// <summary>
        /// Three outcomes: with no record for today, one is created that holds only the check-in; a
        /// record whose CheckIn is set is left unchanged and the earlier time is reported; a record
        /// without CheckIn, such as one made by an earlier check-out, gets the time and its status
        /// set to Scheduled.
        /// </summary>
        private void CheckIn()
        {
            if (SelectedCustomer == null)
            {
                CheckinMessage = "Please select a customer.";
                return;
            }

            // Now is read once, so the rounded time and the lookup date come from the same
            // instant.
            var now = DateTime.Now;
            
            var actualCheckIn = RoundMinutes(now);
            var today = now.Date;
            var customerId = _selectedCustomer.CustomerId;
            var assignmentId = _selectedCustomer.Id;
            var previousAttendance = _customerAttendanceService.GetForCustomerByDate(customerId, today);

            if (previousAttendance == null)
            {
                // New record: zero additional and lunch time, Scheduled status and not validated;
                // CheckOut stays unset.
                var checkin = new CustomerAttendance
                {
                    CustomerId = customerId,
                    AttendanceDate = today,
                    CheckIn = actualCheckIn,
                    AdditionalTime =new TimeSpan(),
                    LunchTime = new TimeSpan(),
                    CustomerAssignmentId = assignmentId,
                    AttendanceStatusCodeId = (int)AttendanceStatus.Scheduled,
                    Validated = false
                };
                _customerAttendanceService.Add(checkin);
                CheckinMessage = SelectedCustomer.Customer.FullName + " was sucessfully checked in at " + actualCheckIn.ToString("hh:mm tt") +"!";
                // Reloads today's record so the displayed check-in and check-out strings show what
                // was stored.
                GetAttendanceRecordForSelectedCustomer();
            }
            else
            {
                if (previousAttendance.CheckIn != null)
                {
                    CheckinMessage = SelectedCustomer.Customer.FullName + " has already checked in today at " + previousAttendance.CheckIn.Value .ToString("hh:mm tt") + "!";
                    return;
                }

                previousAttendance.CheckIn = actualCheckIn;
                previousAttendance.AttendanceStatusCodeId = (int)AttendanceStatus.Scheduled;
               _customerAttendanceService.Update(previousAttendance);

                CheckinMessage = SelectedCustomer.Customer.FullName + " was sucessfully checked in at " + actualCheckIn.ToString("hh:mm tt") + "!";

                GetAttendanceRecordForSelectedCustomer();
            }
            
        }

       

        /// <summary>
        /// Mirrors CheckIn for the check-out time: with no record for today it still creates one
        /// holding only CheckOut, which a later check-in fills, and an existing CheckOut blocks a
        /// second one. Unlike CheckIn, updating an existing record leaves its status code as it
        /// was.
        /// </summary>
        private void CheckOut()
        {
            if (SelectedCustomer == null)
            {
                CheckinMessage = "Please select a customer.";
                return;
            }

            var now = DateTime.Now;
            var today = now.Date;
            var actualCheckOut = RoundMinutes(now);
            var customerId = _selectedCustomer.CustomerId;
            var assignmentId = _selectedCustomer.Id;
            var previousAttendance = _customerAttendanceService.GetForCustomerByDate(customerId, today);

            if (previousAttendance == null)
            {
                var checkout = new CustomerAttendance
                {
                    CustomerId = customerId,
                    AttendanceDate = today,
                    CheckOut = actualCheckOut,
                    AdditionalTime = new TimeSpan(),
                    LunchTime = new TimeSpan(),
                    CustomerAssignmentId = assignmentId,
                    AttendanceStatusCodeId = (int)AttendanceStatus.Scheduled,
                    Validated = false
                };
                CheckinMessage = SelectedCustomer.Customer.FullName + " was checked out for the day!";
                _customerAttendanceService.Add(checkout);

                GetAttendanceRecordForSelectedCustomer();

            }
            else
            {

                // A set CheckOut stops here without writing, so the first recorded check-out time
                // is kept.
                if (previousAttendance.CheckOut != null)
                {
                    CheckinMessage = "Error: " + SelectedCustomer.Customer.FullName + " was already checked out for the day!";
                    return;

                }
                previousAttendance.CheckOut = actualCheckOut;
                _customerAttendanceService.Update(previousAttendance);
                CheckinMessage = SelectedCustomer.Customer.FullName + " was checked out at " + actualCheckOut.ToString("hh:mm tt") + "!" ;

                GetAttendanceRecordForSelectedCustomer();
            }
             
        }

        private void ShowLoginView()
        {
            Messenger.Default.Send(new ChangePage(typeof(LoginViewModel)));
        }

        /// <summary>
        /// Runs on each change of selected customer, so a result for one customer is not shown
        /// against another.
        /// </summary>
        private void ClearCheckinMessage()
        {
            CheckinMessage = "";
            RaisePropertyChanged("CheckInMessage");
        }      
        private void GetAttendanceRecordForSelectedCustomer()
        {
            // Uses the local calendar date from DateTimeOffset.Now, the same day the commands look
            // up; a null result is shown as placeholders by the setter.
            SelectedCustomerAttendance = _customerAttendanceService.GetForCustomerByDate(SelectedCustomer.CustomerId,
                DateTimeOffset.Now.Date);
        }
        private void SetStartEndDate()
        {
            var currentDate = DateTime.Now;
           
            var selectedStartDate = DayOfWeek.Sunday;

            // DayOfWeek numbers Sunday as 0, so on a Thursday x = 4 and the start moves back four
            // days to Sunday; on a Sunday x is 0 and the start is today.
            int x = ((7 + (currentDate.DayOfWeek - selectedStartDate)) % 7);
            _selectedStartDate = currentDate.AddDays((-1) * x).Date;
            // The end is the following Saturday at midnight, six days after the start.
            _selectedEndDate = _selectedStartDate.AddDays(6);
        }

        private void GetWeeklyReportForCustomer()
        {
            // Reads the week bounds last set by SetStartEndDate, which the SelectedCustomer setter
            // runs first.
            var customerReport = _customerAttendanceService.GetWeeklyReportByCustomerId(SelectedCustomer.CustomerId,
                _selectedStartDate, _selectedEndDate);
            SelectedCustomerReport = customerReport;

        }
        /// <summary>
        /// Rounds to the nearest quarter hour with cut points at 8, 23, 38 and 53 minutes: 0 to 7
        /// give :00, 8 to 22 give :15, 23 to 37 give :30, 38 to 52 give :45, and 53 to 59 move to
        /// the next hour, with seconds dropped. For example 10:37 becomes 10:30 and 10:53 becomes
        /// 11:00, and 23:55 becomes midnight of the next day.
        /// </summary>
        private DateTime RoundMinutes(DateTime time)
        {
            var minutes = time.Minute;
            if (minutes < 8)
            {
                return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0);
            }

            switch (minutes)
            {
                case int n when (n >= 8 && n < 16):
                {
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, 15, 0);
                }
                case int n when (n >= 16 && n < 23):
                {
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, 15, 0);
                }
                case int n when (n >= 23 && n < 31):
                {
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, 30, 0);
                }
                case int n when (n >= 31 && n < 38):
                {
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, 30, 0);
                }
                case int n when (n >= 38 && n < 46):
                {
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, 45, 0);
                }
                case int n when (n >= 46 && n < 53):
                {
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, 45, 0);
                }
                case int n when (n >= 53 && n <= 59):
                {
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0).AddHours(1);
                }
            }

            return time;
        }
    }
}
