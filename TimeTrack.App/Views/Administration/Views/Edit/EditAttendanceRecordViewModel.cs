/*
 * Keeps the ICustomerAttendanceService given to its constructor and exposes no properties or
 * commands. The parameterless constructor, for designers, chains to it with a null service and
 * then throws unless in design mode.
 */
using GalaSoft.MvvmLight;
using CommonServiceLocator;
using System;
using Microsoft.Extensions.DependencyInjection;
using TimeTrack.Data.Services;
using TimeTrack.Data.Models;

namespace TimeTrack.App.Views.Administration.Views.Edit
{
    public class EditAttendanceRecordViewModel : ViewModelBase
    {
        private readonly ICustomerAttendanceService _customerAttendanceService;

        public EditAttendanceRecordViewModel() : this(null)
        {
            // Use for design mode data
            if (!IsInDesignMode)
                throw new Exception("Use only for design mode!");
        }

        public EditAttendanceRecordViewModel(ICustomerAttendanceService customerAttendanceService)
        {
            _customerAttendanceService = customerAttendanceService;


        }



    }
}
