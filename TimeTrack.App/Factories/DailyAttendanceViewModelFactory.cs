/*
 * Creates the daily attendance view model from two services kept since construction, and exposes
 * that step through the interface declared beside the class.
 */
using TimeTrack.App.Views.Administration.Views.Attendance;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Factories
{
    public class DailyAttendanceViewModelFactory : IDailyAttendanceViewModelFactory
    {
        private readonly ICustomerAttendanceService _customerAttendanceService;
        private readonly ICustomerAssignmentService _customerAssignmentService;
        public DailyAttendanceViewModelFactory(ICustomerAttendanceService customerAttendanceService, ICustomerAssignmentService customerAssignmentService)
        {
            _customerAttendanceService = customerAttendanceService;
            _customerAssignmentService = customerAssignmentService;
        }

        public DailyAttendanceViewModel ConstructViewModel()
        {
            // The view model takes the assignment service first and the attendance service second,
            // which is the reverse of this factory's constructor, so keep the argument order in
            // step when either signature changes.
            return new DailyAttendanceViewModel(_customerAssignmentService, _customerAttendanceService);
        }
    }
    public interface IDailyAttendanceViewModelFactory
    {
        DailyAttendanceViewModel ConstructViewModel();
    }
}
