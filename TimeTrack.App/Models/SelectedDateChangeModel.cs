/*
 * Carries a new and a previous selected date as two settable values.
 */
using System;

namespace TimeTrack.App.Models
{
    public class SelectedDateChangeModel
    {
        public DateTime NewSelectedDate { get; set; }
        public DateTime OldSelectedDate { get; set; }
    }
}
