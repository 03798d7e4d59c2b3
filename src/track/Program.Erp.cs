using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using track.application.Logic.ImportExport;
using track.application.Models;
using track.composition;
using track.domain.Constants;
using track.domain.Entities;
using track.infrastructure.integration;
using track.resources.Resources.Localization;

namespace track
{
    public static partial class Program
    {
        /// <summary>A working day's hours, for the Eticadata rows that take hours where the portal has days.</summary>
        private const double WorkDayHours = 8;

        /// <summary>
        /// The four values come back in the order the readers take them: instance, database, login,
        /// password. An unset key gives null.
        /// </summary>
        private static string[] SqlSettings(Settings settings, string section) =>
            new[] { "SqlInstance", "SqlDatabase", "SqlLogin", "SqlPassword" }.Select(key => settings.Get(section + ":" + key)).ToArray();

        /// <summary>
        /// phc check | import employees|tasks|articles|menus|canteen-employees |
        /// export extra-hours|absences|vacations|meals|canteen FROM TO [NUMBER ...]
        /// </summary>
        private static int Phc(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            string[] sql = SqlSettings(settings, "Phc");
            var reader = new PhcExternalDataReader(sql[0], sql[1], sql[2], sql[3]);
            // A code means "check" was run or the connection failed; null lets the command go on.
            // Check has already ensured args[1] exists.
            if (Check(args, reader.VerifyConnection, output) is int code)
                return code;
            if (args[1] == "import")
            {
                Arguments(args, 3, 3);
                Logic logic = Compose(settings);
                return args[2] switch
                {
                    "employees" => Imported(reader.GetActiveEmployeeDetails().Select(row =>
                    {
                        var preview = Copy<PhcApiPortal.EmployeePreview>(row);
                        // DateTime.MinValue becomes an empty string, so an unset date is not
                        // imported as year 1. Copy skips these string fields because their types
                        // differ.
                        preview.BirthDateRaw = Raw(row.BirthDate);
                        preview.AdmissionDateRaw = Raw(row.AdmissionDate);
                        return preview;
                    }).ToList(), rows => PhcApiPortal.ImportEmployees(logic, rows), output),
                    "tasks" => Imported(reader.GetActiveTasks().Select(Copy<PhcDatabasePortal.TaskRow>).ToList(), rows => PhcDatabasePortal.ImportTasks(logic, rows), output),
                    "articles" => Imported(reader.GetArticles().Select(Copy<PhcDatabasePortal.ArticleRow>).ToList(), rows => PhcDatabasePortal.ImportArticles(logic, rows), output),
                    "menus" => Imported(reader.GetCanteenMenus().Select(Copy<PhcDatabasePortal.CanteenMenuRow>).ToList(), rows => PhcDatabasePortal.ImportCanteenMenus(logic, rows), output),
                    "canteen-employees" => Imported(reader.GetCanteenEmployees().Select(row =>
                    {
                        var preview = Copy<PhcApiPortal.EmployeePreview>(row);
                        // A number that does not parse becomes 0.
                        preview.Number = int.TryParse(row.Number, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number : 0;
                        return preview;
                    }).ToList(), rows => PhcDatabasePortal.ImportCanteenEmployees(logic, rows), output),
                    _ => throw new UsageException()
                };
            }

            // Export needs the kind, FROM and TO, i.e. args[2] to args[4].
            if (args[1] != "export" || args.Count < 5)
                throw new UsageException();
            Logic exportLogic = Compose(settings);
            var (ids, from, to) = Period(args, exportLogic, output);
            if (ids == null)
                return 1;
            // Extra hours, absences and meals all look up their stamps in HS, case-insensitively.
            // Vacations use FP instead.
            HashSet<string> hsStamps = reader.GetStamps("SELECT hsstamp FROM HS").ToHashSet(StringComparer.OrdinalIgnoreCase);
            int failed;
            switch (args[2])
            {
                case "extra-hours":
                    failed = Exported("extra hours", PhcApiPortal.BuildExtraHours(exportLogic, ids, from, to), row => row.Stamp, hsStamps, (row, update) =>
                        reader.UpsertExtraHours(row.Stamp, row.EmployeeName, row.Date, row.EmployeeNumber, row.TypeCode, row.TypeDescription, row.Quantity, row.Factor, update), output);
                    PhcApiPortal.AuditExport(exportLogic, Resx.ExportExtraHoursIntegration);
                    break;
                case "absences":
                    failed = Exported("absences", PhcApiPortal.BuildAbsences(exportLogic, ids, from, to), row => row.IdAbsences, hsStamps, (row, update) =>
                        reader.UpsertAbsence(row.IdAbsences, row.EmployeeName, row.StartDate, row.EmployeeNumber, row.DiscountFromSalary, row.Justified,
                            row.DiscountMealAllowance, row.NumberDays, row.ReasonCode, row.ReasonName, MissingHours(row), update), output);
                    PhcApiPortal.AuditExport(exportLogic, Resx.ExportAbsencesIntegration);
                    break;
                case "vacations":
                    failed = Exported("vacations", PhcApiPortal.BuildVacations(exportLogic, ids, from, to), row => row.Stamp,
                        reader.GetStamps("SELECT fpstamp FROM FP").ToHashSet(StringComparer.OrdinalIgnoreCase), (row, update) =>
                        reader.UpsertVacation(row.Stamp, row.StartDate, row.EndDate, row.EmployeeNumber,
                            PhcApiPortal.CountVacationDays(exportLogic, row.StartDate, row.EndDate, row.IdEmployees), update), output);
                    PhcApiPortal.AuditExport(exportLogic, Resx.ExportVacationsIntegration);
                    break;
                case "meals":
                    // The unit value is read once and used for every meal row.
                    double unitValue = exportLogic.Parameters.ParametersDto.MealAllowanceValue;
                    failed = Exported("meal allowances", PhcDatabasePortal.BuildMealAllowances(exportLogic, ids, from, to), row => row.Stamp, hsStamps, (row, update) =>
                        reader.UpsertMealAllowance(row.Stamp, row.EmployeeName, row.Date, row.EmployeeNumber, row.Quantity, unitValue, update), output);
                    PhcApiPortal.AuditExport(exportLogic, Resx.ExportMealsIntegration);
                    break;
                case "canteen":
                    List<CanteenPhcReservationExportModel> reservations = CanteenReservations(exportLogic, ids, from, to);
                    // The canteen export succeeds or fails as a whole, so failed is 0 or 1 and
                    // there is no per-row count.
                    failed = reader.ExportCanteenReservations(reservations) ? 0 : 1;
                    output.WriteLine("canteen reservations: " + reservations.Count + (failed == 0 ? " exported" : ", export failed"));
                    // The audit entry is written whether or not rows failed, in every branch.
                    PhcApiPortal.AuditExport(exportLogic, Resx.ExportCanteenIntegration);
                    break;
                default:
                    throw new UsageException();
            }
            return failed == 0 ? 0 : 1;
        }

        /// <summary>kamaegest check | import departments|employees | export FROM TO</summary>
        private static int KamaeGest(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            string[] sql = SqlSettings(settings, "KamaeGest");
            var reader = new KamaeGestExternalDataReader(sql[0], sql[1], sql[2], sql[3]);
            if (Check(args, reader.VerifyConnection, output) is int code)
                return code;
            Logic logic = Compose(settings);
            if (args[1] == "import")
            {
                Arguments(args, 3, 3);
                return args[2] switch
                {
                    "departments" => Imported(reader.GetDepartments().Select(Copy<KamaeGestPortal.DepartmentPreview>).ToList(), rows => KamaeGestPortal.ImportDepartments(logic, rows), output),
                    "employees" => Imported(reader.GetEmployees().Select(Copy<KamaeGestPortal.EmployeePreview>).ToList(), rows => KamaeGestPortal.ImportEmployees(logic, rows), output),
                    _ => throw new UsageException()
                };
            }

            if (args[1] != "export")
                throw new UsageException();
            // Exactly FROM and TO, with no employee numbers. Period therefore takes every employee
            // and never returns null ids here.
            Arguments(args, 4, 4);
            var (ids, from, to) = Period(args, logic, output);
            int written = 0, failed = 0;
            foreach (var row in KamaeGestPortal.BuildWorkResumes(logic, ids, from, to))
            {
                if (reader.UpsertWorkResume(Copy<KamaeGestWorkResumeRow>(row)))
                    written++;
                else
                    Failed(ref failed, row.EmployeeName + " " + row.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), output);
            }
            output.WriteLine("work days: " + written + " written, " + failed + " failed");
            return failed == 0 ? 0 : 1;
        }

