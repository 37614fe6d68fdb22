/*
 * Runs the daily attendance screen for one selected date, using two lists: attendance records that
 * already exist for that date, and current assignments that have none. The date arrives as an
 * UpdateSelectedDateModel message, and the SelectedDate setter passes it on as a
 * SelectedDateChangeModel. Commands can check customers in with a status, edit one record's
 * check-in and check-out through SelectedCustomer and two text inputs, or apply lunch time,
 * additional time or a status to many records at once. Each change is written through the
 * attendance service, and then both lists are reloaded from the services. Results are reported
 * through the two message properties, and the constructor loads nothing, so the lists stay empty
 * until a date message or a tab change arrives.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using TimeTrack.Data.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using TimeTrack.Data.Services;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.App.Services;
using TimeTrack.App.Models;
using TimeTrack.App.Views.Administration.Views.Customers;

namespace TimeTrack.App.Views.Administration.Views.Attendance
{
    public class DailyAttendanceViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing store for SelectedDate. It holds DateTime.MinValue until the first date message,
        /// so a tab change before that message queries both lists for that value.
        /// </summary>
        private DateTime _selectedDate { get; set; }
        private DateTime _displaySelectedDate { get; set; }

        private int _selectedTabIndex;

        public TimeSpan LunchTimeValueForAll { get; set; }
        public TimeSpan AdditionalTimeValueForAll { get; set; }
        private CustomerAttendance _selectedCustomer { get; set; }
        /// <summary>
        /// Status code used by the bulk status command. A value of 0 means no status was picked,
        /// and the command then only shows a prompt.
        /// </summary>
        public int StatusForAllUncheckedAttendance { get; set; }
        private string _checkInTimeForSelectedCustomer { get; set; }
        private string _checkOutTimeForSelectedCustomer { get; set; }

        private string _savingSelectedCustomerMessage { get; set; }
        private string _savingBulkChangesMessage { get; set; }

        public ObservableCollection<CustomerAttendance> CustomersWithAttendance { get; set; }
        public ObservableCollection<CustomerAssignment> CustomersWithoutAttendance { get; set; }

        public RelayCommand SetAllAttendanceLunchTimeValuesCommand { get; private set; }
        public RelayCommand SetAllAttendanceAdditionalTimeValuesCommand { get; private set; }
        public RelayCommand SetAllUncheckedAttendanceStatusCommand { get; private set; }


        public RelayCommand<CustomerAttendance> SelectCustomerToEditCommand { get; private set; }
        public RelayCommand ClearChangesCommand { get; private set; }
        public RelayCommand SaveChangesToCustomerCommand { get; private set; }
        public RelayCommand<CustomerAssignment> CheckInSelectedCustomerCommand { get; set; }
        public RelayCommand<CustomerAssignment> CheckInSelectedCustomerAsNoShowCommand { get; set; }
        public RelayCommand<CustomerAssignment> CheckInSelectedCustomerAsNotScheduledCommand { get; set; }

        public RelayCommand OnSelectedTabIndexChangedCommand { get; private set; }

        public RelayCommand<int> ShowCustomerEditViewCommand { get; set; }
        public RelayCommand<int> ShowEditCustomerAttendanceCommand { get; set; }


        private readonly ICustomerAttendanceService _customerAttendanceService;
        private readonly ICustomerAssignmentService _customerAssignmentService;


        /// <summary>
        /// Typed check-in text for the selected record. When it is null, saving leaves CheckIn
        /// unchanged, and ClearSelectedValues sets it back to null after a successful save.
        /// </summary>
        public string CheckInTimeForSelectedCustomer { get { return _checkInTimeForSelectedCustomer; }
            set
            {
                if (_checkInTimeForSelectedCustomer == value)
                    return;
                _checkInTimeForSelectedCustomer = value;
                RaisePropertyChanged("CheckInTimeForSelectedCustomer");
            }
        }
        public string CheckOutTimeForSelectedCustomer
        {
            get { return _checkOutTimeForSelectedCustomer; }
            set
            {
                if (_checkOutTimeForSelectedCustomer == value)
                    return;
                _checkOutTimeForSelectedCustomer = value;
                RaisePropertyChanged("CheckOutTimeForSelectedCustomer");
            }
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            // Every real tab change reloads both lists from the services and blanks both result
            // messages before the view is notified. Setting the same index again does nothing.
            set
            {
                if (_selectedTabIndex == value)
                    return;
                _selectedTabIndex = value;
                LoadAttendanceData();
                LoadNonAttendanceData();

                SavingSelectedCustomerMessage = "";
                SavingBulkChangesMessage = "";

                RaisePropertyChanged("SelectedTabIndex");
            }
        }
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                if (_selectedDate == value)
                    return;
                _selectedDate = value;
                // Broadcast first so other listeners see the new date. The lists are not reloaded
                // here; ChangeSelectedDate reloads them after setting this.
                Messenger.Default.Send(new SelectedDateChangeModel { NewSelectedDate = value });
                RaisePropertyChanged("SelectedDate");
                RaisePropertyChanged("CustomersWithAttendance");
                RaisePropertyChanged("CustomersWithoutAttendance");
            }
        }
        public DateTime DisplaySelectedDate
        {
            get { return _displaySelectedDate; }
            set
            {
                if (_displaySelectedDate == value)
                    return;
                _displaySelectedDate = value;
            }
        }

        public CustomerAttendance SelectedCustomer {
            get
            {
                return _selectedCustomer;
            }
            // A new selection blanks the single-record message so an earlier result is not shown
            // next to another record. The typed time inputs are not reset here.
            set
            {
                if (_selectedCustomer == value)
                    return;
                _selectedCustomer = value;
                SavingSelectedCustomerMessage = "";
                RaisePropertyChanged("SelectedCustomerCheckInMinute");
                RaisePropertyChanged("SelectedCustomerCheckInHour");
                RaisePropertyChanged("SelectedCustomer");
            }
        }

        /// <summary>
        /// Chains with null services for designer previews and throws outside design mode, so at
        /// runtime the two-service constructor must be used.
        /// </summary>
        public DailyAttendanceViewModel() : this(null, null)
        {
            if (!IsInDesignMode)
                throw new Exception("Use only for design mode!");
        }

        public string SavingSelectedCustomerMessage
        {
            get
            {
                return _savingSelectedCustomerMessage;
            }
            set
            {
                if (_savingSelectedCustomerMessage == value)
                    return;
                _savingSelectedCustomerMessage = value;
                RaisePropertyChanged("SavingSelectedCustomerMessage");
            }
        }

        public string SavingBulkChangesMessage
        {
            get
            {
                return _savingBulkChangesMessage;
            }
            set
            {
                if (_savingBulkChangesMessage == value)
                    return;
                _savingBulkChangesMessage = value;
                RaisePropertyChanged("SavingBulkChangesMessage");
            }
        }

        /// <summary>
        /// Wires each command to its handler and registers with the default messenger for date
        /// messages, using this instance as the recipient. No list is loaded here.
        /// </summary>
        public DailyAttendanceViewModel(ICustomerAssignmentService customerAssignmentService, ICustomerAttendanceService customerAttendanceService)
        {
            _customerAssignmentService = customerAssignmentService;
            _customerAttendanceService = customerAttendanceService;

            SetAllAttendanceLunchTimeValuesCommand = new RelayCommand(SetAllAttendanceLunchTimeValues);
            SetAllAttendanceAdditionalTimeValuesCommand = new RelayCommand(SetAllAttendanceAdditionalTimeValues);
            SetAllUncheckedAttendanceStatusCommand = new RelayCommand(SetAllUncheckedAttendanceStatus);
            SelectCustomerToEditCommand = new RelayCommand<CustomerAttendance>(SelectCustomerToEdit);
            ClearChangesCommand = new RelayCommand(ClearSelectedCustomer);
            SaveChangesToCustomerCommand = new RelayCommand(SaveChangesToSelectedCustomer);
            CheckInSelectedCustomerCommand = new RelayCommand<CustomerAssignment>(CheckInSelectedCustomer);
            CheckInSelectedCustomerAsNoShowCommand = new RelayCommand<CustomerAssignment>(CheckInSelectedCustomerAsNoShow);
            ShowCustomerEditViewCommand = new RelayCommand<int>((id) => { ShowCustomerEditView(id); });
            OnSelectedTabIndexChangedCommand = new RelayCommand(OnSelectedTabIndexChanged);
            CheckInSelectedCustomerAsNotScheduledCommand = new RelayCommand<CustomerAssignment>(CheckInSelectedCustomerAsNotScheduled);

            ShowEditCustomerAttendanceCommand = new RelayCommand<int>((customerAttendanceId) => { ShowEditCustomerAttendance(customerAttendanceId); });

            Messenger.Default.Register<UpdateSelectedDateModel>(this, ChangeSelectedDate);
        }

        /// <summary>
        /// Runs when the view signals a tab change, separately from the SelectedTabIndex setter. It
        /// drops the selected record and resets the bulk time values and both time inputs.
        /// </summary>
        private void OnSelectedTabIndexChanged()
        {
            ClearSelectedCustomer();
            ClearSelectedValues();
        }

        private void ShowEditCustomerAttendance(int customerAttendanceId)
        {
            Messenger.Default.Send(new AdministrationPageChange(typeof(EditAttendanceViewModel), 0, customerAttendanceId));
        }

        /// <summary>
        /// Adds a Scheduled record for the assignment on the selected date only when the service
        /// finds none for that customer and date. A null argument or an existing record returns
        /// without any change. After adding, both lists are reloaded to reflect the new record.
        /// </summary>
        private void CheckInSelectedCustomer(CustomerAssignment customerAssignment)
        {
            if (customerAssignment == null)
                return;
            var customerAttendanceRecord = _customerAttendanceService.GetForCustomerByDate(customerAssignment.CustomerId, SelectedDate);
            if (customerAttendanceRecord == null)
            {
                customerAttendanceRecord = new CustomerAttendance
                {
                    AttendanceDate = SelectedDate.Date,
                    CustomerAssignmentId = customerAssignment.Id,
                    CustomerId = customerAssignment.CustomerId,
                    AttendanceStatusCodeId = (int)AttendanceStatus.Scheduled
                };
            }
            else
            {
                return;
            }
            _customerAttendanceService.Add(customerAttendanceRecord);
            LoadNonAttendanceData();
            LoadAttendanceData();
            RaisePropertyChanged("CustomersWithoutAttendance");
            RaisePropertyChanged("CustomersWithAttendance");
        }

        /// <summary>
        /// Follows the same flow as CheckInSelectedCustomer, but the new record gets the NoShow
        /// status and is created with Validated set to true.
        /// </summary>
        private void CheckInSelectedCustomerAsNoShow(CustomerAssignment customerAssignment)
        {
            if (customerAssignment == null)
                return;
            var customerAttendanceRecord = _customerAttendanceService.GetForCustomerByDate(customerAssignment.CustomerId, SelectedDate);
            if (customerAttendanceRecord == null)
            {
                customerAttendanceRecord = new CustomerAttendance
                {
                    AttendanceDate = SelectedDate.Date,
                    CustomerAssignmentId = customerAssignment.Id,
                    CustomerId = customerAssignment.CustomerId,
                    AttendanceStatusCodeId = (int)AttendanceStatus.NoShow,
                    Validated = true
                };
            }
            else
            {
                return;
            }
            _customerAttendanceService.Add(customerAttendanceRecord);
            LoadNonAttendanceData();
            LoadAttendanceData();
            RaisePropertyChanged("CustomersWithoutAttendance");
            RaisePropertyChanged("CustomersWithAttendance");
        }

        /// <summary>
        /// Follows the same flow again, creating the record with the NoSchedule status and
        /// Validated set to true.
        /// </summary>
        private void CheckInSelectedCustomerAsNotScheduled(CustomerAssignment customerAssignment) {
            if (customerAssignment == null)
                return;
            var customerAttendanceRecord = _customerAttendanceService.GetForCustomerByDate(customerAssignment.CustomerId, SelectedDate);
            if (customerAttendanceRecord == null)
            {
                customerAttendanceRecord = new CustomerAttendance
                {
                    AttendanceDate = SelectedDate.Date,
                    CustomerAssignmentId = customerAssignment.Id,
                    CustomerId = customerAssignment.CustomerId,
                    AttendanceStatusCodeId = (int)AttendanceStatus.NoSchedule,
                    Validated = true
                };
            }
            else
            {
                return;
            }
            _customerAttendanceService.Add(customerAttendanceRecord);
            LoadNonAttendanceData();
            LoadAttendanceData();
            RaisePropertyChanged("CustomersWithoutAttendance");
            RaisePropertyChanged("CustomersWithAttendance");
        }

        /// <summary>
        /// Setting SelectedTabIndex to 2 switches tabs, and like any tab change it reloads both
        /// lists and clears both messages.
        /// </summary>
        private void SelectCustomerToEdit(CustomerAttendance customer)
        {
            SelectedCustomer = customer;
            SelectedTabIndex = 2;
            RaisePropertyChanged("SelectedCustomer");
        }

        /// <summary>
        /// Validates the selected record and then saves it. Each typed time is parsed onto the
        /// record's own date. Times are then cleared for status codes above Scheduled, a Scheduled
        /// record with no time is refused, and a positive AdditionalTime needs a comment. An early
        /// return leaves any changes already made to the object in memory, because only Update
        /// persists them.
        /// </summary>
        private void SaveChangesToSelectedCustomer()
        {
            SavingSelectedCustomerMessage = "Saving...";
            if (SelectedCustomer == null)
            {
                SavingSelectedCustomerMessage = "No customer selected!";
                return;
            }

            DateTime newCheckInValue;
            if (CheckInTimeForSelectedCustomer != null)
            {
                // The record's own "{0:d}" short date and the time text are joined and parsed with
                // the current culture. Text that does not parse stops the save with a message.
                if (!DateTime.TryParse(string.Format("{0:d} {1}", SelectedCustomer.AttendanceDate.Date, CheckInTimeForSelectedCustomer), out newCheckInValue))
                {
                    SavingSelectedCustomerMessage = "Check-in time is not a valid time.";
                    return;
                }
                // A parsed time sets the status to Scheduled whatever code the record held, so the
                // clearing step below keeps the time.
                SelectedCustomer.CheckIn = newCheckInValue;
                SelectedCustomer.AttendanceStatusCodeId = (int)AttendanceStatus.Scheduled;
            }

            DateTime newCheckOutValue;
            if (CheckOutTimeForSelectedCustomer != null)
            {
                if (!DateTime.TryParse(string.Format("{0:d} {1}", SelectedCustomer.AttendanceDate.Date, CheckOutTimeForSelectedCustomer), out newCheckOutValue))
                {
                    SavingSelectedCustomerMessage = "Check-out time is not a valid time.";
                    return;
                }
                SelectedCustomer.CheckOut = newCheckOutValue;
                SelectedCustomer.AttendanceStatusCodeId = (int)AttendanceStatus.Scheduled;
            }

            // This check only marks the record as not validated; the save still goes ahead. If
            // either time is null, the lifted comparison is false and Validated keeps its value.
            if(SelectedCustomer.CheckIn > SelectedCustomer.CheckOut)
            {
                SelectedCustomer.Validated = false;
            }

            // Codes numerically above Scheduled have their CheckIn and CheckOut wiped before
            // saving.
            if(SelectedCustomer.AttendanceStatusCodeId > (int)AttendanceStatus.Scheduled)
            {
                SelectedCustomer.CheckIn = null;
                SelectedCustomer.CheckOut = null;
            }


            // Refuses a Scheduled record that has neither a stored time nor typed text. The
            // notification lets the view show the values already put on the object.
            if(SelectedCustomer.CheckIn == null && SelectedCustomer.CheckOut == null)
            {
                if(string.IsNullOrEmpty(CheckInTimeForSelectedCustomer) && string.IsNullOrEmpty(CheckOutTimeForSelectedCustomer) && SelectedCustomer.AttendanceStatusCodeId == (int)AttendanceStatus.Scheduled)
                {
                    SavingSelectedCustomerMessage = "Status set to 'Scheduled' but no time value has been set.";
                    RaisePropertyChanged("SelectedCustomer");
                    return;
                }
            }

            // Any AdditionalTime above zero requires a non-empty Comment. Zero or negative values
            // pass this check.
            if(SelectedCustomer.AdditionalTime > TimeSpan.Zero)
            {
                if(string.IsNullOrEmpty(SelectedCustomer.Comment))
                {
                    SavingSelectedCustomerMessage = "Adding Additional Time requires a comment. Please add a comment before saving changes.";
                    return;
                }
            }

            // On success the typed inputs and bulk values are reset, but the selection is kept.
            _customerAttendanceService.Update(SelectedCustomer);
            SavingSelectedCustomerMessage = "Saved!";
            ClearSelectedValues();
            RaisePropertyChanged("SelectedCustomer");
        }

        /// <summary>
        /// Creates one record with the picked status for each customer in the unchecked list. It
        /// then resets the picker to 0 and reloads both lists.
        /// </summary>
        private void SetAllUncheckedAttendanceStatus()
        {
            SavingBulkChangesMessage = "Saving...";
            if(StatusForAllUncheckedAttendance != 0)
            {
                // Each customer gets a new record with the status that was picked.
                foreach(var customer in CustomersWithoutAttendance)
                {
                    // The id comes from the customer's current assignment, not from the listed
                    // assignment's own Id. A result of 0 means there is none, and that customer is
                    // skipped.
                    var customerAssignmentId = customer.Customer.CurrentAssignmentId();
                    if(customerAssignmentId == default(int))
                    {
                        continue;
                    }

                    var customerAttendance = new CustomerAttendance
                    {
                        CustomerId = customer.CustomerId,
                        AttendanceDate = SelectedDate.Date,
                        CustomerAssignmentId = customerAssignmentId,
                        AttendanceStatusCodeId = StatusForAllUncheckedAttendance,
                        
                    };

                    _customerAttendanceService.Add(customerAttendance);
                }

                StatusForAllUncheckedAttendance = default(int);
                RaisePropertyChanged("StatusForAllUncheckedAttendance");
                // Lets date-bound parts of the view re-read SelectedDate. The date itself does not
                // change.
                RaisePropertyChanged("SelectedDate");
                LoadAttendanceData();
                LoadNonAttendanceData();
                RaisePropertyChanged("CustomersWithAttendance");
                RaisePropertyChanged("CustomersWithoutAttendance");
                SavingBulkChangesMessage = "Saved!";
            }
            else
            {
                SavingBulkChangesMessage = "Please select a status!";
            }
        }

        /// <summary>
        /// Overwrites AdditionalTime on every record in the attendance list, rather than adding to
        /// it, and saves each record. For example, choosing 0:30 sets every record to 30 minutes,
        /// including one that held 1:00. A value of zero or less only shows a prompt.
        /// </summary>
        private void SetAllAttendanceAdditionalTimeValues()
        {
            SavingBulkChangesMessage = "Saving...";

            if (AdditionalTimeValueForAll > TimeSpan.Zero)
            {
                foreach (var customerAttendanceRecord in CustomersWithAttendance)
                {
                    customerAttendanceRecord.AdditionalTime = AdditionalTimeValueForAll;
                    _customerAttendanceService.Update(customerAttendanceRecord);
                }

                LoadAttendanceData();
                LoadNonAttendanceData();
                RaisePropertyChanged("CustomersWithAttendance");
                RaisePropertyChanged("CustomersWithoutAttendance");
                SavingBulkChangesMessage = "Saved!";
            }
            else
            {
                SavingBulkChangesMessage = "Please select a time.";
            }
        }

        /// <summary>
        /// Fills LunchTime only where it is zero, but calls Update on every record. For example,
        /// with 0:45 chosen, a record at 0:00 becomes 0:45 and a record at 0:30 keeps 0:30. If the
        /// chosen value is zero, every record is saved unchanged.
        /// </summary>
        private void SetAllAttendanceLunchTimeValues()
        {
            SavingBulkChangesMessage = "Saving...";

            foreach (var customerAttendanceRecord in CustomersWithAttendance)
            {
                if(customerAttendanceRecord.LunchTime == TimeSpan.Zero)
                {
                    customerAttendanceRecord.LunchTime = LunchTimeValueForAll;
                }

                _customerAttendanceService.Update(customerAttendanceRecord);
            }

            LoadAttendanceData();
            LoadNonAttendanceData();
            RaisePropertyChanged("CustomersWithAttendance");
            RaisePropertyChanged("CustomersWithoutAttendance");
            SavingBulkChangesMessage = "Saved!";
        }

        /// <summary>
        /// The two bulk values are plain auto-properties, so their notifications are raised here by
        /// hand. The time inputs notify through their own setters.
        /// </summary>
        private void ClearSelectedValues()
        {
            LunchTimeValueForAll = TimeSpan.Zero;
            AdditionalTimeValueForAll = TimeSpan.Zero;
            RaisePropertyChanged("LunchTimeValueForAll");
            RaisePropertyChanged("AdditionalTimeValueForAll");
            CheckInTimeForSelectedCustomer = null;
            CheckOutTimeForSelectedCustomer = null;
        }

        private void ClearSelectedCustomer()
        {
            SelectedCustomer = null;
        }

        private void ShowCustomerEditView(int id)
        {
            Messenger.Default.Send(new AdministrationPageChange(typeof(CustomerEditViewModel), id, 0));
        }

        /// <summary>
        /// Replaces the collection instance instead of refilling it, so the view picks up the new
        /// list through the notification raised after it.
        /// </summary>
        private void LoadNonAttendanceData()
        {
            CustomersWithoutAttendance = new ObservableCollection<CustomerAssignment>(_customerAssignmentService.GetAllCurrentWithoutAttendanceByDate(SelectedDate));
            RaisePropertyChanged("CustomersWithoutAttendance");
        }

        private void LoadAttendanceData()
        {
            CustomersWithAttendance = new ObservableCollection<CustomerAttendance>(_customerAttendanceService.GetAllByDate(SelectedDate));
            RaisePropertyChanged("CustomersWithAttendance");
        }

        /// <summary>
        /// Returns a colour name for an end date: "Red" when it falls after the selected date, and
        /// "Black" when it is equal or earlier. The DateTime converts implicitly to DateTimeOffset
        /// for the comparison.
        /// </summary>
        public string CheckEstEndDate(DateTimeOffset endDate)
        {
            if (endDate > SelectedDate)
                return "Red";
            else
                return "Black";
        }

        /// <summary>
        /// Handles UpdateSelectedDateModel. The setter returns early when the date is unchanged,
        /// but both lists are still reloaded here, so resending the same date works as a refresh.
        /// </summary>
        private void ChangeSelectedDate(UpdateSelectedDateModel selectedDate)
        {
            SelectedDate = selectedDate.NewSelectedDate;
            LoadAttendanceData();
            LoadNonAttendanceData();
        }
    }

    
}
