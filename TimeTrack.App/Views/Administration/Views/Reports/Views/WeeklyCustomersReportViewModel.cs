/*
 * Offers every customer from ICustomerService as a ListCollectionView for binding. AttendanceList
 * has no backing field: each read calls LoadData, which copies GetAll into a new list and wraps it
 * in a fresh view. Sorting or filtering set on one view is therefore not kept on the next read.
 * The parameterless constructor throws outside design mode.
 */
using System;
using System.Linq;
using System.Windows.Data;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CommonServiceLocator;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Views.Administration.Views.Reports.Views
{
    public class WeeklyCustomersReportViewModel : ViewModelBase
    {
        #region  // ========== Services ==========

        private readonly ICustomerService _customerService;
        #endregion

        #region  // ========== Properties ==========

        public ListCollectionView AttendanceList
        {
            get => LoadData();
            set => LoadData();
        }
        //--------------------------------------------

        #endregion

        //--------------------------------------------

        public WeeklyCustomersReportViewModel() : this(null)
        {
            if (!IsInDesignMode)
                throw new Exception("Use only for design mode!");
        }

        // One parameterized constructor defined to be used for regular use and for DI
        public WeeklyCustomersReportViewModel(ICustomerService customerService)
        {
            _customerService = customerService;
        }

        private ListCollectionView LoadData()
        {
            return new ListCollectionView(_customerService.GetAll().ToList());
        }
    }
}
