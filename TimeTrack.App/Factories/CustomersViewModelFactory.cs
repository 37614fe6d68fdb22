/*
 * Creates the customer list view model and passes along the one assignment service stored at
 * construction; the interface lets callers get a fresh view model without knowing its
 * dependencies.
 */
using TimeTrack.App.Views.Administration.Views.Customers;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Factories
{
    public class CustomersViewModelFactory : ICustomersViewModelFactory
    {
        private readonly ICustomerAssignmentService _customerAssignmentService;
        public CustomersViewModelFactory(ICustomerAssignmentService customerAssignmentService)
        {
            _customerAssignmentService = customerAssignmentService;
        }
        public CustomersViewModel ConstructViewModel()
        {
            return new CustomersViewModel(_customerAssignmentService);
        }
    }
    public interface ICustomersViewModelFactory
    {
        CustomersViewModel ConstructViewModel();
    }
}
