using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.XtraReports.UI;
using track.application.Interfaces;
using track.application.Models;
using track.application.Reporting.Portal;
using track.application.ViewModels.Canteen;
using track.domain.Entities;
using track.infrastructure.reporting.PortalReporting;
using track.infrastructure.reporting.PortalXtraReports;
using track.infrastructure.reporting.XtraReports;

namespace track
{
    public static partial class Program
    {
        /// <summary>The portal report class of each key; the text is the period's label.</summary>
        private static readonly Dictionary<string, Func<ILogicContext, string, XtraReport>> PortalReports = new()
        {
            [PortalReportKeys.Vacations] = (logic, _) => new PortalVacationsXtraReport(logic),
            [PortalReportKeys.VacationsWithDepartment] = (logic, _) => new PortalVacationsWithDepartmentXtraReport(logic),
            [PortalReportKeys.VacationsDepartment] = (logic, _) => new PortalVacationsDepartmentXtraReport(logic),
            [PortalReportKeys.VacationsResume] = (logic, _) => new PortalVacationsResumeXtraReport(logic),
            [PortalReportKeys.VacationsResumeWithDepartment] = (logic, _) => new PortalVacationsResumeWithDepartmentXtraReport(logic),
            [PortalReportKeys.VacationsOverall] = (logic, _) => new PortalVacationsOverallXtraReport(logic),
            [PortalReportKeys.VacationsOverallWithDepartment] = (logic, _) => new PortalVacationsOverallWithDepartmentXtraReport(logic),
            [PortalReportKeys.WeeklyScale] = (logic, _) => new PortalWeeklyScaleXtraReport(logic),
            [PortalReportKeys.WeeklyScaleWithDepartment] = (logic, _) => new PortalWeeklyScaleWithDepartmentXtraReport(logic),
            [PortalReportKeys.YearlyScale] = (logic, _) => new PortalYearlyScaleXtraReport(logic),
            [PortalReportKeys.Scales] = (logic, _) => new PortalScalesXtraReport(logic),
            [PortalReportKeys.WorkingDays] = (logic, _) => new PortalWorkingDaysXtraReport(logic),
            [PortalReportKeys.WorkingDaysWithDepartment] = (logic, _) => new PortalWorkingDaysWithDepartmentXtraReport(logic),
            [PortalReportKeys.WorkingHours] = (logic, _) => new PortalWorkingHoursXtraReport(logic),
            [PortalReportKeys.WorkingHoursWithDepartment] = (logic, _) => new PortalWorkingHoursWithDepartmentXtraReport(logic),
            [PortalReportKeys.WeeklySummary] = (logic, _) => new PortalWeeklySummaryXtraReport(logic),
            [PortalReportKeys.WeeklySummaryWithDepartment] = (logic, _) => new PortalWeeklySummaryWithDepartmentXtraReport(logic),
            [PortalReportKeys.Training] = (logic, _) => new PortalTrainingXtraReport(logic),
            [PortalReportKeys.SportClasses] = (logic, _) => new PortalSportClassesXtraReport(logic),
            [PortalReportKeys.SportClientsInClasses] = (logic, _) => new PortalSportClientsInClassesXtraReport(logic),
            [PortalReportKeys.SportAccessByHour] = (logic, _) => new PortalSportAccessByHourXtraReport(logic),
            [PortalReportKeys.TaskManagementHoursByDepartment] = (logic, _) => new PortalTaskManagementHoursByDepartmentXtraReport(logic),
            [PortalReportKeys.TaskManagementHoursPerTask] = (logic, label) => new PortalTaskManagementHoursPerTaskXtraReport(logic, label),
            [PortalReportKeys.TaskManagementHoursByEmployees] = (logic, _) => new PortalTaskManagementHoursByEmployeesXtraReport(logic),
            [PortalReportKeys.TaskManagementHoursNoSchedule] = (logic, _) => new PortalTaskManagementHoursNoScheduleXtraReport(logic),
            [PortalReportKeys.TaskManagementMovements] = (logic, _) => new PortalTaskManagementMovementsXtraReport(logic),
            [PortalReportKeys.TaskManagementDailySummary] = (logic, _) => new PortalTaskManagementDayResumeXtraReport(logic),
            [PortalReportKeys.TaskManagementDaySheet] = (logic, _) => new PortalTaskManagementDaySheetXtraReport(logic),
            [PortalReportKeys.TaskManagementTaskSheet] = (logic, _) => new PortalTaskManagementTaskSheetXtraReport(logic),
            [PortalReportKeys.TicketingTicketsPrinted] = (logic, _) => new PortalTicketingTicketsPrintedXtraReport(logic),
            [PortalReportKeys.TicketingTicketsAccess] = (logic, _) => new PortalTicketingTicketsAccessXtraReport(logic),
            [PortalReportKeys.TicketingKeyActivation] = (logic, _) => new PortalTicketingKeyActivationXtraReport(logic),
            [PortalReportKeys.Timesheet] = (logic, _) => new PortalTimesheetXtraReport(logic),
            [PortalReportKeys.Audit] = (logic, _) => new PortalSystemAuditXtraReport(logic)
        };

