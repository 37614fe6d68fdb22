/*
 * Pairs a result message with a list of assignments reported as exceptions.
 */
using System.Collections.Generic;
using TimeTrack.Data.Models;

namespace TimeTrack.App.Models
{
    public class ImportExportResultModel
    {
        public string Message { get; set; }
        public List<CustomerAssignment> AssignmentsExceptionList { get; set; }
    }
}
