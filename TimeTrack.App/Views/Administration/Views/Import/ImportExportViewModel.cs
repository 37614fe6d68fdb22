/*
 * Drives the import and export screen: three commands hand work to ImportExportService and show
 * the text it returns in ImportExportMessage. Both exports use the selected date range, which
 * starts at seven days before today and ends today. Import also fills CustomerAssignments with the
 * assignments the import result lists as exceptions. The parameterless constructor chains with a
 * null service and throws outside design mode.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommonServiceLocator;
using TimeTrack.App.Models;
using TimeTrack.App.Services;
using TimeTrack.Data.Models;

namespace TimeTrack.App.Views.Administration.Views.Import
{
    public class ImportExportViewModel : ViewModelBase
    {
        private readonly ImportExportService _importExportService;

        private string _importExportMessage { get; set; }
        /// <summary>
        /// Range bounds passed to both exports; the constructor assigns these fields directly, so
        /// the initial values raise no change.
        /// </summary>
        private DateTime _selectedStartDate;
        private DateTime _selectedEndDate;
        private ObservableCollection<CustomerAssignment> _customerAssignments;

        // Commands
        public RelayCommand ImportCustomersCommand { get; private set; }
        public RelayCommand ExportDataCommand { get; set; }

        public RelayCommand ExportDataForPrintCommand { get; set; }

        public ObservableCollection<CustomerAssignment> CustomerAssignments
        {
            get => _customerAssignments;
            set
            {
                if (_customerAssignments == value)
                    return;

                _customerAssignments = value;
                RaisePropertyChanged();
            }
        }

        public string ImportExportMessage
        {
            get => _importExportMessage;
            set
            {
                if (_importExportMessage == value)
                    return;

                _importExportMessage = value;
                RaisePropertyChanged();
            }
        }

        public DateTime SelectedStartDate
        {
            get => _selectedStartDate;
            set
            {
                if (_selectedStartDate == value)
                    return;

                _selectedStartDate = value;
                RaisePropertyChanged();
            }
        }
        public DateTime SelectedEndDate
        {
            get => _selectedEndDate;
            set
            {
                if (_selectedEndDate == value)
                    return;

                _selectedEndDate = value;
                RaisePropertyChanged();
            }
        }

        public ImportExportViewModel() : this(null)
        {
            if (!IsInDesignMode)
                throw new Exception("Use only for design mode!");
        }

        // One parameterized constructor defined to be used for regular use and for DI
        public ImportExportViewModel(ImportExportService importExportService)
        {
            // Both dates are at midnight: start is seven days before today and end is today, e.g.
            // a Thursday today gives the previous Thursday through this Thursday.
            _selectedStartDate = DateTime.Now.Date.AddDays(-7);
            _selectedEndDate = DateTime.Now.Date;
            _importExportService = importExportService;
            // Commands
            ImportCustomersCommand = new RelayCommand(ImportCustomers);
            ExportDataCommand= new RelayCommand(ExportData);
            ExportDataForPrintCommand = new RelayCommand(ExportDataForPrint);


        }

        private void ExportData()
        {
            // Clearing first makes the setter raise a change even when the service returns the
            // same text as last time, since equal values are skipped.
            ImportExportMessage = "";
            ImportExportMessage = _importExportService.Export(_selectedStartDate, _selectedEndDate);
        }

        private void ExportDataForPrint()
        {
            ImportExportMessage = "";
            ImportExportMessage = _importExportService.ExportPrintReport(_selectedStartDate, _selectedEndDate);
        }

        private void ImportCustomers()
        {
            ImportExportMessage="";
            var result = _importExportService.Import();
            ImportExportMessage = result.Message;
            // A null or empty exception list yields an empty collection, so the bound list is
            // cleared rather than keeping a previous import's rows; each import sets a new
            // collection, which always raises a change.
            CustomerAssignments = result.AssignmentsExceptionList == null || result.AssignmentsExceptionList.Count < 1 ? new ObservableCollection<CustomerAssignment>(new List<CustomerAssignment>()) 
                : new ObservableCollection<CustomerAssignment>(result.AssignmentsExceptionList);
        }
    }
}
