/*
 * A read-only message naming the view model type of the page to switch to, along with the customer
 * id and the customer attendance id that page should open with.
 */
using System;

namespace TimeTrack.App.Services
{
    public class AdministrationPageChange
    {
        public Type ViewModelType { get; private set; }
        public int SelectedCustomerId { get; private set; }
        
        public int CustomerAttendanceId { get; private set; }

        public AdministrationPageChange(Type viewModelType, int selectedCustomerId, int customerAttendanceId)
        {
            ViewModelType = viewModelType;
            SelectedCustomerId = selectedCustomerId;
            CustomerAttendanceId = customerAttendanceId;
        }
    }
}
