using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using track.application.Reporting;
using track.composition;
using track.domain.Constants;
using track.domain.Entities;

namespace track
{
    public static partial class Program
    {
        /// <summary>The day-row columns "report general" prints.</summary>
        private static readonly string[] GeneralReportColumns =
        {
            "number", "name", "depName", "dateStr", "weekDayName", "movEntry1", "movExit1", "movEntry2", "movExit2", "movEntry3", "movExit3",
            "movEntry4", "movExit4", "movEntry5", "movExit5", "expectedHours", "efectiveHours", "extraHours", "late", "nightWork",
            "packageHoursBalanceDay", "packageHoursBalanceMonthAccumulated", "extraInfo", "absenceInfo", "hasErrors", "textColor", "backColor", "scheduleInfo", "isDayOff"
        };

        /// <summary>report general FROM TO [NUMBER ...] [--resume]: the general report's day rows (and totals) as CSV.</summary>
        private static int ReportGeneral(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            var arguments = args.ToList();
            // The flag is removed wherever it appears, so it is never read as an employee number.
            bool resume = arguments.Remove("--resume");
            // Every word after TO must parse as an integer, else it is bad usage.
            if (arguments.Count < 4 || arguments[1] != "general" || arguments.Skip(4).Any(number => !int.TryParse(number, out _)))
                throw new UsageException();
            DateTime from = DateArgument(arguments[2]), to = DateArgument(arguments[3]);

            Logic logic = Compose(settings);
            List<int> numbers = arguments.Skip(4).Select(int.Parse).ToList();
            // Without numbers, all enabled employees are taken. With numbers, only those listed,
            // disabled ones included. Rows always follow employee number order.
            List<EmployeeDto> employees = logic.AuxiliarTables.Employees
                .Where(employee => numbers.Count == 0 ? employee.Enable : numbers.Contains(employee.Number)).OrderBy(employee => employee.Number).ToList();
            // All unmatched numbers are reported together; Except also drops repeats.
            List<int> missing = numbers.Except(employees.Select(employee => employee.Number)).ToList();
            if (missing.Count > 0)
                return Report(false, null, "no employee with number " + string.Join(", ", missing), output);

            DataTable result = null, absences = null, extraHours = null, delays = null, faults = null, selected = null;
            DataTable selectedAbsences = null, selectedExtraHours = null, selectedDelays = null, selectedFaults = null, totals = null;
            logicReportGeneral.ConsultData(logic, new ArrayList(employees.Select(employee => employee.IdEmployees.ToString()).ToList()), from, AppConstants.GetEndDay(to),
                true, false, false, false, false, false, ref result, ref absences, ref extraHours, ref delays, ref faults, ref selected,
                ref selectedAbsences, ref selectedExtraHours, ref selectedDelays, ref selectedFaults, ref totals, getResume: resume);

            WriteCsv(result, GeneralReportColumns, output);
            if (resume)
            {
                output.WriteLine();
                // The totals follow after a blank line, with every column except idEmployee, in
                // the table's own order.
                WriteCsv(totals, totals.Columns.Cast<DataColumn>().Select(column => column.ColumnName).Where(name => name != "idEmployee").ToArray(), output);
            }
            return 0;
        }

        private static void WriteCsv(DataTable table, string[] columns, TextWriter output)
        {
            output.WriteLine(string.Join(",", columns));
            foreach (DataRow row in table.Rows)
                output.WriteLine(string.Join(",", columns.Select(column => CsvField(Convert.ToString(row[column], CultureInfo.InvariantCulture)))));
        }

        private static string CsvField(string value)
        {
            // Only a field holding a comma, quote or line break is quoted, with inner quotes
            // doubled: a"b becomes "a""b".
            return value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
