using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using track.application.Logic.ImportExport;
using track.composition;
using track.infrastructure.integration;
using track.resources.Resources.Localization;

namespace track
{
    public static partial class Program
    {
        /// <summary>phc-api check | import employees | export extra-hours|absences|vacations FROM TO [NUMBER ...]</summary>
        private static int PhcApiCommand(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            Logic logic = Compose(settings);
            // Unset URL, login or password values are passed on as null.
            var api = new PhcApi(logic, settings.Get("PhcApi:Url"), settings.Get("PhcApi:Login"), settings.Get("PhcApi:Password"));
            if (Check(args, () => Connects(api), output) is int code)
                return code;
            if (args[1] == "import")
            {
                // Arguments returns the arguments once their count is checked, and "employees" is
                // the only import kind.
                if (Arguments(args, 3, 3)[2] != "employees")
                    throw new UsageException();
                List<PhcApi.Employee> employees = Records<PhcApi.Employee>(api.GetEmployees());
                // Null means the API gave an empty answer, which is distinct from an empty list of
                // employees.
                if (employees == null)
                    return Report(false, null, "cannot read the employees", output);
                return Imported(employees.Select(employee => new PhcApiPortal.EmployeePreview
                {
                    Number = employee.no,
                    Stamp = employee.pestamp ?? string.Empty,
                    Name = employee.nome ?? string.Empty,
                    Address = employee.morada ?? string.Empty,
                    PostalCode = employee.codpost ?? string.Empty,
                    BirthDateRaw = employee.nasc ?? string.Empty,
                    AdmissionDateRaw = employee.dataadm ?? string.Empty,
                    Gender = employee.sexo ?? string.Empty,
                    IdentityCard = employee.bino ?? string.Empty,
                    FiscalNumber = employee.ncont ?? string.Empty,
                    SocialSecurity = employee.sscodigo.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Phone = employee.tele ?? string.Empty,
                    Mobile = employee.tlmvl ?? string.Empty,
                    Email = employee.email ?? string.Empty,
                    Status = employee.status ?? string.Empty
                }).ToList(), rows => PhcApiPortal.ImportEmployees(logic, rows), output);
            }

            // Export needs the kind, FROM and TO at args[2] to args[4].
            if (args[1] != "export" || args.Count < 5)
                throw new UsageException();
            var (ids, from, to) = Period(args, logic, output);
            if (ids == null)
                return 1;
            int failed;
            switch (args[2])
            {
                case "extra-hours":
                    // The null-conditional keeps null when the list could not be read. An empty
                    // sequence would instead make every row an add, repeating rows PHC may already
                    // hold.
                    var overtime = Records<PhcApi.OverTime>(api.GetAllExtraHours())?.Select(item => item.hsstamp);
                    failed = ApiExported("extra hours", PhcApiPortal.BuildExtraHours(logic, ids, from, to), row => row.Stamp, overtime, (row, update) => (update
                        ? api.UpdateExtraHours(row.Stamp, row.EmployeeName, row.Date, row.EmployeeNumber, row.TypeCode, row.TypeDescription, row.Quantity, row.Factor)
                        : api.AddExtraHours(row.Stamp, row.EmployeeName, row.Date, row.EmployeeNumber, row.TypeCode, row.TypeDescription, row.Quantity, row.Factor)), output);
                    PhcApiPortal.AuditExport(logic, Resx.ExportExtraHoursIntegration);
                    break;
                case "absences":
                    var absences = Records<PhcApi.Absence>(api.GetAllAbsences())?.Select(item => item.hsstamp);
                    // Absences match PHC's hsstamp against IdAbsences, which is the id they were
                    // written with.
                    failed = ApiExported("absences", PhcApiPortal.BuildAbsences(logic, ids, from, to), row => row.IdAbsences, absences, (row, update) => (update
                        ? api.UpdateAbsences(row.IdAbsences, row.EmployeeName, row.StartDate, row.EmployeeNumber, row.DiscountFromSalary, row.Justified, row.DiscountMealAllowance, row.NumberDays, row.ReasonCode, row.ReasonName, MissingHours(row))
                        : api.AddAbsences(row.IdAbsences, row.EmployeeName, row.StartDate, row.EmployeeNumber, row.DiscountFromSalary, row.Justified, row.DiscountMealAllowance, row.NumberDays, row.ReasonCode, row.ReasonName, MissingHours(row))), output);
                    PhcApiPortal.AuditExport(logic, Resx.ExportAbsencesIntegration);
                    break;
                case "vacations":
                    var vacations = Records<PhcApi.Vacation>(api.GetAllVacations())?.Select(item => item.fpstamp);
                    failed = ApiExported("vacations", PhcApiPortal.BuildVacations(logic, ids, from, to), row => row.Stamp, vacations, (row, update) =>
                    {
                        // Days are counted for each row before its write, over the same dates
                        // sent.
                        int days = PhcApiPortal.CountVacationDays(logic, row.StartDate, row.EndDate, row.IdEmployees);
                        return update ? api.UpdateVacations(row.Stamp, row.StartDate, row.EndDate, row.EmployeeNumber, days)
                            : api.AddVacations(row.Stamp, row.StartDate, row.EndDate, row.EmployeeNumber, days);
                    }, output);
                    PhcApiPortal.AuditExport(logic, Resx.ExportVacationsIntegration);
                    break;
                default:
                    throw new UsageException();
            }
            return failed == 0 ? 0 : 1;
        }

        private static bool Connects(PhcApi api)
        {
            try
            {
                // Blocks on the async test. Only HttpRequestException becomes false; any other
                // exception propagates.
                return api.TestConnectionAsync().GetAwaiter().GetResult();
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }

        /// <summary>The records of a GET answer, or null when the API gave none (an empty answer on failure).</summary>
        private static List<T> Records<T>(Task<string> answer)
        {
            string json = answer.GetAwaiter().GetResult();
            // An empty or null answer gives null. The JSON "[]" gives an empty list, meaning no
            // records.
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<List<T>>(json);
        }

        /// <summary>Adds the rows whose stamp PHC does not return and updates the others; fails every row when PHC's list could not be read.</summary>
        private static int ApiExported<T>(string what, List<T> rows, Func<T, string> stamp, IEnumerable<string> stamps, Func<T, bool, Task<bool>> write, TextWriter output)
        {
            if (stamps == null)
            {
                output.WriteLine("failed: cannot read PHC's " + what);
                // At least one failure is counted, so the exit is 1 even with no rows: 0 rows give
                // 1, 5 rows give 5.
                return Math.Max(rows.Count, 1);
            }
            // Each write is waited on before the next, so rows go out one at a time in list order.
            return Exported(what, rows, stamp, stamps.ToHashSet(StringComparer.OrdinalIgnoreCase), (row, update) => write(row, update).GetAwaiter().GetResult(), output);
        }
    }
}
