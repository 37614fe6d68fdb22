/*
 * Checks an attendance record against rules tied to its status code and returns a result holding a
 * flag and a message for display. The checks run in a fixed order and stop at the first failure.
 * First comes the additional-time comment check. Next is a status-specific check on whether
 * check-in and check-out are present. Last is a check that check-in is not later than check-out. A
 * status of Unknown skips the last step and passes outright.
 */
using System;
using TimeTrack.App.Models;
using AttendanceStatus = TimeTrack.Data.Enums.AttendanceStatus;

namespace TimeTrack.App.Services
{
    public class ValidationService : IValidationService
    {
        /// <summary>
        /// customerAttendance must not be null, because its members are read without a guard. Every
        /// path sets both Validated and Message before returning.
        /// </summary>
        public ValidationModel ValidateAttendance(Data.Models.CustomerAttendance customerAttendance)
        {
            ValidationModel validationModel = new ValidationModel();

            // This check runs before any status logic, so a record with extra time and no comment
            // fails whatever its times are. For example, 15 minutes of additional time with an
            // empty comment fails here, while zero passes; a comment of only spaces counts as
            // present.
            if(customerAttendance.AdditionalTime > TimeSpan.Zero && String.IsNullOrEmpty(customerAttendance.Comment))
            {
                validationModel.Validated = false;
                validationModel.Message = "Comment is required when Additional Time has been added.";
                return validationModel;
            }

            switch(customerAttendance.AttendanceStatusCodeId)
            {
                // A worked record must have both times. If either is missing it fails here and
                // never reaches the order check.
                case (int)AttendanceStatus.Worked:
                    if (customerAttendance.CheckIn == null || customerAttendance.CheckOut == null)
                    {
                        validationModel.Validated = false;
                        validationModel.Message = "Check In and Check Out times are required to validate.";
                        return validationModel;
                    }
                    break;
                // Cancelled, Absent, Scheduled, Rescheduled, Sick Leave and Unscheduled each fail
                // if either time is set. When both times are empty, the order check after the
                // switch compares two missing values, which yields false, so the record passes.
                case (int)AttendanceStatus.Cancelled:
                    if (customerAttendance.CheckIn != null || customerAttendance.CheckOut != null)
                    {
                        validationModel.Validated = false;
                        validationModel.Message = "Customer has Check In or Check Out time set. Status should be set to 'Scheduled'.";
                        return validationModel;
                    }
                    break;
                case (int)AttendanceStatus.Absent:
                    if (customerAttendance.CheckIn != null || customerAttendance.CheckOut != null)
                    {
                        validationModel.Validated = false;
                        validationModel.Message = "Customer has Check In or Check Out time set. Status should be set to 'Scheduled'.";
                        return validationModel;
                    }
                    break;
                case (int)AttendanceStatus.Scheduled:
                    if (customerAttendance.CheckIn != null || customerAttendance.CheckOut != null)
                    {
                        validationModel.Validated = false;
                        validationModel.Message = "Customer has Check In or Check Out time set. Status should be set to 'Scheduled'.";
                        return validationModel;
                    }
                    break;
                case (int)AttendanceStatus.Rescheduled:
                    if (customerAttendance.CheckIn != null || customerAttendance.CheckOut != null)
                    {
                        validationModel.Validated = false;
                        validationModel.Message = "Customer has Check In or Check Out time set. Status should be set to 'Scheduled'.";
                        return validationModel;
                    }
                    break;
                case (int)AttendanceStatus.SickLeave:
                    if (customerAttendance.CheckIn != null || customerAttendance.CheckOut != null)
                    {
                        validationModel.Validated = false;
                        validationModel.Message = "Customer has Check In or Check Out time set. Status should be set to 'Scheduled'.";
                        return validationModel;
                    }
                    break;
                case (int)AttendanceStatus.Unscheduled:
                    if (customerAttendance.CheckIn != null || customerAttendance.CheckOut != null)
                    {
                        validationModel.Validated = false;
                        validationModel.Message = "Customer has Check In or Check Out time set. Status should be set to 'Scheduled'.";
                        return validationModel;
                    }
                    break;
                // Unknown passes at once with a null message and skips the order check even when
                // times are set.
                case (int)AttendanceStatus.Unknown:
                    validationModel.Validated = true;
                    validationModel.Message = null;
                    return validationModel;
                // A status code that matches no named case still gets the order check, repeating
                // the steps below the switch.
                default:
                    if (customerAttendance.CheckIn > customerAttendance.CheckOut)
                    {
                        validationModel.Validated = false;
                        validationModel.Message = "Please double check the In/Out times to make sure they are correct.";
                        return validationModel;
                    }
                    else
                    {
                        validationModel.Validated = true;
                        validationModel.Message = "Passed validation!";
                        return validationModel;
                    }
            }

            // Only statuses whose presence check passed reach this line. Equal times pass because
            // the test is strictly greater, but a check-in of 09:00 with a check-out of 08:30
            // fails.
            if (customerAttendance.CheckIn > customerAttendance.CheckOut)
            {
                validationModel.Validated = false;
                validationModel.Message = "Please double check the In/Out times to make sure they are correct.";
                return validationModel;
            }
            else
            {
                validationModel.Validated = true;
                validationModel.Message = "Passed validation!";
                return validationModel;
            }
        }
    }
}
