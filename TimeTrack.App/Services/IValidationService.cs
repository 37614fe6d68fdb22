/*
 * Declares one check that turns an attendance record into a pass/fail result with a message.
 */
using TimeTrack.App.Models;
using TimeTrack.Data.Models;

namespace TimeTrack.App.Services
{
    public interface IValidationService
    {
        ValidationModel ValidateAttendance(CustomerAttendance customerAttendance);
    }
}
