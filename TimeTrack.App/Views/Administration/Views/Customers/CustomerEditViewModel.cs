/*
 * Edits one customer assignment. The service constructor loads the assignment by
 * SelectedCustomerId and that customer's attendance, records the loaded status in _currentStatus,
 * and sets the status change date to today. LoadData must run first because both later steps read
 * SelectedCustomer. A chosen status waits in NewStatus until SaveCustomerAssignment writes it to
 * AssignmentStatusCodeId. DropCustomer and CompleteCustomer need a comment and no existing
 * EndDate; they stamp the end dates, map status 1 to 3 or 2, update through the service and
 * reload. Attendance rows open for editing by sending an AdministrationPageChange through the
 * default Messenger.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CommonServiceLocator;
using TimeTrack.App.Views.Administration.Views.Attendance;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;

using TimeTrack.App.Services;
using MessagingInterface = GalaSoft.MvvmLight.Messaging.IMessenger;
using Messenger = GalaSoft.MvvmLight.Messaging.Messenger;

namespace TimeTrack.App.Views.Administration.Views.Customers
{
    public class CustomerEditViewModel : ViewModelBase
    {

        #region  // ========== Services ==========
        private readonly ICustomerAssignmentService _customerAssignmentService;

        private readonly ICustomerAttendanceService _customerAttendanceService;
        #endregion

        #region  // ========== Fields ==========

        private int _selectedCustomerId { get; set; }
        private CustomerAssignment _selectedCustomer { get; set; }
        private ObservableCollection<CustomerAttendance> _selectedCustomerAttendance { get; set; }

        private DateTime _selectedCustomerStartDate { get; set; }

        /// <summary>
        /// Date written to EndDate by DropCustomer and CompleteCustomer; the constructor sets it to
        /// today.
        /// </summary>
        private DateTime _selectedAssignmentStatusChangeDate { get; set; }
        /// <summary>
        /// Status id of the assignment as first loaded by the constructor; CurrentStatus falls back
        /// to it while NewStatus is 0.
        /// </summary>
        private int _currentStatus { get; set; }
        /// <summary>
        /// Pending status id, where 0 means none chosen; only SaveCustomerAssignment stores it on
        /// the assignment.
        /// </summary>
        private int _newStatus { get; set; }
        private string _outputMessage { get; set; }
        #endregion

        //------------------------------------------------------------------------------

        #region  // ========== Properties ==========

        public DateTime SelectedAssignmentStatusChangeDate
        {
            // Once the assignment has an EndDate, that recorded date is returned instead of the
            // chosen one, so an ended assignment shows when it ended.
            get
            {
                if (!SelectedCustomer.EndDate.HasValue)
                    return _selectedAssignmentStatusChangeDate;
                else if (SelectedCustomer.EndDate.HasValue)
                    return SelectedCustomer.EndDate.Value;
                else
                    return _selectedAssignmentStatusChangeDate;
            }
            set
            {
                // Prevent changing the end date if it has already been set.
                if (SelectedCustomer.EndDate.HasValue)
                    return;

                if (_selectedAssignmentStatusChangeDate == value)
                    return;

                _selectedAssignmentStatusChangeDate = value;
                RaisePropertyChanged();
            }
        }
        // Commands
        public RelayCommand SaveCustomerAssignmentRelayCommand { get; set; }
        public RelayCommand DropCustomerCommand { get; set; }
        public RelayCommand CompleteCustomerCommand { get; set; }
        public RelayCommand<int> ShowEditCustomerAttendanceCommand { get; set; }

        public int NewStatus
        {
            get => _newStatus;
            set
            {
                if (_newStatus == value)
                    return;
                _newStatus = value;
            }
        }
        
        /// <summary>
        /// Returns the changed status when one was chosen, otherwise _currentStatus, the
        /// assignment's status when it was loaded.
        /// </summary>
        public int CurrentStatus
        {
            get
            {
                if (NewStatus != 0) // 0 is the default value if one is not yet set. so return original if not changed.
                    return NewStatus;
                else
                {
                    return _currentStatus;
                }
            }
            // A value equal to the loaded assignment's Status.Id is ignored, and any other value
            // becomes NewStatus, which the getter then returns. For example, loaded 1, set 3, read
            // 3.
            set
            {
                if (SelectedCustomer.Status.Id == value)
                    return;

                NewStatus = value;
            }
        }

        /// <summary>
        /// Exposes only the date part of StartDate and writes changes directly onto
        /// SelectedCustomer, so they reach the service with the next Update call; the setter raises
        /// no change notification.
        /// </summary>
        public DateTime SelectedCustomerStartDate
        {
            get => _selectedCustomer.StartDate.Date;
            set
            {
                if (SelectedCustomer.StartDate.Date == value)
                    return;

                SelectedCustomer.StartDate = value;
            }
        }

        /// <summary>
        /// Parameterless constructor for designers; outside design mode it throws, leaving services
        /// and commands unset.
        /// </summary>
        public CustomerEditViewModel()
        {
            if (!IsInDesignMode)
                throw new Exception("Use only for design mode!");
        }

        public CustomerAssignment SelectedCustomer
        {
            get => _selectedCustomer;
            set
            {
                if (_selectedCustomer == value)
                    return;

                _selectedCustomer = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<CustomerAttendance> SelectedCustomerAttendance
        {
            get => _selectedCustomerAttendance;
            set
            {
                _selectedCustomerAttendance = value;
                RaisePropertyChanged();
            }
        }

        public int SelectedCustomerId
        {
            get => _selectedCustomerId;
            set
            {
                if (_selectedCustomerId == value)
                    return;

                _selectedCustomerId = value;
                RaisePropertyChanged();
            }
        }

        public string OutputMessage
        {
            get => _outputMessage;
            set
            {
                if (_outputMessage == value)
                    return;

                _outputMessage = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        //------------------------------------------------------------------------------

        // One parameterized constructor defined to be used for regular use and for DI
        public CustomerEditViewModel(int selectedCustomerId, ICustomerAssignmentService customerAssignmentService, ICustomerAttendanceService customerAttendanceService)
        {
            NewStatus = 0; 
            SelectedCustomerId = selectedCustomerId;
            _customerAssignmentService = customerAssignmentService;
            _customerAttendanceService = customerAttendanceService;
            SaveCustomerAssignmentRelayCommand = new RelayCommand(SaveCustomerAssignment);
            DropCustomerCommand = new RelayCommand(DropCustomer);
            CompleteCustomerCommand = new RelayCommand(CompleteCustomer);
            ShowEditCustomerAttendanceCommand = new RelayCommand<int>((customerAttendanceId) =>
            {
                ShowEditCustomerAttendance(customerAttendanceId);
            });

            // LoadData needs the services assigned above, and the two lines after it read the
            // loaded SelectedCustomer, so this order must hold.
            LoadData();
            _currentStatus = SelectedCustomer.Status.Id;
            // This goes through the property: for an assignment that already has an EndDate the
            // setter returns without storing, and the getter reports that EndDate instead.
            SelectedAssignmentStatusChangeDate = DateTime.Today;
        }
        private void ShowEditCustomerAttendance(int customerAttendanceId)
        {
            // Targets EditAttendanceViewModel, with the attendance id as the third argument of
            // AdministrationPageChange and 0 as the second.
            Messenger.Default.Send(new AdministrationPageChange(typeof(EditAttendanceViewModel), 0,
                customerAttendanceId));
        }
        private void SaveCustomerAssignment()
        {
            // Clearing first lets the later "Saved!" raise a change even when the previous message
            // was also "Saved!", since the setter skips equal values.
            OutputMessage = "";

            // A status chosen through CurrentStatus is stored with the assignment.
            if (NewStatus != 0)
                SelectedCustomer.AssignmentStatusCodeId = NewStatus;
            _customerAssignmentService.Update(SelectedCustomer);

            OutputMessage = "Saved!";

            // The SelectedCustomer reference is unchanged, so its setter would not notify; raising
            // here makes bindings re-read the updated assignment.
            RaisePropertyChanged("SelectedCustomer");
        }

        private void DropCustomer()
        {
            // A missing or emptied comment is rejected.
            if (string.IsNullOrEmpty(SelectedCustomer.Comment))
            {
                OutputMessage = "Please include a comment when Completing/Dropping customers.";
                return;
            }

            // An assignment with an EndDate has already been dropped or completed, so it is left
            // unchanged.
            if (SelectedCustomer.EndDate != null)
            {
                OutputMessage = "Customer was already dropped or completed!";
                return;
            }

            // EndDateSet takes the current time only if it is empty. EndDate is null after the
            // guard above, so it always takes SelectedAssignmentStatusChangeDate.
            SelectedCustomer.EndDateSet = SelectedCustomer.EndDateSet ?? DateTime.Now;
            SelectedCustomer.EndDate = SelectedCustomer.EndDate ?? SelectedAssignmentStatusChangeDate;
            // Status 1 becomes 3 on drop and any other status is kept, e.g. 1 becomes 3, 2 stays
            // 2; a pending NewStatus is not applied here.
            SelectedCustomer.AssignmentStatusCodeId = SelectedCustomer.AssignmentStatusCodeId == 1 ? 3 : SelectedCustomer.AssignmentStatusCodeId;

            _customerAssignmentService.Update(SelectedCustomer);

            OutputMessage = "Customer has been dropped.";

            // Reloading replaces SelectedCustomer with the copy the service returns and refreshes
            // the attendance list.
            LoadData();
        }

        /// <summary>
        /// Same checks and steps as DropCustomer, except that status 1 becomes 2, e.g. 1 becomes 2,
        /// 3 stays 3.
        /// </summary>
        private void CompleteCustomer()
        {
            if (string.IsNullOrEmpty(SelectedCustomer.Comment))
            {
                OutputMessage = "Please include a comment when Completing/Dropping customers.";
                return;
            }

            if (SelectedCustomer.EndDate != null)
            {
                OutputMessage = "Customer was already dropped or completed!";
                return;
            }
            
            SelectedCustomer.EndDateSet = SelectedCustomer.EndDateSet ?? DateTime.Now;
            SelectedCustomer.EndDate = SelectedCustomer.EndDate ?? SelectedAssignmentStatusChangeDate;
            SelectedCustomer.AssignmentStatusCodeId = SelectedCustomer.AssignmentStatusCodeId == 1 ? 2 : SelectedCustomer.AssignmentStatusCodeId;

            _customerAssignmentService.Update(SelectedCustomer);

            OutputMessage = "Customer has been completed.";

            LoadData();
        }

        private void LoadData()
        {
            SelectedCustomer = _customerAssignmentService.GetById(SelectedCustomerId);

            SelectedCustomer.CustomerAttendances.OrderBy(x=>x.AttendanceDate);
            // Attendance is fetched by the assignment's CustomerId, not by SelectedCustomerId.
            var repSchedule = _customerAttendanceService.GetAllForCustomer(SelectedCustomer.CustomerId);
            // A new collection is built on every load, so the setter always raises a change.
            SelectedCustomerAttendance = new ObservableCollection<CustomerAttendance>(repSchedule);
        }
    }
}
