/*
 * EF Core context over a SQLite file in the common application-data folder; constructing it
 * applies pending migrations, which triggers OnConfiguring to create the folder and open the
 * connection. It exposes one set per entity, makes the ids of customers, assignments, sites and
 * both status-code tables caller-assigned, ties each attendance to a required assignment with
 * cascading delete, and stores every DateTimeOffset as a string.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Metadata;
using System;
using System.IO;
using System.Data.SqlClient;

namespace TimeTrack.Data.Models
{
    public class DataContext : DbContext
    {
        /// <summary>
        /// Migrates on every construction; a migration failure is thrown to the caller, so no
        /// context opens on an outdated schema.
        /// </summary>
        public DataContext() {
            Database.Migrate();
        }
        public DbSet<Customer> Customers { get; set; }                
        public DbSet<CustomerAttendance> CustomerAttendances { get; set; }
        public DbSet<CustomerAssignment> CustomerAssignments { get; set; }
        public DbSet<Employee> Employees { get; set; }        
        public DbSet<AssignmentStatusCode> AssignmentStatusCodes { get; set; }
        public DbSet<AttendanceStatusCode> AttendanceStatusCodes { get; set; }
        public DbSet<EmployeeSession> EmployeeSessions { get; set; }
        public DbSet<Site> Site { get; set; }
        
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // These keys are never generated, so callers must set Id before adding; two new rows
            // left at Id 0 collide in the change tracker.
            modelBuilder.Entity<Customer>().Property(x => x.Id).ValueGeneratedNever();
            modelBuilder.Entity<CustomerAssignment>().Property(x => x.Id).ValueGeneratedNever();
            modelBuilder.Entity<Site>().Property(x => x.Id).ValueGeneratedNever();
            modelBuilder.Entity<AssignmentStatusCode>().Property(x => x.Id).ValueGeneratedNever();
            modelBuilder.Entity<AttendanceStatusCode>().Property(x => x.Id).ValueGeneratedNever();

            // Required link with cascade: every attendance needs an existing assignment, and
            // deleting an assignment deletes its attendances.
            modelBuilder.Entity<CustomerAttendance>()
                .HasOne(x => x.CustomerAssignment)
                .WithMany(c => c.CustomerAttendances)
                .IsRequired()
                .OnDelete(DeleteBehavior.Cascade);

            // Declares the same relationship from the assignment side with matching settings, so
            // both ends agree.
            modelBuilder.Entity<CustomerAssignment>()
                .HasMany(x => x.CustomerAttendances)
                .WithOne(c => c.CustomerAssignment)
                .IsRequired()
                .OnDelete(DeleteBehavior.Cascade);

        }

        protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
        {
            // SQLite stores DateTimeOffset as TEXT; mapped as text it can be ordered and compared.
            configurationBuilder.Properties<DateTimeOffset>().HaveConversion<string>();
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // SQLite creates the database file but not missing folders, so the folder is made
            // first; CreateDirectory does nothing when it already exists.
            Directory.CreateDirectory($@"{folder}\SCWDTimeTracker");

            SqliteConnection connection = new SqliteConnection(
                        new SqliteConnectionStringBuilder()
                        {
                            DataSource = $@"{folder}\SCWDTimeTracker\tt.db"                                                        
                        }.ToString());

            optionsBuilder.UseSqlite(connection);
            // The snapshot marks the status-code keys as generated and the model does not; that
            // difference alone must not stop Migrate.
            optionsBuilder.ConfigureWarnings(w => w.Ignore(RelationalEventId.PendingModelChangesWarning));
        }
    }
}
