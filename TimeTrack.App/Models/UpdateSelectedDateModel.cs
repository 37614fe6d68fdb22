/*
 * Carries the new and old selected date as a pair of plain DateTime values.
 */
using System;

namespace TimeTrack.App.Models
{
    public class UpdateSelectedDateModel
    {
        public DateTime NewSelectedDate { get; set; }
        public DateTime OldSelectedDate { get; set; }
    }
}
