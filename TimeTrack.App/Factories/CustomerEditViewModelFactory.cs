/*
 * Builds a customer edit view model for one customer id, handing it the assignment and attendance
 * services that the constructor receives and stores; the interface below lets callers depend on
 * the creation step rather than on the concrete class.
 */
using TimeTrack.App.Views.Administration.Views.Customers;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Factories
{
    public class CustomerEditViewModelFactory : ICustomerEditViewModelFactory
    {
        private readonly ICustomerAssignmentService _customerAssignmentService;
        private readonly ICustomerAttendanceService _customerAttendanceService;
        public CustomerEditViewModelFactory(ICustomerAssignmentService customerAssignmentService, ICustomerAttendanceService customerAttendanceService)
        {
            _customerAssignmentService = customerAssignmentService;
            _customerAttendanceService = customerAttendanceService;}
        /// <summary>
        /// Returns a new view model on each call, passing the id first and then the two stored
        /// services.
        /// </summary>
        public CustomerEditViewModel ConstructViewModel(int selectedCustomerId)
        {
            return new CustomerEditViewModel(selectedCustomerId, _customerAssignmentService, _customerAttendanceService);
        }
    }
    public interface ICustomerEditViewModelFactory
    {
        CustomerEditViewModel ConstructViewModel(int selectedCustomerId);
    }
}
