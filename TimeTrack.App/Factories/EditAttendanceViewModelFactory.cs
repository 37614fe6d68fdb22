/*
 * Creates the attendance edit view model for one attendance record. The constructor stores three
 * data services and the validation service. Each call passes the record id plus all four services
 * to a new view model, so every view model built here receives the same validation service
 * instance the factory was given.
 */
using TimeTrack.App.Services;
using TimeTrack.App.Views.Administration.Views.Attendance;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Factories
{
    public class EditAttendanceViewModelFactory : IEditAttendanceViewModelFactory
    {
        private readonly ICustomerAttendanceService _customerAttendanceService;
        private readonly ICustomerAssignmentService _customerAssignmentService;
        private readonly ICustomerService _customerService;
        private readonly IValidationService _validationService;
        public EditAttendanceViewModelFactory(ICustomerAssignmentService customerAssignmentService, ICustomerAttendanceService customerAttendanceService, ICustomerService customerService, IValidationService validationService)
        {
            _customerAssignmentService = customerAssignmentService;
            _customerAttendanceService = customerAttendanceService;
            _customerService = customerService;
            _validationService = validationService;
        }

        /// <summary>
        /// The arguments go in this order: id, assignment, attendance, customer, validation. It
        /// must match the view model constructor.
        /// </summary>
        public EditAttendanceViewModel ConstructViewModel(int customerAttendanceId)
        {
            return new EditAttendanceViewModel(customerAttendanceId, _customerAssignmentService, _customerAttendanceService, _customerService, _validationService);
        }
    }
    public interface IEditAttendanceViewModelFactory
    {
        EditAttendanceViewModel ConstructViewModel(int customerAttendanceId);
    }
}
