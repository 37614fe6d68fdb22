/*
 * Flat record of one assignment for export: its id, case id, status text, notes and two nullable
 * closure timestamps.
 */
using System;

namespace TimeTrack.Data.Models
{
    public class AssignmentExport
    {
        public int AssignmentId { get; set; }
        public int CSACaseId { get; set; }
        public string AssignmentStatus { get; set; }
        public string AssignmentNotes { get; set; }
        public DateTime? ClosureDate { get; set; }
        public DateTime? ClosureSet { get; set; }
    }
}
