/*
 * Seeds the database at startup by making sure the schema exists, then filling each lookup or
 * account table only when it is empty, so a second run adds no duplicates. Each block calls
 * SaveChanges on its own, so a failure partway leaves earlier blocks committed. The site table is
 * the exception: it is wiped and rewritten on every call. HashPassword produces the stored string
 * for the seeded account's password.
 */
using TimeTrack.Data.Models;
using System.Security.Cryptography;
using System;
using System.Linq;

namespace TimeTrack.Data
{
    public class DataInitializer
    {
        public static void Initialize(DataContext context)
        {
            // DataContext's constructor has already migrated the schema; this creates it from the
            // model only where none exists.
            context.Database.EnsureCreated();

            // This tests for any row at all, not for the admin row, so an existing employee of any
            // name skips the seed account.
            if (!context.Employees.Any())
            {
                // Only Username and Password are set; the model snapshot marks Employee.Id as
                // database-generated.
                var admin = new Employee()
                {
                    Username = "admin",
                    Password = HashPassword("timetracking"),
                };

                context.Employees.Add(admin);
                context.SaveChanges();
            }

            if (!context.AssignmentStatusCodes.Any())
            {
                // The Ids are fixed at 1 to 3, and CustomerAssignment.AssignmentStatusCodeId
                // refers to these values.
                var continueStatus = new AssignmentStatusCode()
                {
                    Id = 1,
                    Description = "Continue",
                };

                var completeStatus = new AssignmentStatusCode()
                {
                    Id = 2,
                    Description = "Complete",
                };

                var droppedStatus = new AssignmentStatusCode()
                {
                    Id = 3,
                    Description = "Dropped",
                };

                context.AssignmentStatusCodes.Add(continueStatus);
                context.AssignmentStatusCodes.Add(completeStatus);
                context.AssignmentStatusCodes.Add(droppedStatus);
                context.SaveChanges();
            }

            if (!context.AttendanceStatusCodes.Any())
            {
                // Nine attendance codes with fixed Ids 1 to 9, which
                // CustomerAttendance.AttendanceStatusCodeId refers to.
                var scheduled = new AttendanceStatusCode()
                {
                    Id = 1,
                    Description = "Scheduled",
                };

                var notScheduled = new AttendanceStatusCode()
                {
                    Id = 2,
                    Description = "Not-Scheduled",
                };


                var ncns = new AttendanceStatusCode()
                {
                    Id = 3,
                    Description = "No Call/No Show",
                };



                var sick = new AttendanceStatusCode()
                {
                    Id = 4,
                    Description = "Sick",
                };

                var medical = new AttendanceStatusCode()
                {
                    Id = 5,
                    Description = "Medical",
                };

                var appointment = new AttendanceStatusCode()
                {
                    Id = 6,
                    Description = "Appointment",
                };

                var workInterview = new AttendanceStatusCode()
                {
                    Id = 7,
                    Description = "Work/Interview",
                };

                var other = new AttendanceStatusCode()
                {
                    Id = 8,
                    Description = "Other",
                };

                var systemGenerated = new AttendanceStatusCode()
                {
                    Id = 9,
                    Description = "System Generated",
                };

                context.AttendanceStatusCodes.Add(scheduled);
                context.AttendanceStatusCodes.Add(notScheduled);
                context.AttendanceStatusCodes.Add(ncns);
                context.AttendanceStatusCodes.Add(sick);
                context.AttendanceStatusCodes.Add(medical);
                context.AttendanceStatusCodes.Add(appointment);
                context.AttendanceStatusCodes.Add(workInterview);
                context.AttendanceStatusCodes.Add(other);
                context.AttendanceStatusCodes.Add(systemGenerated);

                context.SaveChanges();
            }

            // This runs on every call, not only on an empty table: every existing site is deleted,
            // with one SaveChanges per row, before the single site below is written back.
            foreach (var site in context.Site.ToList())
            {
                context.Site.Remove(site);
                context.SaveChanges();
            }

            // Site.Id is not database-generated, so 106 must be given here; the delete loop above
            // keeps a rerun from inserting a duplicate key.
            Site gardedor = new Site { Id = 106, Name = "Gardedor" };
            context.Site.Add(gardedor);
            context.SaveChanges();

        }

        /// <summary>
        /// This stackoverflow answer rocks: http://stackoverflow.com/questions/4181198/how-to-hash-a-password
        /// </summary>
        private static string HashPassword(string password)
        {
            byte[] salt;
            // A fresh random 16-byte salt is drawn on each call, so hashing the same password
            // twice yields different strings.
            new RNGCryptoServiceProvider().GetBytes(salt = new byte[16]);

            // PBKDF2 with 10,000 iterations, from which 20 bytes of derived key are taken.
            var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 10000);
            byte[] hash = pbkdf2.GetBytes(20);

            // Stored layout is bytes 0–15 salt and bytes 16–35 hash. A checker must split at
            // offset 16 and rerun PBKDF2 with the same iteration count and length. The 36 bytes
            // encode to 48 Base64 characters.
            byte[] hashBytes = new byte[36];
            Array.Copy(salt, 0, hashBytes, 0, 16);
            Array.Copy(hash, 0, hashBytes, 16, 20);

            return Convert.ToBase64String(hashBytes);
        }
    }
}
