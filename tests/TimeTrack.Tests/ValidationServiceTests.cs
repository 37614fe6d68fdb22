/*
 * Checks ValidationService.ValidateAttendance on single attendances: each case builds one
 * attendance from a status, optional check-in and check-out times, extra minutes and a comment,
 * then compares the validation flag and message exactly.
 */
using System;
using TimeTrack.App.Services;
using TimeTrack.Data.Enums;
using TimeTrack.Data.Models;
using Xunit;

namespace TimeTrack.Tests
{
    public class ValidationServiceTests
    {
        private static readonly DateTime Nine = new DateTime(2026, 3, 2, 9, 0, 0);
        private static readonly DateTime Five = new DateTime(2026, 3, 2, 17, 0, 0);

        /// <summary>
        /// Returns a tuple so that one Assert.Equal checks both the flag and the message text.
        /// </summary>
        private static (bool, string) Validate(AttendanceStatus status, DateTime? checkIn, DateTime? checkOut, int extraMinutes = 0, string comment = null)
        {
            var result = new ValidationService().ValidateAttendance(new CustomerAttendance
            {
                AttendanceStatusCodeId = (int)status,
                CheckIn = checkIn,
                CheckOut = checkOut,
                AdditionalTime = TimeSpan.FromMinutes(extraMinutes),
                Comment = comment
            });
            return (result.Validated, result.Message);
        }

        [Fact]
        public void AdditionalTimeWithoutCommentFailsBeforeAnyStatusRule()
        {
            // Worked with no times would fail the time rule, yet the comment message comes back,
            // so the comment check runs first.
            Assert.Equal((false, "Comment is required when Additional Time has been added."), Validate(AttendanceStatus.Worked, null, null, 15));
            Assert.True(Validate(AttendanceStatus.Worked, Nine, Five, 15, "stayed late").Item1);
        }

        [Fact]
        public void WorkedNeedsBothTimesInOrder()
        {
            Assert.Equal((false, "Check In and Check Out times are required to validate."), Validate(AttendanceStatus.Worked, Nine, null));
            // Five before Nine is a check-out earlier than the check-in.
            Assert.Equal((false, "Please double check the In/Out times to make sure they are correct."), Validate(AttendanceStatus.Worked, Five, Nine));
            Assert.Equal((true, "Passed validation!"), Validate(AttendanceStatus.Worked, Nine, Five));
        }

        [Fact]
        public void NoTimeStatusWithATimeFailsAndUnknownPasses()
        {
            Assert.Equal((false, "Customer has Check In or Check Out time set. Status should be set to 'Scheduled'."), Validate(AttendanceStatus.Absent, Nine, null));
            Assert.True(Validate(AttendanceStatus.Absent, null, null).Item1);
            // Unknown passes with a null message even though its times are reversed.
            Assert.Equal((true, null), Validate(AttendanceStatus.Unknown, Five, Nine));
        }
    }
}
