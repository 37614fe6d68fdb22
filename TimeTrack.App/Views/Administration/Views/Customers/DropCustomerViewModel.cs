/*
 * Declares a view model with only an empty constructor, so it has no state, no commands and no
 * messenger registrations.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using TimeTrack.App.Services;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Views.Administration.Views.Customers
{
    public class DropCustomerViewModel : ViewModelBase
    {
        public DropCustomerViewModel()
        {
        }
    }
}
