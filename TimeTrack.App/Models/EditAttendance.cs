/*
 * Declares an empty class that has no members and carries no data.
 */
using TimeTrack.Data.Models;

namespace TimeTrack.App.Models
{
    public class EditAttendance
    {
    }
}
