/*
 * Moves employee data in and out for the PHC integration named in the audit messages.
 * ImportEmployees upserts staff rows keyed on the RH number. BuildExtraHours, BuildAbsences and
 * BuildVacations turn stored records into flat row types for export. Each builder looks employees
 * up in the session's enabled list when it exists, or the full list otherwise, and drops any
 * record whose employee is not found there. Import ends by auditing and refreshing session
 * employee data, while callers audit an export separately through AuditExport.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using track.application.Helpers;
using track.application.Interfaces;
using track.application.Models;
using track.domain;
using track.domain.Entities;

namespace track.application.Logic.ImportExport
{
    /// <summary>
    /// Importação de funcionários (upsert por nº RH) e preparação de horas extra, ausências e férias para exportação.
    /// </summary>
    public static class PhcApiPortal
    {
        /// <summary>
        /// Returns how many rows were actually added or updated. Rows with a non-positive number or
        /// a blank name are skipped silently and not counted. The audit entry and session refresh
        /// run once per non-empty call, even when nothing was imported.
        /// </summary>
        public static int ImportEmployees(ILogicContext logic, IReadOnlyList<EmployeePreview> rows)
        {
            // An empty batch returns before auditing or refreshing session data.
            if (rows.Count == 0)
            {
                return 0;
            }

            var imported = 0;
            // Computed once from the loaded list and then advanced in memory for each new
            // employee: with a current maximum of 40, three new rows get 41, 42 and 43. The
            // counter moves when the DTO is built, before Add runs, so it advances even when Add
            // returns false.
            var newEmployeeNumber = NextEmployeeNumber(logic);
            foreach (var row in rows)
            {
                if (row.Number <= 0 || string.IsNullOrWhiteSpace(row.Name))
                {
                    continue;
                }

                // The source number as invariant text is the match key, so 1234 becomes "1234"
                // with no grouping separators.
                var rhNumber = row.Number.ToString(CultureInfo.InvariantCulture);
                var existing = FindByRhNumber(logic, rhNumber);
                var enabled = IsActiveStatus(row.Status);
                // Any "F" anywhere in the text, in either case, gives 1. Everything else,
                // including an empty value, gives 0.
                var gender = row.Gender.IndexOf("F", StringComparison.OrdinalIgnoreCase) >= 0 ? 1 : 0;
                // Unparseable dates fall back to now minus 25 years for birth and now minus 10
                // years for admission, instead of rejecting the row.
                var birthDate = ParseDate(row.BirthDateRaw, DateTime.Now.AddYears(-25));
                var admissionDate = ParseDate(row.AdmissionDateRaw, DateTime.Now.AddYears(-10));
                // Postal codes longer than 8 characters are cut to their first 8.
                var postalCode = row.PostalCode.Length > 8 ? row.PostalCode.Substring(0, 8) : row.PostalCode;
                // A blank or "0" social security number is stored as "-1". The fiscal number below
                // becomes "-1" only when blank and is otherwise kept untrimmed.
                var socialSecurity = string.IsNullOrWhiteSpace(row.SocialSecurity) || row.SocialSecurity == "0"
                    ? "-1"
                    : row.SocialSecurity.Trim();
                var deviceName = BuildDeviceName(row.Name);

                // The update path overwrites every imported field, including Enable, so an
                // inactive source status disables an existing employee. The internal Number is
                // left unchanged.
                if (existing != null)
                {
                    existing.Name = row.Name.Trim();
                    existing.Gender = gender;
                    existing.DateBirthDecrypt = birthDate;
                    existing.JoinDateDecrypt = admissionDate;
                    existing.AddressDecrypt = row.Address ?? string.Empty;
                    existing.PostalCodeDecrypt = postalCode;
                    existing.FiscalNumberDecrypt = string.IsNullOrWhiteSpace(row.FiscalNumber) ? "-1" : row.FiscalNumber;
                    existing.SocialSecurityDecrypt = socialSecurity;
                    existing.PersonalHousePhoneDecrypt = row.Phone ?? string.Empty;
                    existing.PersonalMobilePhoneDecrypt = row.Mobile ?? string.Empty;
                    existing.PersonalEmailDecrypt = row.Email ?? string.Empty;
                    existing.Enable = enabled;
                    existing.RhEmployeeNumber = rhNumber;
                    existing.DeviceName = deviceName;
                    existing.UpdatedAt = DateTime.Now;
                    // Counted only when the update reports success.
                    if (logic.CrudService.Update(existing))
                    {
                        imported++;
                    }
                }
                else
                {
                    // New people get an exit date of 31/12/2100. Existing people keep theirs
                    // because the update branch never sets it. HoursPackage is 0 only when
                    // UseHourPackage is false.
                    var employee = new EmployeeDto
                    {
                        Number = newEmployeeNumber++,
                        Name = row.Name.Trim(),
                        Gender = gender,
                        DateBirthDecrypt = birthDate,
                        JoinDateDecrypt = admissionDate,
                        ExitDateDecrypt = new DateTime(2100, 12, 31),
                        AddressDecrypt = row.Address ?? string.Empty,
                        PostalCodeDecrypt = postalCode,
                        FiscalNumberDecrypt = string.IsNullOrWhiteSpace(row.FiscalNumber) ? "-1" : row.FiscalNumber,
                        SocialSecurityDecrypt = socialSecurity,
                        PersonalHousePhoneDecrypt = row.Phone ?? string.Empty,
                        PersonalMobilePhoneDecrypt = row.Mobile ?? string.Empty,
                        PersonalEmailDecrypt = row.Email ?? string.Empty,
                        Enable = enabled,
                        RhEmployeeNumber = rhNumber,
                        DeviceName = deviceName,
                        HoursPackage = logic.Parameters.ParametersDto.UseHourPackage ? 1 : 0,
                        IgnoreHolidays = logic.Parameters.ParametersDto.IgnoreHolidays,
                        IgnoreExtraHours = logic.Parameters.ParametersDto.IgnoreExtraHours
                    };

                    // The vacation summary for the current year is computed only after a
                    // successful add.
                    if (logic.CrudService.Add(employee))
                    {
                        logic.Core.CalcVacationsResume(employee.IdEmployees.ToString(), DateTime.Now.Year);
                        imported++;
                    }
                }
            }

            // Written once per batch. Inside Audit it is skipped when no user is in session.
            Audit(logic, AppIdentifiers.idSystemAuditTypeCreate,
                string.Format(CultureInfo.CurrentCulture, track.resources.Resources.Localization.Resx.ImportEmployeesIntegration, "PHC"));
            // Called once after the loop, so it runs after every row's write has been attempted.
            logic.RefreshEmployeeSessionData();
            return imported;
        }

        /// <summary>
        /// Exports extra hours dated from startDate to endInclusive, with one query per employee id
        /// in ascending date order. Rows therefore come out grouped by employee in the order of
        /// employeeIds. Ids with no employee in the session list, or with no records, yield
        /// nothing.
        /// </summary>
        public static List<ExtraHourRow> BuildExtraHours(
            ILogicContext logic,
            IReadOnlyList<Guid> employeeIds,
            DateTime startDate,
            DateTime endInclusive)
        {
            var rows = new List<ExtraHourRow>();
            // The enabled list wins whenever it is not null, so disabled employees are skipped
            // while that list is loaded. The full list is only a fallback.
            var employees = logic.EmployeeDetails.EmployeeEnabledList ?? logic.EmployeeDetails.EmployeeList ?? Enumerable.Empty<track.application.Dtos.Aggregates.EmployeeAggregateDto>();
            var typeExtraHours = logic.AuxiliarTables.TypeExtraHours ?? new List<TypeExtraHourDto>();

            foreach (var employeeId in employeeIds)
            {
                var employee = employees.FirstOrDefault(e => e.IdEmployees == employeeId)?.Employee;
                if (employee == null)
                {
                    continue;
                }

                var idList = new List<Guid> { employeeId };
                var extraHours = logic.CrudService.GetByFilters<ExtraHourDto>(
                    new[]
                    {
                        CrudFilter.In("IdEmployees", idList),
                        CrudFilter.Between("Date", startDate, endInclusive)
                    },
                    new[] { CrudOrderBy.Ascending("Date") });

                if (extraHours == null || extraHours.Count == 0)
                {
                    continue;
                }

                // The per-employee minimum is subtracted from each record, not from a total. With
                // a minimum of 1.0, a record of 2.5 exports 1.5 and a record of 0.5 is dropped. A
                // record of exactly 1.0 leaves 0 and is dropped by the next check.
                var minToExport = logic.Core.GetMinExtraHoursToExport(employee);
                foreach (var extraHour in extraHours)
                {
                    // Records whose type the helper flags are left out before any quantity math.
                    if (DomainLogicHelper.IsTypeExtraHoursToIgnoreApproved(extraHour.IdTypeExtraHours))
                    {
                        continue;
                    }

                    var quantity = extraHour.EffectiveQuantity;
                    if (minToExport > 0)
                    {
                        if (minToExport > quantity)
                        {
                            continue;
                        }

                        quantity -= minToExport;
                    }

                    if (quantity <= 0)
                    {
                        continue;
                    }

                    // The type code comes from the cached type list first, then from Core by id,
                    // then falls back to empty. Description and factor come only from the cached
                    // list and default to empty and 0.
                    var typeExtraHour = typeExtraHours.FirstOrDefault(x => x.IdTypeExtraHours == extraHour.IdTypeExtraHours);
                    // The stamp is "Eh" plus the first Guid segment. Math.Round on a decimal
                    // rounds half to even, so a quantity of 1.125 becomes 1.12.
                    rows.Add(new ExtraHourRow
                    {
                        Stamp = "Eh" + FirstGuidSegment(extraHour.IdExtraHours),
                        EmployeeNumber = ResolveEmployeeNumber(employee),
                        EmployeeName = employee.Name ?? string.Empty,
                        Date = extraHour.Date,
                        TypeCode = typeExtraHour?.Code
                            ?? logic.Core.GetCodeFromTypeExtraHours(extraHour.IdTypeExtraHours)
                            ?? string.Empty,
                        TypeDescription = typeExtraHour?.Description ?? string.Empty,
                        Quantity = Math.Round(quantity, 2),
                        Factor = typeExtraHour?.Factor ?? 0
                    });
                }
            }

            return rows;
        }

        /// <summary>
        /// Fetches absences for all ids in one repository call and keeps the repository's order.
        /// Absences whose employee is not in the session list are dropped.
        /// </summary>
        public static List<AbsenceRow> BuildAbsences(
            ILogicContext logic,
            IReadOnlyList<Guid> employeeIds,
            DateTime startDate,
            DateTime endInclusive)
        {
            var rows = new List<AbsenceRow>();
            var employees = logic.EmployeeDetails.EmployeeEnabledList ?? logic.EmployeeDetails.EmployeeList ?? Enumerable.Empty<track.application.Dtos.Aggregates.EmployeeAggregateDto>();
            var absences = logic.AbsenceRepository.GetAbsencesWithReasonListDto(
                employeeIds.ToList(),
                startDate,
                endInclusive,
                null,
                0,
                1,
                true);

            if (absences == null || absences.Count == 0)
            {
                return rows;
            }

            foreach (var absence in absences)
            {
                var employee = employees.FirstOrDefault(e => e.IdEmployees == absence.IdEmployee)?.Employee;
                if (employee == null)
                {
                    continue;
                }

                // Calendar days counted inclusively, weekends and holidays included; see
                // CountDays.
                var days = CountDays(absence.StartDate, absence.EndDate);
                // The salary, justification and meal flags default to false when the absence has
                // no Reason object. Reason code and name fall back to empty.
                rows.Add(new AbsenceRow
                {
                    IdAbsences = absence.IdAbsences.ToString(),
                    EmployeeNumber = ResolveEmployeeNumber(employee),
                    EmployeeName = employee.Name ?? string.Empty,
                    StartDate = absence.StartDate,
                    EndDate = absence.EndDate,
                    NumberDays = days,
                    ReasonCode = absence.ReasonCode ?? string.Empty,
                    ReasonName = absence.ReasonName ?? string.Empty,
                    DiscountFromSalary = absence.Reason?.DiscountFromSalary ?? false,
                    Justified = absence.Reason?.JustifiedAbsences ?? false,
                    DiscountMealAllowance = absence.Reason?.DiscountMealAllowance ?? false,
                    Hours = absence.Hours,
                    Minutes = absence.Minutes
                });
            }

            return rows;
        }

        /// <summary>
        /// Only vacations whose start date lies in the range are returned, ordered by start. One
        /// that starts before startDate but runs into the range is not included. Unlike the other
        /// rows, each row keeps the employee Guid.
        /// </summary>
        public static List<VacationRow> BuildVacations(
            ILogicContext logic,
            IReadOnlyList<Guid> employeeIds,
            DateTime startDate,
            DateTime endInclusive)
        {
            var rows = new List<VacationRow>();
            var employees = logic.EmployeeDetails.EmployeeEnabledList ?? logic.EmployeeDetails.EmployeeList ?? Enumerable.Empty<track.application.Dtos.Aggregates.EmployeeAggregateDto>();
            var vacations = logic.CrudService.GetByFilters<VacationDto>(
                new[]
                {
                    CrudFilter.In("IdEmployees", employeeIds.ToList()),
                    CrudFilter.Between("StartDate", startDate, endInclusive)
                },
                new[] { CrudOrderBy.Ascending("StartDate") });

            if (vacations == null || vacations.Count == 0)
            {
                return rows;
            }

            foreach (var vacation in vacations)
            {
                var employee = employees.FirstOrDefault(e => e.IdEmployees == vacation.IdEmployees)?.Employee;
                if (employee == null)
                {
                    continue;
                }

                rows.Add(new VacationRow
                {
                    Stamp = FirstGuidSegment(vacation.IdVacations),
                    IdEmployees = vacation.IdEmployees,
                    EmployeeNumber = ResolveEmployeeNumber(employee),
                    EmployeeName = employee.Name ?? string.Empty,
                    StartDate = vacation.StartDate,
                    EndDate = vacation.EndDate
                });
            }

            return rows;
        }

        /// <summary>
        /// Counts days from start to end, both inclusive and ignoring time of day, that are
        /// weekdays and that Core does not report as holidays for this employee. A Friday-to-Monday
        /// span with no holidays gives 2. The result never drops below 1, so an all-weekend span or
        /// an end before start still counts as 1.
        /// </summary>
        public static int CountVacationDays(ILogicContext logic, DateTime start, DateTime end, Guid idEmployee)
        {
            var days = 0;
            var cursor = start.Date;
            var endDate = end.Date;
            while (cursor <= endDate)
            {
                if (cursor.DayOfWeek != DayOfWeek.Saturday
                    && cursor.DayOfWeek != DayOfWeek.Sunday
                    && !logic.Core.VerifyHolidays(cursor, idEmployee))
                {
                    days++;
                }

                cursor = cursor.AddDays(1);
            }

            return days >= 1 ? days : 1;
        }

        /// <summary>
        /// Formats resourceFormat with "PHC" as argument {0} and records it as an action audit. A
        /// format without {0} simply ignores that argument.
        /// </summary>
        public static void AuditExport(ILogicContext logic, string resourceFormat)
        {
            Audit(logic, AppIdentifiers.idSystemAuditTypeAction,
                string.Format(CultureInfo.CurrentCulture, resourceFormat, "PHC"));
        }

        /// <summary>
        /// Does nothing without a logged-in user, so imports and exports still run but leave no
        /// audit entry. The same message fills all four text slots, and the source is recorded as
        /// "Portal".
        /// </summary>
        private static void Audit(ILogicContext logic, Guid auditType, string message)
        {
            if (logic.EmployeeDetails?.User == null)
            {
                return;
            }

            logic.Core.addSystemAudit(auditType, message, message, message, message, logic.EmployeeDetails.User.IdUsers, "Portal");
        }

        /// <summary>
        /// Soft-deleted employees are ignored, so an RH number that matches only deleted records
        /// leads to a new employee. If several live records match, the first one returned is
        /// updated.
        /// </summary>
        private static EmployeeDto FindByRhNumber(ILogicContext logic, string rhNumber)
        {
            var matches = logic.CrudService.GetByColumn<EmployeeDto>(rhNumber, "RhEmployeeNumber");
            return matches?.FirstOrDefault(e => !e.DeletedAt.HasValue);
        }

        /// <summary>
        /// Highest Number in the full, not only enabled, employee list plus one. A null or empty
        /// list gives 1.
        /// </summary>
        private static int NextEmployeeNumber(ILogicContext logic)
        {
            var all = logic.EmployeeDetails.EmployeeList;
            var max = 0;
            if (all != null)
            {
                foreach (var row in all)
                {
                    if (row.Employee != null && row.Employee.Number > max)
                    {
                        max = row.Employee.Number;
                    }
                }
            }

            return max + 1;
        }

        /// <summary>
        /// Every status counts as active except these four words, compared trimmed and
        /// case-insensitively. Blank or unknown statuses count as active.
        /// </summary>
        private static bool IsActiveStatus(string status)
        {
            var normalized = (status ?? string.Empty).Trim().ToLowerInvariant();
            return normalized != "inactivo" && normalized != "inativo" && normalized != "reformado" && normalized != "demitido";
        }

        /// <summary>
        /// Invariant culture is tried first, so a slash-separated date such as 03/04 is read month
        /// first. The current culture is used only when the invariant parse fails.
        /// </summary>
        private static DateTime ParseDate(string raw, DateTime fallback)
        {
            if (DateTime.TryParse(raw, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var parsed)
                || DateTime.TryParse(raw, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out parsed))
            {
                return parsed;
            }

            return fallback;
        }

        /// <summary>
        /// Keeps the first and last space-separated words, so "First Middle Last" becomes "First
        /// Last". A single word is returned as given, untrimmed.
        /// </summary>
        private static string BuildDeviceName(string name)
        {
            var parts = (name ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length > 1 ? parts[0] + " " + parts[parts.Length - 1] : name ?? string.Empty;
        }

        /// <summary>
        /// Prefers the trimmed RH number. When it is empty or "0" the internal Number is used
        /// instead, so RH "0" with Number 57 exports "57".
        /// </summary>
        private static string ResolveEmployeeNumber(EmployeeDto employee)
        {
            var rh = (employee.RhEmployeeNumber ?? string.Empty).Trim();
            if (!string.IsNullOrEmpty(rh) && rh != "0")
            {
                return rh;
            }

            return employee.Number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The default Guid format puts the first dash after 8 hex digits, so this returns those 8
        /// characters.
        /// </summary>
        private static string FirstGuidSegment(Guid id)
        {
            var raw = id.ToString();
            var dash = raw.IndexOf('-');
            return dash > 0 ? raw.Substring(0, dash) : raw;
        }

        /// <summary>
        /// Inclusive calendar-day count: the 3rd to the 5th gives 3, and an end before start still
        /// gives 1.
        /// </summary>
        private static int CountDays(DateTime start, DateTime end)
        {
            var days = (end.Date - start.Date).Days + 1;
            return days >= 1 ? days : 1;
        }

        /// <summary>
        /// Input row for ImportEmployees. String members start empty, so the import can call Length
        /// and IndexOf on them unless a caller sets one to null.
        /// </summary>
        public sealed class EmployeePreview
        {
            public int Number { get; set; }
            public string Stamp { get; set; } = string.Empty;
            public string Name { get; set; } = string.Empty;
            public string Address { get; set; } = string.Empty;
            public string PostalCode { get; set; } = string.Empty;
            public string BirthDateRaw { get; set; } = string.Empty;
            public string AdmissionDateRaw { get; set; } = string.Empty;
            public string Gender { get; set; } = string.Empty;
            public string IdentityCard { get; set; } = string.Empty;
            public string FiscalNumber { get; set; } = string.Empty;
            public string SocialSecurity { get; set; } = string.Empty;
            public string Phone { get; set; } = string.Empty;
            public string Mobile { get; set; } = string.Empty;
            public string Email { get; set; } = string.Empty;
            public string Status { get; set; } = string.Empty;
        }

        /// <summary>
        /// Export row built by BuildExtraHours. Quantity holds the value after the minimum
        /// deduction and rounding.
        /// </summary>
        public sealed class ExtraHourRow
        {
            public string Stamp { get; set; } = string.Empty;
            public string EmployeeNumber { get; set; } = string.Empty;
            public string EmployeeName { get; set; } = string.Empty;
            public DateTime Date { get; set; }
            public string TypeCode { get; set; } = string.Empty;
            public string TypeDescription { get; set; } = string.Empty;
            public decimal Quantity { get; set; }
            public decimal Factor { get; set; }
        }

        /// <summary>
        /// Export row built by BuildAbsences. NumberDays is the inclusive calendar span, and Hours
        /// and Minutes are copied from the absence unchanged.
        /// </summary>
        public sealed class AbsenceRow
        {
            public string IdAbsences { get; set; } = string.Empty;
            public string EmployeeNumber { get; set; } = string.Empty;
            public string EmployeeName { get; set; } = string.Empty;
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public int NumberDays { get; set; }
            public string ReasonCode { get; set; } = string.Empty;
            public string ReasonName { get; set; } = string.Empty;
            public bool DiscountFromSalary { get; set; }
            public bool Justified { get; set; }
            public bool DiscountMealAllowance { get; set; }
            public int Hours { get; set; }
            public int Minutes { get; set; }
        }

        /// <summary>
        /// Export row built by BuildVacations. It carries dates only; working days can be derived
        /// with CountVacationDays using IdEmployees.
        /// </summary>
        public sealed class VacationRow
        {
            public string Stamp { get; set; } = string.Empty;
            public Guid IdEmployees { get; set; }
            public string EmployeeNumber { get; set; } = string.Empty;
            public string EmployeeName { get; set; } = string.Empty;
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
        }
    }
}
