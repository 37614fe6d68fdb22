/*
 * Backs the page that edits one stored attendance record. The constructor stores the services,
 * then loads the record for CustomerAttendanceId into SelectedCustomer, which every other member
 * reads and changes in place. Check-in and check-out text edits are rounded to a quarter hour and
 * set the status to Scheduled. Those edits stay in memory until the save command writes them
 * through the attendance service, whereas the clear commands null one time and save at once.
 * Opening the customer editor is done by sending an AdministrationPageChange through the MVVM
 * Light messenger.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.App.Models;
using TimeTrack.App.Services;
using TimeTrack.App.Views.Administration.Views.Customers;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Views.Administration.Views.Attendance
{
    public class EditAttendanceViewModel : ViewModelBase
    {
        private readonly ICustomerAttendanceService _customerAttendanceService;
        private readonly ICustomerAssignmentService _customerAssignmentService;
        private readonly ICustomerService _customerService;
        private readonly IValidationService _validationService;
        /// <summary>
        /// Id of the record to load; it is set in the constructor before loading.
        /// </summary>
        private int _customerAttendanceId;
        /// <summary>
        /// Backing member for SelectedCustomer. The time properties read this object and change it
        /// in place.
        /// </summary>
        private CustomerAttendance _selectedCustomer { get; set; }
        private string _checkInTimeForSelectedCustomer { get; set; }
        private string _checkOutTimeForSelectedCustomer { get; set; }
        private string _savingSelectedCustomerMessage { get; set; }
        private string _validationMessage { get; set; }

        public RelayCommand<CustomerAttendance> SelectCustomerToEditCommand { get; private set; }
        public RelayCommand ClearChangesCommand { get; private set; }
        public RelayCommand SaveChangesToCustomerCommand { get; private set; }
        public RelayCommand<int> ShowCustomerEditViewCommand { get; set; }
        public RelayCommand ClearCheckInTimeCommand { get; set; }
        public RelayCommand ClearCheckOutTimeCommand { get; set; }
        
        public int CustomerAttendanceId
        {
            get { return _customerAttendanceId; }
            set
            {
                if (_customerAttendanceId == value) return;
                _customerAttendanceId = value;
                RaisePropertyChanged("CustomerAttendanceId");
            }
        }
  
        /// <summary>
        /// Shows the check-in time as short time text in the current culture, or an empty string
        /// when none is set. SelectedCustomer must already be loaded when the view reads this.
        /// </summary>
        public string CheckInTimeForSelectedCustomer
        {
            get
            {
                if (SelectedCustomer.CheckIn == null)
                {
                    return string.Empty;
                }
                return SelectedCustomer.CheckIn.Value.ToShortTimeString();
            }
            set
            {
                // Text equal to the time already shown is ignored, so rebinding the same value
                // does not reset the status.
                if (SelectedCustomer.CheckIn != null && SelectedCustomer.CheckIn.Value.ToShortTimeString() == value)
                {
                    return;
                }
                // Joins the attendance date with the typed time and parses the result in the
                // current culture. Text that is not a time makes Convert.ToDateTime throw
                // FormatException. Example: "9:10 AM" gives 9:10 on the attendance date.
                var datevalue = Convert.ToDateTime(string.Format("{0:d} {1}", SelectedCustomer.AttendanceDate.Date, value));
                var minutevalue = datevalue.Minute;
                var timevalue = new DateTime();
                
                // Rounds the minutes to a quarter hour: 0 to 7 become :00, 8 to 22 become :15, 23
                // to 37 become :30, 38 to 52 become :45, and 53 to 59 move to the next hour.
                // Example: 9:10 becomes 9:15 and 9:53 becomes 10:00, while 23:55 becomes 0:00 of
                // the next day through AddHours. Seconds are dropped.
                switch (minutevalue)
                {
                    // 00 minutes
                    case var n when (n >= 0 && n <= 7):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 0, 0);
                        break;
                    case var n when (n > 7 && n < 16):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 15, 0);
                        break;
                    case var n when (n > 15 && n < 23):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 15, 0);
                        break;
                    case var n when (n > 22 && n < 31):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 30, 0);
                        break;
                    case var n when (n > 30 && n < 38):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 30, 0);
                        break;
                    case var n when (n > 37 && n < 46):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 45, 0);
                        break;
                    case var n when (n > 45 && n < 53):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 45, 0);
                        break;
                    case var n when (n > 52 && n <= 59):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 0, 0).AddHours(1);
                        break;
                    default:
                        timevalue = datevalue;
                        break;
                }

                // Any time edit also sets the status code to Scheduled.
                SelectedCustomer.CheckIn = timevalue;
                SelectedCustomer.AttendanceStatusCodeId = (int)AttendanceStatus.Scheduled;
                // Raising SelectedCustomer refreshes bindings on the record's own fields. The
                // change is not saved until SaveChangesToCustomerCommand runs.
                RaisePropertyChanged("SelectedCustomer");
            }
        }
        
        /// <summary>
        /// Mirrors CheckInTimeForSelectedCustomer for CheckOut, with the same quarter-hour rounding
        /// and the same change to the Scheduled status.
        /// </summary>
        public string CheckOutTimeForSelectedCustomer
        {
            get
            {
                if (SelectedCustomer.CheckOut == null)
                {
                    return string.Empty;
                }
                return SelectedCustomer.CheckOut.Value.ToShortTimeString();
            }
            set
            {
                if (SelectedCustomer.CheckOut != null && SelectedCustomer.CheckOut.Value.ToShortTimeString() == value)
                {
                    return;
                }
                var datevalue = Convert.ToDateTime(string.Format("{0:d} {1}", SelectedCustomer.AttendanceDate.Date, value));
                var minutevalue = datevalue.Minute;
                var timevalue = new DateTime();
                
                switch (minutevalue)
                {
                    // 00 minutes
                    case var n when (n >= 0 && n <= 7):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 0, 0);
                        break;
                    case var n when (n > 7 && n < 16):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 15, 0);
                        break;
                    case var n when (n > 15 && n < 23):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 15, 0);
                        break;
                    case var n when (n > 22 && n < 31):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 30, 0);
                        break;
                    case var n when (n > 30 && n < 38):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 30, 0);
                        break;
                    case var n when (n > 37 && n < 46):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 45, 0);
                        break;
                    case var n when (n > 45 && n < 53):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 45, 0);
                        break;
                    case var n when (n > 52 && n <= 59):
                        timevalue = new DateTime(datevalue.Year, datevalue.Month, datevalue.Day, datevalue.Hour, 0, 0).AddHours(1);
                        break;
                    default:
                        timevalue = datevalue;
                        break;
                }

                SelectedCustomer.CheckOut = timevalue;
                SelectedCustomer.AttendanceStatusCodeId = (int)AttendanceStatus.Scheduled;
                RaisePropertyChanged("SelectedCustomer");
            }
        }

        public CustomerAttendance SelectedCustomer
        {
            get
            {
                return _selectedCustomer;
            }
            set
            {
                // Compares by reference, so assigning the same object raises nothing. A different
                // object clears the saving message so an earlier "Saved!" is not shown for it.
                if (_selectedCustomer == value) return;
                _selectedCustomer = value;
                SavingSelectedCustomerMessage = "";
                RaisePropertyChanged("SelectedCustomerCheckInMinute");
                RaisePropertyChanged("SelectedCustomerCheckInHour");
                RaisePropertyChanged(() => SelectedCustomer);
            }
        }

        public string SavingSelectedCustomerMessage
        {
            get => _savingSelectedCustomerMessage;
            set
            {
                if (_savingSelectedCustomerMessage == value) return;
                _savingSelectedCustomerMessage = value;
                RaisePropertyChanged(() => SavingSelectedCustomerMessage);
            }
        }

        public string ValidationMessage
        {
            get => _validationMessage;
            set
            {
                if (_validationMessage == value) return;
                _validationMessage = value;
                RaisePropertyChanged(() => ValidationMessage);
            }
        }
        
        /// <summary>
        /// Exists for the designer. Outside design mode it throws, so runtime code must use the
        /// constructor that takes services.
        /// </summary>
        public EditAttendanceViewModel()
        {
            if (!IsInDesignMode)
            {
                throw new Exception("Use only for design mode!");
            }
        }

        /// <summary>
        /// CustomerAttendanceId is set before LoadAttendanceData, which reads it; loading first
        /// would fetch with id 0.
        /// </summary>
        public EditAttendanceViewModel(int customerAttendanceId, ICustomerAssignmentService customerAssignmentService, ICustomerAttendanceService customerAttendanceService, ICustomerService customerService, IValidationService validationService)
        {
            CustomerAttendanceId = customerAttendanceId;
            _customerAssignmentService = customerAssignmentService;
            _customerAttendanceService = customerAttendanceService;
            _customerService = customerService;
            _validationService = validationService;
            
            SaveChangesToCustomerCommand = new RelayCommand(SaveChangesToSelectedCustomer);
            // Lets the view pass the customer id as the command parameter.
            ShowCustomerEditViewCommand = new RelayCommand<int>(id => { ShowCustomerEditView(id); });
            ClearCheckInTimeCommand = new RelayCommand(ClearCheckInTime);
            ClearCheckOutTimeCommand = new RelayCommand(ClearCheckOutTime);
            
            LoadAttendanceData();
        }
        
        // COMMANDS        
        private void SaveChangesToSelectedCustomer()
        {
            // Both messages are cleared first so that only this save's outcome shows.
            SavingSelectedCustomerMessage = "";
            ValidationMessage = "";
            
            if (SelectedCustomer == null)
            {
                SavingSelectedCustomerMessage = "No customer selected!";
                return;
            }

            // Validation reruns only for a record already marked as validated. It may clear the
            // flag, and ValidationMessage carries the reason. The record is saved whatever the
            // result.
            if (SelectedCustomer.Validated)
            {
                var validation = _validationService.ValidateAttendance(SelectedCustomer);
                SelectedCustomer.Validated = validation.Validated;
                ValidationMessage = validation.Message;
            }
            // This is where rounded times and status changes from the time setters are saved.
            _customerAttendanceService.Update(SelectedCustomer);
            SavingSelectedCustomerMessage = "Saved!";
            RaisePropertyChanged(() => SelectedCustomer);
        }
        
        private void ShowCustomerEditView(int id)
        {
            // Sends the customer id as SelectedCustomerId and 0 as the attendance id. A registered
            // recipient of AdministrationPageChange performs the page switch.
            Messenger.Default.Send(new AdministrationPageChange(typeof(CustomerEditViewModel), id, 0));
        }
        
        // FUNCTIONS
        private void LoadAttendanceData()
        {
            // The explicit raise after assignment notifies even when the setter returned early
            // because the same object came back.
            SelectedCustomer = _customerAttendanceService.GetById(CustomerAttendanceId);
            RaisePropertyChanged(() => SelectedCustomer);
        }

        private void ClearCheckInTime()
        {
            // Unlike the time setters, clearing saves at once and leaves the status code as it is.
            // Raising the text property makes its box show empty.
            SelectedCustomer.CheckIn = null;
            _customerAttendanceService.Update(SelectedCustomer);
            RaisePropertyChanged(() => SelectedCustomer);
            RaisePropertyChanged(()=> CheckInTimeForSelectedCustomer);
        }
        
        private void ClearCheckOutTime()
        {
            // Same steps as ClearCheckInTime, applied to CheckOut and its text property.
            SelectedCustomer.CheckOut = null;
            _customerAttendanceService.Update(SelectedCustomer);
            RaisePropertyChanged(() => SelectedCustomer);
            RaisePropertyChanged(()=> CheckOutTimeForSelectedCustomer);
        }
    }
}