        /// <summary>eticadata check | export FROM TO [NUMBER ...]: vacations, absences and extra hours.</summary>
        private static int Eticadata(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            string[] sql = SqlSettings(settings, "Eticadata");
            var writer = new EticadataExternalDataWriter(sql[0], sql[1], sql[2], sql[3]);
            if (Check(args, writer.VerifyConnection, output) is int code)
                return code;
            if (args[1] != "export" || args.Count < 4)
                throw new UsageException();
            Logic logic = Compose(settings);
            var (ids, from, to) = Period(args, logic, output);
            if (ids == null)
                return 1;
            int failed = 0;
            // Existence is asked of Eticadata for each row, not taken from a stamp set. A vacation
            // that already exists is counted as updated without being written again.
            failed += Exported("vacations", PhcApiPortal.BuildVacations(logic, ids, from, to), (row, exists) =>
            {
                int days = PhcApiPortal.CountVacationDays(logic, row.StartDate, row.EndDate, row.IdEmployees);
                // Hours are derived from days, e.g. 3 days gives 24 hours.
                return exists || writer.AddVacation(row.EmployeeNumber, row.StartDate, row.EndDate, days, days * WorkDayHours);
            }, row => writer.VacationExists(row.EmployeeNumber, row.StartDate, row.EndDate), output);
            failed += Exported("absences", PhcApiPortal.BuildAbsences(logic, ids, from, to), (row, exists) => writer.UpsertAbsence(row.EmployeeNumber, row.StartDate, row.EndDate,
                row.Hours + row.Minutes > 0 ? row.Hours + row.Minutes / 60.0 : row.NumberDays * WorkDayHours, row.ReasonCode, row.DiscountMealAllowance, exists),
                row => writer.AbsenceExists(row.EmployeeNumber, row.StartDate, row.EndDate), output);
            failed += Exported("extra hours", PhcApiPortal.BuildExtraHours(logic, ids, from, to), (row, exists) => writer.UpsertExtraHours(row.EmployeeNumber, row.Date, (double)row.Quantity, row.TypeCode, exists),
                row => writer.ExtraHoursExist(row.EmployeeNumber, row.Date, row.TypeCode), output);
            return failed == 0 ? 0 : 1;
        }