        /// <summary>The canteen keys: the dish counts (else the reservation list), of checked-in reservations only.</summary>
        private static readonly Dictionary<string, (bool Plates, bool CheckIn)> CanteenReports = new()
        {
            [PortalReportKeys.CanteenMenuReservation] = (false, false),
            [PortalReportKeys.CanteenMenuReservationCheckIn] = (false, true),
            [PortalReportKeys.CanteenMenuReservationPlates] = (true, false),
            [PortalReportKeys.CanteenMenuReservationPlatesCheckIn] = (true, true)
        };

        /// <summary>report KEY FROM TO OUT.html: the key's report over the days FROM to TO (yyyy-MM-dd), as HTML.</summary>
        private static int PortalReport(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            // The command word counts as an argument, so "report KEY FROM TO OUT.html" must be
            // exactly five words; any other count is bad usage, exit 2.
            Arguments(args, 5, 5);
            string key = args[1];
            // The key is checked before the dates are parsed. An unknown key therefore always
            // lists both tables' keys in ordinal order and exits 1, even when the dates are also
            // malformed.
            if (!PortalReports.ContainsKey(key) && !CanteenReports.ContainsKey(key))
            {
                output.WriteLine("unknown report " + key + "; the known ones:");
                foreach (string known in PortalReports.Keys.Concat(CanteenReports.Keys).OrderBy(known => known, StringComparer.Ordinal))
                    output.WriteLine(known);
                return 1;
            }

            DateTime from = DateArgument(args[2]);
            // The upper bound is exclusive, so one day is added to make the whole TO day count. A
            // TO of the 31st becomes 00:00 of the following day, and rows are kept while their
            // date is below that.
            DateTime until = DateArgument(args[3]).AddDays(1);
            // The label steps back the added day so it shows the inclusive TO the user typed. It
            // uses the invariant dd-MM-yyyy form, like the canteen dates.
            string label = from.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) + " - " + until.AddDays(-1).ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
            var logic = Compose(settings);
            // This is a static value, set before any report is created below. An absent or blank
            // ContentRoot setting passes through unchanged, since Path does not combine it.
            PortalReportLayout.ContentRoot = settings.Path("ContentRoot");

            XtraReport report;
            // Canteen keys are tried first. They get a bare XtraReport named after the key, with
            // the built table as its data source, instead of a dedicated report class.
            if (CanteenReports.TryGetValue(key, out var canteen))
            {
                report = new XtraReport { Name = key, DataSource = CanteenTable(logic, from, until, canteen.Plates, canteen.CheckIn) };
            }
            else
            {
                // Every factory receives the label, but only the per-task hours report uses it.
                report = PortalReports[key](logic, label);
                // The audit report is the only one fed a table from here, with the same half-open
                // period as the canteen ones.
                if (report is PortalSystemAuditXtraReport audit)
                    audit.AddReportData(AuditTable(logic, from, until), label, false);
            }

            report.ExportToHtml(args[4]);
            output.WriteLine("written to " + args[4]);
            return 0;
        }

        /// <summary>The pt-PT weekday name with its first letter upper-cased, as the reservation table gives it.</summary>
        private static string WeekDay(CultureInfo culture, DateTime date)
        {
            // Only the first letter is upper-cased; the rest stays as the culture spells it. A
            // Sunday keeps its whole name apart from the capital.
            string name = culture.DateTimeFormat.GetDayName(date.DayOfWeek);
            return char.ToUpper(name[0], culture) + name.Substring(1);
        }

