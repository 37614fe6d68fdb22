/*
 * Moves data between the data services and files the user picks in file dialogs. Import reads one
 * CSV of assignments into a DataTable of strings. For each row, it looks up or builds the
 * customer, deactivates that customer's stored assignments, then adds or reactivates the row's
 * assignment. Rows that cannot be saved are collected into the result. Export writes the
 * attendances and then the assignments for a date range to two pipe-delimited files, one after the
 * other. ExportPrintReport turns the weekly report into an .xlsx sheet through ToDataTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TimeTrack.App.Models;
using TimeTrack.Data.Models;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Services
{
    public class ImportExportService
    {
        private readonly ICustomerService _customerService;
        private readonly ICustomerAttendanceService _customerAttendanceService;
        private readonly ICustomerAssignmentService _customerAssignmentService;
        
        /// <summary>
        /// Import uses the customer and assignment services, Export uses the attendance and
        /// assignment services, and ExportPrintReport uses only the attendance service.
        /// </summary>
        public ImportExportService(ICustomerService customerService, ICustomerAttendanceService customerAttendanceService, ICustomerAssignmentService customerAssignmentService)
        {
            _customerService = customerService;
            _customerAttendanceService = customerAttendanceService;
            _customerAssignmentService = customerAssignmentService;
        }

        /// <summary>
        /// Message is always set. AssignmentsExceptionList is set only once the file has been read,
        /// and it holds the assignments that were not saved. Rows are handled in file order and
        /// each one is saved as it is reached, so rows before a failing one stay saved.
        /// </summary>
        public ImportExportResultModel Import()
        {
            var exceptionAssignments = new List<CustomerAssignment>();
            var results = new ImportExportResultModel();
            
            // Upload file
            // open explorer 
            var openFileDialog = new Microsoft.Win32.OpenFileDialog()
            {
                Filter = "CSV Files (*.csv)|*.csv"
            };
            var result = openFileDialog.ShowDialog();
            // A cancelled dialog returns false, which ends the import before any file is read.
            if (result == false)
            {
                results.Message = "Unable to open Explorer.";
                return results;
            }
            // get file names
            string[] files = openFileDialog.FileNames;
            if (files.Length > 1)
            {
                results.Message = "More than one file was selected. Please select one file to proceed.";
                return results;
            }
            // get file data
            var csvFilePathName = files[0];
            // The whole file is read into memory. The first line must be the header, and its field
            // count fixes the table's column count.
            var lines = File.ReadAllLines(csvFilePathName);
            // The header is split on bare commas with no quote handling, so only the data rows
            // below may contain quoted commas.
            var csvHeader = lines[0].Split(',');
            var lenHeader = csvHeader.GetLength(0);
            var csvData = new DataTable();
            // add dynamic number of columns
            for (var i = 0; i < lenHeader; i++)
            {
                // Names are lowercased, so "Name" and "name" both become "name" and the second
                // Columns.Add throws. Later code reads columns by index, never by these names.
                csvData.Columns.Add(csvHeader[i].ToLower(), typeof(string));
            }
            // add dynamic number of rows
            for (var i = 1; i < lines.GetLength(0); i++)
            {
                var nullOrWhiteSpace = string.IsNullOrWhiteSpace(lines[i]);
                // Skips rows made only of delimiters, e.g. ",,,,", treated as blank spreadsheet
                // lines.
                var emptyDataLine = Regex.IsMatch(lines[i], @"^[\s,]*$");
                if (nullOrWhiteSpace || emptyDataLine) continue;
                // A quoted field may hold commas; a row shorter than the header leaves the missing
                // columns empty.
                var lineData = new TextFieldParser(new StringReader(lines[i])) { Delimiters = new[] { "," }, HasFieldsEnclosedInQuotes = true, TrimWhiteSpace = false }.ReadFields();
                var data = csvData.NewRow();
                // Fields beyond the header's count are dropped. Cells left unset stay DBNull,
                // whose ToString gives an empty string, so their parses below fail.
                for (var j = 0; j < lenHeader && j < lineData.Length; j++)
                {
                    data[j] = lineData[j];
                }
                csvData.Rows.Add(data);
            }
            // Column layout: 0 assignment id, 1 description, 2 customer id, 3 last name, 4 first
            // name, 5 case id, 6 YTD incentive total, 7 start, 8 estimated end, 9 hours.
            foreach (DataRow row in csvData.Rows)
            {
                // Failed parses leave 0 (or no date), which the checks below send to the exception
                // list.
                int.TryParse(row[2].ToString(), out int customerId);
                int.TryParse(row[5].ToString(), out int caseId);
                int.TryParse(row[0].ToString(), out int assignmentId);
                // row[9] is the highest index read, so the header needs at least ten columns or
                // these reads throw. Parsing uses the current culture: under a culture with comma
                // thousands separators, "$1,250.50" in column 6 becomes 1250.50 once the "$" is
                // removed.
                decimal.TryParse(row[9].ToString(), out decimal assignmentCompletedHours);
                // Reads column 6, the YTD incentive total, stripped of "$".
                decimal.TryParse(Convert.ToString(row[6]).Replace("$", string.Empty), out decimal incentiveTotal);
                // The success flags are kept because a failed date parse leaves DateTime.MinValue,
                // which only the new-assignment check below rejects.
                var startDateRead = DateTime.TryParse(row[7].ToString(), out DateTime startDate);
                var estimatedEndDateRead = DateTime.TryParse(row[8].ToString(), out DateTime estimatedEndDate);
                
                // Load file and update the database
                // update customer
                var customer = _customerService.GetById(customerId);
                // A customer that is not found is built from columns 3 to 6 and never saved
                // directly here; it is only attached to a new assignment. A customer that is found
                // is used unchanged, so the row's names, case id and total are ignored for it.
                if (customer == null)
                {
                    customer = new Customer()
                    {
                        Id = customerId,
                        LastName = row[3].ToString(),
                        FirstName = row[4].ToString(),
                        CSACaseId = caseId,
                        YTDIncentiveTotal = incentiveTotal
                    };
                }
                // update assignment
                // update all assignments to inactive first
                var assignments = _customerAssignmentService.GetAllByCustomerId(customerId);
                // Every stored assignment of the customer is set inactive and saved one by one
                // before this row's assignment is handled. After this row, only the assignment it
                // adds or reactivates can be active.
                foreach (var eachAssignment in assignments)
                {
                    eachAssignment.Active = false;
                    _customerAssignmentService.Update(eachAssignment);
                }
                // insert/update assignments
                var assignment = _customerAssignmentService.GetById(assignmentId);
                // When no assignment with this id is stored, a new one is built from the row. It
                // is added only if all three ids parsed to non-zero values and both dates parsed.
                // Otherwise, or if Add throws, it goes to the exception list unsaved.
                if (assignment == null)
                {
                    assignment = new CustomerAssignment()
                    {
                        Id = assignmentId,
                        AssignmentDescription = row[1].ToString(),
                        StartDate = startDate,
                        EstimatedEndDate = estimatedEndDate,
                        RequiredHours = assignmentCompletedHours,
                        Customer = customer,
                        AssignmentStatusCodeId = 1,
                        Active = true
                    };
                    
                    // check for nulls (i.e customer or case with not record to upload may break the insert
                    if (customerId == 0 || caseId == 0 || assignmentId == 0 || !startDateRead || !estimatedEndDateRead)
                    {
                        exceptionAssignments.Add(assignment);
                    }
                    else
                    {
                        // Any exception from Add is swallowed and the assignment recorded instead,
                        // so one bad row does not stop the rest of the file.
                        try
                        {
                            _customerAssignmentService.Add(assignment);
                        }
                        catch (Exception)
                        {
                            exceptionAssignments.Add(assignment);
                        }
                    }
                }
                else
                {
                    // because this file should always have the latest assignments, we can replace anything with
                    // same Id or is bigger than Id on database
                    if (assignment.Id <= assignmentId)
                    {
                        // For a stored assignment, only Active and RequiredHours are taken from
                        // the row. The description and dates stay as stored, which is why the
                        // check below does not look at the date flags.
                        assignment.Active = true;
                        assignment.RequiredHours = assignmentCompletedHours;
                    }
                    
                    // check for nulls (i.e customer or case with not record to upload may break the insert
                    if (customerId == 0 || caseId == 0 || assignmentId == 0)
                    {
                        exceptionAssignments.Add(assignment);
                    }
                    else
                    {
                        try
                        {
                            _customerAssignmentService.Update(assignment);
                        }
                        catch (Exception)
                        {
                            exceptionAssignments.Add(assignment);
                        }
                    }
                }
            }
            // Both branches attach the list; it is empty when every row was saved.
            if (exceptionAssignments.Count > 0)
            {
                results.Message = "File was partially uploaded.";
                results.AssignmentsExceptionList = exceptionAssignments;
                return results;
            }
            else
            {
                results.Message = "File was uploaded successfully!";
                results.AssignmentsExceptionList = exceptionAssignments;
                return results;
            }
        }

        /// <summary>
        /// Each record becomes one line of property values joined by "|", with no header row. The
        /// attendance file is written before the second dialog opens, so cancelling or failing at
        /// the second step leaves the first file in place. Returns "Exported!" or the message of
        /// the first failure.
        /// </summary>
        public string Export(DateTime startDate, DateTime endDate)
        {
            var attendances = _customerAttendanceService.GetAllForExport(startDate, endDate);
            var resultAttendances = new StringBuilder();
            foreach (var attendance in attendances)
            {
                // Columns come from the runtime type's public properties through reflection, so
                // adding a property to the exported type adds a field to every line.
                var properties = attendance.GetType().GetProperties();
                for (var i = 0; i < properties.Length; i++)
                {
                    var property = properties[i].GetValue(attendance, null);
                    // Each value is cleaned so it stays one field on one line: CRLF becomes a
                    // space, backslash becomes "-" and "|" becomes ";", with trimming after each
                    // step. Example: "a|b\r\nc" becomes "a;b c". A null value appends nothing,
                    // leaving an empty field.
                    property = property?.ToString().Replace("\r\n", " ").Trim();
                    property = property?.ToString().Replace(@"\", "-").Trim();
                    property = property?.ToString().Replace("|", ";").Trim();
                    resultAttendances.Append(property);
                    // The separator goes only between values, so a record with five properties
                    // yields four pipes.
                    if (i < properties.Length - 1) resultAttendances.Append("|");
                }
                resultAttendances.Append(Environment.NewLine);
            }
            
            // The .csv filter only sets the file type offered; the contents are pipe-delimited.
            var saveFileDialogAttendance = new SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = "CSV File (*.csv)|*.csv"
            };
            if (saveFileDialogAttendance.ShowDialog() != true) return "Unable to open File Explorer!";
            
            try
            {
                // Write errors are returned as the exception's message rather than thrown.
                // WriteAllText replaces any existing file with that name.
                File.WriteAllText(saveFileDialogAttendance.FileName, resultAttendances.ToString());
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            
            // export the second file
            var assignments = _customerAssignmentService.GetAllForExport(startDate, endDate);
            var resultAssignments = new StringBuilder();
            foreach (var assignment in assignments)
            {
                var properties = assignment.GetType().GetProperties();
                for (var i = 0; i < properties.Length; i++)
                {
                    var property = properties[i].GetValue(assignment, null);
                    property = property?.ToString().Replace("\r\n", " ").Trim();
                    property = property?.ToString().Replace(@"\", "-").Trim();
                    property = property?.ToString().Replace("|", ";").Trim();
                    resultAssignments.Append(property);
                    if (i < properties.Length - 1) resultAssignments.Append("|");
                }
                resultAssignments.Append(Environment.NewLine);
            }
            var saveFileDialogAssignment = new SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = "CSV File (*.csv)|*.csv"
            };
            if (saveFileDialogAssignment.ShowDialog() != true) return "Unable to open File Explorer!";
            try
            {
                File.WriteAllText(saveFileDialogAssignment.FileName, resultAssignments.ToString());
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return "Exported!";
        }

        // function to convert a list to a datatable
        public static DataTable ToDataTable<T>(IList<T> data)
        {
            // One column is made per property of T, in the order TypeDescriptor returns them.
            var props = TypeDescriptor.GetProperties(typeof(T));
            var table = new DataTable();
            foreach (PropertyDescriptor prop in props)
            {
                // Nullable types are unwrapped because DataTable columns take the underlying type,
                // so int? becomes an int column. Nulls are stored as DBNull in the loop below.
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }

            // An empty list yields a table with columns but no rows.
            foreach (var item in data)
            {
                var row = table.NewRow();
                foreach (PropertyDescriptor prop in props)
                {
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// The whole workbook is built in memory before the save dialog opens, so cancelling
        /// discards it.
        /// </summary>
        public string ExportPrintReport(DateTime start, DateTime end)
        {
            var printResult = _customerAttendanceService.GetWeeklyReportToPrint(start, end);
            var list = printResult.ToList();
            var dataTable = ToDataTable(list);
            var wb = new XSSFWorkbook();
            var ws = wb.CreateSheet("Sheet 1");
            var headerRow = ws.CreateRow(0);
            // create header and cells styling
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                // header
                var headerCell = headerRow.CreateCell(i);
                // The header text splits the property name into capitalised words: "CheckInTime"
                // gives "Check In Time". Capitals not followed by a lowercase letter, and digits,
                // are dropped, so "YTDTotal" gives "Total".
                var words = Regex.Matches(dataTable.Columns[i].ToString(), "([A-Z][a-z]+)")
                    .Cast<Match>()
                    .Select(m => m.Value);
                var headerCellName = string.Join(" ", words);
                headerCell.SetCellValue(headerCellName);
                // styling font
                var headerCellFont = wb.CreateFont();
                headerCellFont.FontHeightInPoints = 11;
                headerCellFont.FontName = "Arial";
                headerCellFont.Boldweight = (short)FontBoldWeight.Bold;
                var headerCellStyle = wb.CreateCellStyle();
                headerCellStyle.SetFont(headerCellFont);
                headerCell.CellStyle = headerCellStyle;
            }
            
            // add rows
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Data rows start at sheet row 1 because row 0 holds the headers. Every value is
                // written as text from ToString, so DBNull gives an empty string.
                var row = ws.CreateRow(i + 1);
                for (int j = 0; j < dataTable.Columns.Count; j++)
                {
                    var rowCell = row.CreateCell(j);
                    var headerColumnName = dataTable.Columns[j].ToString();
                    rowCell.SetCellValue(dataTable.Rows[i][headerColumnName].ToString());
                }
            }

            // The header row has one cell per DataTable column, so this sizes every column that
            // was written.
            for (int i = 0; i < ws.GetRow(0).PhysicalNumberOfCells; i++)
            {
                ws.AutoSizeColumn(i);
            }
            
            // Freezes the first two columns and the header row so they stay visible while
            // scrolling.
            ws.CreateFreezePane(2,1);

            var saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = "XLSX File (*.xlsx)|*.xlsx"
            };
            if (saveFileDialog.ShowDialog() != true) return "Unable to open File Explorer!";
            // FileMode.Create replaces an existing file of the same name.
            using (var stream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.ReadWrite))
            {
                wb.Write(stream);
                stream.Close();
            }
            
            return "Exported!";
        }
    }
}