        /// <summary>
        /// Checks the arguments and the connection: "check" prints the result and gives the exit
        /// code; another command gets null when connected, else the code after the reason.
        /// </summary>
        private static int? Check(IReadOnlyList<string> args, Func<bool> verify, TextWriter output)
        {
            // "check" must stand alone, and every other subcommand needs at least one more
            // argument. A mismatch either way is a usage error.
            if (args.Count < 2 || (args[1] == "check") != (args.Count == 2))
                throw new UsageException();
            // The connection is verified before any import or export starts.
            bool connected = verify();
            if (args[1] == "check" || !connected)
                return Report(connected, "connected", "cannot connect", output);
            return null;
        }

        private static int Imported<T>(List<T> rows, Func<List<T>, int> import, TextWriter output)
        {
            // The exit code is 0 whatever import returns; only the count shows what was taken in.
            output.WriteLine("read " + rows.Count + ", imported " + import(rows));
            return 0;
        }

        /// <summary>Writes each row, as an update when PHC already holds its stamp, and prints the counts.</summary>
        private static int Exported<T>(string what, List<T> rows, Func<T, string> stamp, HashSet<string> stamps, Func<T, bool, bool> write, TextWriter output) =>
            Exported(what, rows, write, row => stamps.Contains(stamp(row)), output);

        /// <summary>Writes each row, as an update when it exists in the target, prints the counts and gives the failures.</summary>
        private static int Exported<T>(string what, List<T> rows, Func<T, bool, bool> write, Func<T, bool> exists, TextWriter output)
        {
            int added = 0, updated = 0, failed = 0;
            foreach (T row in rows)
            {
                // Asked before writing, so a row written in this run is not then counted as
                // existing.
                bool update = exists(row);
                if (!write(row, update))
                    Failed(ref failed, what + " " + (rows.IndexOf(row) + 1), output);
                else if (update)
                    updated++;
                else
                    added++;
            }
            output.WriteLine(what + ": " + added + " added, " + updated + " updated, " + failed + " failed");
            return failed;
        }