        /// <summary>
        /// Half-open period: from is included and until excluded, so consecutive periods never
        /// share a row.
        /// </summary>
        private static CrudFilter[] Period(string column, DateTime from, DateTime until) =>
            new[] { CrudFilter.GreaterThanOrEqual(column, from), CrudFilter.LessThan(column, until) };

        /// <summary>The AuditLog rows of the period by date, a column per AuditLogDto property.</summary>
        private static DataTable AuditTable(ILogicContext logic, DateTime from, DateTime until)
        {
            // One property array drives both the columns and each row's values, so they stay
            // aligned whatever order reflection returns.
            var properties = typeof(AuditLogDto).GetProperties();
            var table = new DataTable();
            foreach (var property in properties)
                table.Columns.Add(property.Name, property.PropertyType);
            foreach (var row in logic.CrudService.GetByFilters<AuditLogDto>(Period("ActionDate", from, until), CrudOrderBy.Ascending("ActionDate")))
                table.Rows.Add(properties.Select(property => property.GetValue(row) ?? DBNull.Value).ToArray());
            return table;
        }

        /// <summary>
        /// The period's reservations that are not canceled (checked in only, when asked): listed one a
        /// row with the employee and the plate, or counted by day and plate.
        /// </summary>
        private static DataTable CanteenTable(ILogicContext logic, DateTime from, DateTime until, bool plates, bool checkIn)
        {
            // Cancellation and check-in are filtered in memory after the date query. With checkIn
            // false, both checked-in and not checked-in reservations stay.
            var reservations = logic.CrudService.GetByFilters<CanteenMenuReservationDto>(Period("DateReservation", from, until), CrudOrderBy.Ascending("DateReservation"))
                .Where(reservation => !reservation.Canceled && (reservation.CheckIn || !checkIn)).ToList();
            // Whole tables are loaded once to resolve plates in memory. Menu plate id maps to
            // plate id, and plate id maps to name. A duplicate id would make ToDictionary throw.
            var menuPlates = logic.CrudService.GetAll<CanteenMenuPlateDto>().ToDictionary(menuPlate => menuPlate.Id, menuPlate => menuPlate.IdCanteenPlates);
            var plateNames = logic.CrudService.GetAll<CanteenPlateDto>().ToDictionary(plate => plate.Id, plate => plate.Name);
            // A missing menu plate or plate yields a null name instead of an error. Such
            // reservations still appear, under a null plate.
            string Plate(CanteenMenuReservationDto reservation) =>
                menuPlates.TryGetValue(reservation.IdCanteenMenuPlates, out Guid idPlate) ? plateNames.GetValueOrDefault(idPlate) : null;

            if (plates)
            {
                var culture = new CultureInfo("pt-PT");
                // Grouping uses the calendar day (Date drops the time) and the plate name. The
                // ordinal comparer sorts a null plate before the named ones of the same day.
                return CanteenPortalReportDataTableBuilder.ToDishAggregateReportTable(reservations
                    .GroupBy(reservation => (reservation.DateReservation.Date, Plate: Plate(reservation)))
                    .OrderBy(group => group.Key.Date).ThenBy(group => group.Key.Plate, StringComparer.Ordinal)
                    .Select(group => new CanteenDishAggregateReportRowViewModel
                    {
                        Plate = group.Key.Plate,
                        DateDisplay = group.Key.Date.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture),
                        WeekDay = WeekDay(culture, group.Key.Date),
                        Total = group.Count()
                    }).ToList());
            }

            // Employees are keyed by IdEmployees; two rows with one id would make ToDictionary
            // throw.
            var employees = logic.CrudService.GetAll<EmployeeDto>().ToDictionary(employee => employee.IdEmployees);
            return CanteenPortalReportDataTableBuilder.ToReservationReportTable(reservations.Select(reservation =>
            {
                // A reservation whose employee is unknown is kept, with number 0 and no name.
                var employee = employees.GetValueOrDefault(reservation.IdEmployees);
                return new CanteenEmployeeReservationListRowViewModel
                {
                    Number = employee?.Number ?? 0,
                    Name = employee?.Name,
                    DateReservation = reservation.DateReservation,
                    CreatedAt = reservation.CreatedAt.GetValueOrDefault(),
                    Plates = Plate(reservation),
                    DateCheckIn = reservation.CheckIn ? reservation.DateCheckIn : null
                };
            }).ToList());
        }
    }
}
