/*
 * Records the Entity Framework Core model as of the latest migration; the migrations tooling
 * compares it with the current model to produce the next migration. BuildModel first declares each
 * entity's columns, key, indexes and table, then a second pass wires the foreign keys between
 * entities. Entities are named by string here, so renaming a model class without adding a
 * migration leaves this snapshot out of step with the code.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Migrations
{
    [DbContext(typeof(DataContext))]
    class DataContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            // The SQL Server identity strategy applies to each key marked ValueGeneratedOnAdd
            // below; keys without that marker must be supplied by whoever inserts the row.
            modelBuilder
                .HasAnnotation("ProductVersion", "1.1.2")
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("TimeTrack.Data.Models.AssignmentStatusCode", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Description");

                    b.HasKey("Id");

                    b.ToTable("AssignmentStatusCodes");
                });

            modelBuilder.Entity("TimeTrack.Data.Models.AttendanceStatusCode", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Description");

                    b.HasKey("Id");

                    b.ToTable("AttendanceStatusCodes");
                });

            // Customer.Id has no ValueGeneratedOnAdd, so each inserted customer must carry its own
            // Id, as must CustomerAssignment and Site.
            modelBuilder.Entity("TimeTrack.Data.Models.Customer", b =>
                {
                    b.Property<int>("Id");

                    b.Property<int>("CSACaseId");

                    b.Property<string>("FirstName");

                    b.Property<string>("LastName");

                    // A nullable decimal, so a customer can hold no incentive total, which is
                    // distinct from zero.
                    b.Property<decimal?>("YTDIncentiveTotal");

                    b.HasKey("Id");

                    b.ToTable("Customers");
                });

            modelBuilder.Entity("TimeTrack.Data.Models.CustomerAssignment", b =>
                {
                    b.Property<int>("Id");

                    b.Property<bool>("Active");

                    b.Property<string>("AssignmentDescription");

                    b.Property<int>("AssignmentStatusCodeId");

                    b.Property<string>("Comment");

                    b.Property<int>("CustomerId");

                    // EndDate and EndDateSet may be null, while StartDate and EstimatedEndDate are
                    // required columns.
                    b.Property<DateTime?>("EndDate");

                    b.Property<DateTime?>("EndDateSet");

                    b.Property<DateTime>("EstimatedEndDate");

                    b.Property<decimal>("RequiredHours");

                    b.Property<DateTime>("StartDate");

                    b.HasKey("Id");

                    // Each foreign key column gets an index, matching the relationships wired in
                    // the second pass.
                    b.HasIndex("AssignmentStatusCodeId");

                    b.HasIndex("CustomerId");

                    b.ToTable("CustomerAssignments");
                });

            modelBuilder.Entity("TimeTrack.Data.Models.CustomerAttendance", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    // AdditionalTime and LunchTime are non-null TimeSpan columns, so an unset
                    // value is stored as TimeSpan.Zero.
                    b.Property<TimeSpan>("AdditionalTime");

                    b.Property<DateTimeOffset>("AttendanceDate");

                    b.Property<int>("AttendanceStatusCodeId");

                    b.Property<DateTime?>("CheckIn");

                    b.Property<DateTime?>("CheckOut");

                    b.Property<string>("Comment");

                    b.Property<int>("CustomerAssignmentId");

                    // This optional second link to Customer sits alongside the one reached through
                    // CustomerAssignment and has no navigation property on this side.
                    b.Property<int?>("CustomerId");

                    b.Property<TimeSpan>("LunchTime");

                    b.Property<bool>("Validated");

                    b.HasKey("Id");

                    b.HasIndex("AttendanceStatusCodeId");

                    b.HasIndex("CustomerAssignmentId");

                    b.HasIndex("CustomerId");

                    b.ToTable("CustomerAttendances");
                });

            modelBuilder.Entity("TimeTrack.Data.Models.Employee", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Password");

                    b.Property<string>("Username");

                    b.HasKey("Id");

                    b.ToTable("Employees");
                });

            modelBuilder.Entity("TimeTrack.Data.Models.EmployeeSession", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("EmployeeId");

                    b.Property<DateTimeOffset>("SessionStart");

                    // SessionTerminate is nullable, so a session with no recorded end stores null.
                    b.Property<DateTimeOffset?>("SessionTerminate");

                    b.HasKey("Id");

                    b.HasIndex("EmployeeId");

                    b.ToTable("EmployeeSessions");
                });

            modelBuilder.Entity("TimeTrack.Data.Models.Site", b =>
                {
                    b.Property<int>("Id");

                    b.Property<string>("Name");

                    b.HasKey("Id");

                    // The table is named Site, in the singular, unlike every other table here.
                    b.ToTable("Site");
                });

            modelBuilder.Entity("TimeTrack.Data.Models.CustomerAssignment", b =>
                {
                    // With Cascade, deleting an AssignmentStatusCode deletes every assignment
                    // using it, and deleting a Customer deletes its assignments.
                    b.HasOne("TimeTrack.Data.Models.AssignmentStatusCode", "Status")
                        .WithMany()
                        .HasForeignKey("AssignmentStatusCodeId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("TimeTrack.Data.Models.Customer", "Customer")
                        .WithMany("Assignments")
                        .HasForeignKey("CustomerId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("TimeTrack.Data.Models.CustomerAttendance", b =>
                {
                    b.HasOne("TimeTrack.Data.Models.AttendanceStatusCode", "AttendanceStatusCode")
                        .WithMany()
                        .HasForeignKey("AttendanceStatusCodeId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Cascades chain from Customer to CustomerAssignment to CustomerAttendance, so
                    // removing a customer also removes the attendance reached through its
                    // assignments.
                    b.HasOne("TimeTrack.Data.Models.CustomerAssignment", "CustomerAssignment")
                        .WithMany("CustomerAttendances")
                        .HasForeignKey("CustomerAssignmentId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Unlike the other links, this one has a nullable key and declares no
                    // OnDelete, so it does not cascade explicitly.
                    b.HasOne("TimeTrack.Data.Models.Customer")
                        .WithMany("CustomerAttendances")
                        .HasForeignKey("CustomerId");
                });

            modelBuilder.Entity("TimeTrack.Data.Models.EmployeeSession", b =>
                {
                    // Deleting an Employee cascades to all of its sessions.
                    b.HasOne("TimeTrack.Data.Models.Employee", "Employee")
                        .WithMany("EmployeeSessions")
                        .HasForeignKey("EmployeeId")
                        .OnDelete(DeleteBehavior.Cascade);
                });
        }
    }
}
