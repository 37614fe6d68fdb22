/*
 * Holds a new and old selected date pair, both as plain DateTime values.
 */
using System;

namespace TimeTrack.App.Models
{
    public class UpdateSummaryStartDate
    {
        public DateTime NewSelectedDate { get; set; }
        public DateTime OldSelectedDate { get; set; }
    }
}
