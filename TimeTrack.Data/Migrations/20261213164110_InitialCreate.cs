/*
 * Builds the SQLite schema for the DataContext model, and Down removes it again. Up first creates
 * the five tables that reference nothing (both status code tables, customers, employees, site),
 * then the tables whose foreign keys point at them, so every referenced table exists before its
 * constraint; the indexes on the foreign key columns come last. Only employees, sessions and
 * attendance rows get SQLite Autoincrement ids; the other keys carry no such annotation. Dates,
 * time spans and decimals are stored as TEXT and booleans as INTEGER, as EF Core's SQLite provider
 * maps them. Down drops each referencing table before the tables it references.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using TimeTrack.Data.Models;

namespace TimeTrack.Data.Migrations
{
    /// <summary>
    /// Creates the tables, keys, indexes and foreign keys of the model that
    /// DataContextModelSnapshot records.
    /// </summary>
    [DbContext(typeof(DataContext))]
    [Migration("20261213164110_InitialCreate")]
    public class InitialCreate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Lookup table of assignment status codes; Id has no Autoincrement annotation, so
            // every row is inserted with an Id the caller supplies.
            migrationBuilder.CreateTable(
                name: "AssignmentStatusCodes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AssignmentStatusCodes", x => x.Id);
                });

            // Lookup table of attendance status codes; the seeder fills it (nine rows, per the
            // data tests), and each attendance row must point at one of them.
            migrationBuilder.CreateTable(
                name: "AttendanceStatusCodes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AttendanceStatusCodes", x => x.Id);
                });

            // Customer Id is supplied by the caller and sits beside a separate CSACaseId;
            // YTDIncentiveTotal is the table's only nullable number.
            migrationBuilder.CreateTable(
                name: "Customers",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false),
                    CSACaseId = table.Column<int>(type: "INTEGER", nullable: false),
                    LastName = table.Column<string>(type: "TEXT", nullable: true),
                    FirstName = table.Column<string>(type: "TEXT", nullable: true),
                    YTDIncentiveTotal = table.Column<decimal>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Customers", x => x.Id);
                });

            // Employees keep Username and Password as nullable TEXT; the login tests look up the
            // seeded employee by Username.
            migrationBuilder.CreateTable(
                name: "Employees",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Username = table.Column<string>(type: "TEXT", nullable: true),
                    Password = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Employees", x => x.Id);
                });

            // Site has a supplied Id; the seeded row's Id (106) is what prefixes customer ids in
            // the attendance export.
            migrationBuilder.CreateTable(
                name: "Site",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Site", x => x.Id);
                });

            // Each assignment ties one customer to one assignment status code; StartDate,
            // EstimatedEndDate and RequiredHours are required, while EndDate, EndDateSet and
            // Comment may stay null until the assignment ends. Active is an INTEGER 0/1 flag.
            migrationBuilder.CreateTable(
                name: "CustomerAssignments",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false),
                    AssignmentDescription = table.Column<string>(type: "TEXT", nullable: true),
                    CustomerId = table.Column<int>(type: "INTEGER", nullable: false),
                    StartDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    AssignmentStatusCodeId = table.Column<int>(type: "INTEGER", nullable: false),
                    Comment = table.Column<string>(type: "TEXT", nullable: true),
                    EndDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EndDateSet = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EstimatedEndDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    RequiredHours = table.Column<decimal>(type: "TEXT", nullable: false),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CustomerAssignments", x => x.Id);
                    // Cascade: deleting an assignment status code deletes every assignment that
                    // uses it, and through the attendance cascade below, their attendance rows
                    // too.
                    table.ForeignKey(
                        name: "FK_CustomerAssignments_AssignmentStatusCodes_AssignmentStatusCodeId",
                        column: x => x.AssignmentStatusCodeId,
                        principalTable: "AssignmentStatusCodes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a customer likewise deletes all of that customer's assignments, and
                    // with them their attendance records.
                    table.ForeignKey(
                        name: "FK_CustomerAssignments_Customers_CustomerId",
                        column: x => x.CustomerId,
                        principalTable: "Customers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // SessionStart and SessionTerminate are string columns rather than DateTime ones; a
            // null SessionTerminate marks a session that is still open, which is what the session
            // tests count.
            migrationBuilder.CreateTable(
                name: "EmployeeSessions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    EmployeeId = table.Column<int>(type: "INTEGER", nullable: false),
                    SessionStart = table.Column<string>(type: "TEXT", nullable: false),
                    SessionTerminate = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EmployeeSessions", x => x.Id);
                    // Deleting an employee deletes all of that employee's sessions.
                    table.ForeignKey(
                        name: "FK_EmployeeSessions_Employees_EmployeeId",
                        column: x => x.EmployeeId,
                        principalTable: "Employees",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Every attendance row needs an assignment, while CustomerId may be null;
            // AttendanceDate is a string column, CheckIn and CheckOut are nullable, and
            // AdditionalTime, LunchTime and Validated are required.
            migrationBuilder.CreateTable(
                name: "CustomerAttendances",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CustomerId = table.Column<int>(type: "INTEGER", nullable: true),
                    CustomerAssignmentId = table.Column<int>(type: "INTEGER", nullable: false),
                    AttendanceDate = table.Column<string>(type: "TEXT", nullable: false),
                    CheckIn = table.Column<DateTime>(type: "TEXT", nullable: true),
                    CheckOut = table.Column<DateTime>(type: "TEXT", nullable: true),
                    AdditionalTime = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    LunchTime = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    AttendanceStatusCodeId = table.Column<int>(type: "INTEGER", nullable: false),
                    Comment = table.Column<string>(type: "TEXT", nullable: true),
                    Validated = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CustomerAttendances", x => x.Id);
                    // Deleting an attendance status code deletes every attendance row that carries
                    // it.
                    table.ForeignKey(
                        name: "FK_CustomerAttendances_AttendanceStatusCodes_AttendanceStatusCodeId",
                        column: x => x.AttendanceStatusCodeId,
                        principalTable: "AttendanceStatusCodes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting an assignment deletes its attendance rows; this is the link through
                    // which the customer and assignment-status cascades reach this table.
                    table.ForeignKey(
                        name: "FK_CustomerAttendances_CustomerAssignments_CustomerAssignmentId",
                        column: x => x.CustomerAssignmentId,
                        principalTable: "CustomerAssignments",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // No onDelete is given, so this link itself doesn't cascade; a deleted
                    // customer's attendance rows still go by way of the assignment cascade.
                    table.ForeignKey(
                        name: "FK_CustomerAttendances_Customers_CustomerId",
                        column: x => x.CustomerId,
                        principalTable: "Customers",
                        principalColumn: "Id");
                });

            // One index per foreign key column, so lookups and cascading deletes by parent id
            // don't scan the whole child table.
            migrationBuilder.CreateIndex(
                name: "IX_CustomerAssignments_AssignmentStatusCodeId",
                table: "CustomerAssignments",
                column: "AssignmentStatusCodeId");

            migrationBuilder.CreateIndex(
                name: "IX_CustomerAssignments_CustomerId",
                table: "CustomerAssignments",
                column: "CustomerId");

            migrationBuilder.CreateIndex(
                name: "IX_CustomerAttendances_AttendanceStatusCodeId",
                table: "CustomerAttendances",
                column: "AttendanceStatusCodeId");

            migrationBuilder.CreateIndex(
                name: "IX_CustomerAttendances_CustomerAssignmentId",
                table: "CustomerAttendances",
                column: "CustomerAssignmentId");

            migrationBuilder.CreateIndex(
                name: "IX_CustomerAttendances_CustomerId",
                table: "CustomerAttendances",
                column: "CustomerId");

            migrationBuilder.CreateIndex(
                name: "IX_EmployeeSessions_EmployeeId",
                table: "EmployeeSessions",
                column: "EmployeeId");
        }

        /// <summary>
        /// Reverses Up: every table holding a foreign key is dropped before each table it points
        /// to, and the data goes with the tables.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Attendance rows reference three other tables, so they go first.
            migrationBuilder.DropTable(
                name: "CustomerAttendances");

            // Sessions depend only on Employees, which is dropped further down.
            migrationBuilder.DropTable(
                name: "EmployeeSessions");

            migrationBuilder.DropTable(
                name: "Site");

            migrationBuilder.DropTable(
                name: "AttendanceStatusCodes");

            // Assignments go only after the attendance rows that referenced them and before their
            // own status code and customer parents.
            migrationBuilder.DropTable(
                name: "CustomerAssignments");

            migrationBuilder.DropTable(
                name: "Employees");

            migrationBuilder.DropTable(
                name: "AssignmentStatusCodes");

            // Customers go last, since both assignments and attendance rows referenced them.
            migrationBuilder.DropTable(
                name: "Customers");
        }
    }
}
