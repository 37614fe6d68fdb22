/*
 * Shows customer assignments in two groups: current ones from GetAllCurrent, and past ones that
 * have an end date or are inactive. Both groups are filtered by the search text against each
 * customer's full name, ignoring case. The groups load in the constructor and again whenever
 * SelectedIndex changes. The filtered properties compute a fresh result on every read, so raising
 * their names is all it takes to refresh the view, and SearchCustomers does only that. Picking a
 * customer sends a page-change message for the customer edit view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using TimeTrack.Data.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using TimeTrack.Data.Services;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.App.Services;

namespace TimeTrack.App.Views.Administration.Views.Customers
{
    public class CustomersViewModel : ViewModelBase
    {
        public ObservableCollection<CustomerAssignment> CurrentCustomers;
        public ObservableCollection<CustomerAssignment> PastCustomers;

        private readonly ICustomerAssignmentService _customerAssignmentService;

        public Customer SelectedCustomer { get; set; }
        public RelayCommand<int> ShowCustomerEditViewCommand { get; set; }
        public RelayCommand SearchCustomersCommand { get; set; }

        private int _selectedIndex;
        /// <summary>
        /// Any change to the index reloads both groups from the service, whatever tab or item the
        /// index stands for.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;
                _selectedIndex = value;
                LoadCurrent();
                LoadPast();
                RaisePropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// An empty or null search returns the stored collection itself; any other search returns a
        /// new filtered copy. For example, " an " trims to "an" and matches every full name
        /// containing "AN" in any case. Text made only of spaces trims to empty and matches every
        /// assignment.
        /// </summary>
        public ObservableCollection<CustomerAssignment> FilteredCurrentCustomerAssignments
        {
            get
            {
                if (string.IsNullOrEmpty(SearchText))
                {
                    return CurrentCustomers;
                }
                else
                {
                    var trimmedSearchText = SearchText.Trim();
                    return new ObservableCollection<CustomerAssignment>
                        (CurrentCustomers.Where(x => x.Customer.FullName.ToUpper().Contains(trimmedSearchText.ToUpper())));
                }
            }
        }

        public ObservableCollection<CustomerAssignment> FilteredPastCustomerAssignments
        {
            get
            {
                if (string.IsNullOrEmpty(SearchText))
                {
                    return PastCustomers;
                }
                else
                {
                    var trimmedSearchText = SearchText.Trim();
                    return new ObservableCollection<CustomerAssignment>
                        (PastCustomers.Where(x => x.Customer.FullName.ToUpper().Contains(trimmedSearchText.ToUpper())));
                }
            }
        }

        /// <summary>
        /// Design-time constructor; with a null service the chained constructor loads nothing.
        /// </summary>
        public CustomersViewModel() : this(null)
        {
            // Outside the designer this throws only after the chained constructor has already run.
            if (!IsInDesignMode)
                throw new Exception("Use only for design mode!");
        }

        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            // Each change raises both filtered names, so the lists filter again as the user types.
            set
            {
                if (_searchText == value)
                    return;
                _searchText = value;
                RaisePropertyChanged("FilteredPastCustomerAssignments");
                RaisePropertyChanged("FilteredCurrentCustomerAssignments");
                RaisePropertyChanged("SearchText");
            }
        }

        public CustomersViewModel(ICustomerAssignmentService customerAssignmentService)
        {
            _customerAssignmentService = customerAssignmentService;

            ShowCustomerEditViewCommand = new RelayCommand<int>(id => { ShowCustomerEditView(id); });

            SearchCustomersCommand = new RelayCommand(SearchCustomers);

            // Loads eagerly; the design-time constructor has no service to load from.
            if (_customerAssignmentService == null)
                return;
            LoadCurrent();
            LoadPast();
        }

        private void ShowCustomerEditView(int id)
        {
            Messenger.Default.Send(new AdministrationPageChange(typeof(CustomerEditViewModel), id, 0));
        }

        private void LoadCurrent()
        {
            CurrentCustomers = new ObservableCollection<CustomerAssignment>(_customerAssignmentService.GetAllCurrent());
            RaisePropertyChanged("FilteredCurrentCustomerAssignments");
        }

        private void LoadPast()
        {
            // An assignment counts as past when EndDate has a value or Active is false; either one
            // is enough.
            PastCustomers = new ObservableCollection<CustomerAssignment>(_customerAssignmentService.GetAll().Where(x => x.EndDate.HasValue || x.Active == false));
            RaisePropertyChanged("FilteredPastCustomerAssignments");
        }

        /// <summary>
        /// Public, so it can be called directly as well as through SearchCustomersCommand. It
        /// filters again without reloading from the service.
        /// </summary>
        public void SearchCustomers()
        {
            RaisePropertyChanged("FilteredCurrentCustomerAssignments");
            RaisePropertyChanged("FilteredPastCustomerAssignments");
        }
    }
}