        private static void Failed(ref int failed, string what, TextWriter output)
        {
            failed++;
            output.WriteLine("failed: " + what);
        }

        /// <summary>
        /// FROM TO [NUMBER ...] from args[3] on (args[2] for a command without a kind): the ids of the
        /// employees of those numbers (all employees without numbers), the first day and the end of
        /// the last; null ids after printing an unknown number.
        /// </summary>
        private static (List<Guid> Ids, DateTime From, DateTime To) Period(IReadOnlyList<string> args, Logic logic, TextWriter output)
        {
            // kamaegest and eticadata have no kind word, so FROM is args[2] for them and args[3]
            // for the others.
            int first = args[0] == "kamaegest" || args[0] == "eticadata" ? 2 : 3;
            DateTime from = DateArgument(args[first]);
            // TO runs to the end of its day, so rows dated on that day are included.
            DateTime to = AppConstants.GetEndDay(DateArgument(args[first + 1]));
            var employees = logic.EmployeeDetails.EmployeeList.Select(row => row.Employee).ToList();
            List<EmployeeDto> chosen = EmployeesByNumber(employees, args.Skip(first + 2), out string unknown);
            if (chosen == null)
            {
                output.WriteLine("no employee number " + unknown);
                return (null, from, to);
            }
            // With no numbers given, every employee is taken.
            return ((chosen.Count > 0 ? chosen : employees).Select(item => item.IdEmployees).ToList(), from, to);
        }

        /// <summary>The employees' canteen reservations of the period that were not cancelled, as PHC's canteen takes them.</summary>
        private static List<CanteenPhcReservationExportModel> CanteenReservations(Logic logic, List<Guid> ids, DateTime from, DateTime to)
        {
            return logic.CrudService.GetByFilters<CanteenMenuReservationDto>(new[] { CrudFilter.In("IdEmployees", ids), CrudFilter.Between("DateReservation", from, to) })
                .Where(reservation => !reservation.Canceled)
                .Select(reservation =>
                {
                    // Every reserved employee must be in EmployeeList, or First throws.
                    var row = logic.EmployeeDetails.EmployeeList.First(item => item.IdEmployees == reservation.IdEmployees);
                    var menuPlate = logic.CrudService.Get<CanteenMenuPlateDto>(reservation.IdCanteenMenuPlates);
                    string rh = (row.Employee.RhEmployeeNumber ?? string.Empty).Trim();
                    return new CanteenPhcReservationExportModel
                    {
                        EmployeeGroup = row.Department?.Name,
                        EmployeeGroupDescription = row.Department?.Description,
                        Position = row.Employee.Enable ? "Activo" : "Inactivo",
                        Name = row.Employee.Name,
                        Number = rh.Length > 0 && rh != "0" ? rh : row.Employee.Number.ToString(CultureInfo.InvariantCulture),
                        Plate = menuPlate == null ? null : logic.CrudService.Get<CanteenPlateDto>(menuPlate.IdCanteenPlates)?.Name,
                        Date = reservation.DateReservation
                    };
                }).ToList();
        }

        /// <summary>
        /// Formats hours and minutes, e.g. 1 h 5 min gives "01:05". When both are zero the result
        /// is empty.
        /// </summary>
        private static string MissingHours(PhcApiPortal.AbsenceRow row) =>
            row.Hours + row.Minutes > 0 ? row.Hours.ToString("00", CultureInfo.InvariantCulture) + ":" + row.Minutes.ToString("00", CultureInfo.InvariantCulture) : string.Empty;

        private static string Raw(DateTime date) => date == DateTime.MinValue ? string.Empty : date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>A T with the source's properties of the same name and type.</summary>
        private static T Copy<T>(object source) where T : new()
        {
            var target = new T();
            foreach (var property in typeof(T).GetProperties())
            {
                var from = source.GetType().GetProperty(property.Name);
                // Copies only properties with the same name and the same type that can be written.
                // The rest keep the default of T.
                if (property.CanWrite && from != null && from.PropertyType == property.PropertyType)
                    property.SetValue(target, from.GetValue(source));
            }
            return target;
        }
    }
}
