/*
 * Handles employee and department imports from Kamae and builds workday rows for export to it. The
 * nested preview classes carry the rows, and three static methods act on them. ImportDepartments
 * adds departments missing by name under a fixed parent. ImportEmployees inserts or updates
 * employees keyed on Number, then writes an audit entry and refreshes the session.
 * BuildWorkResumes flattens the work resume aggregate into export rows. The Kamae number is stored
 * in RhEmployeeNumber on import and read back on export, falling back to Number when it is not an
 * integer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Interfaces;
using track.domain;
using track.domain.Entities;

namespace track.application.Logic.ImportExport
{
    /// <summary>
    /// Import helper methods for integrations with other systems (e.g. Kamae).
    /// </summary>
    public static class KamaeGestPortal
    {
        /// <summary>
        /// Department row from Kamae; ImportDepartments matches and creates by Name only.
        /// </summary>
        public sealed class DepartmentPreview
        {
            public int Id { get; set; }
            public string Name { get; set; } = string.Empty;
        }

        /// <summary>
        /// Employee row from Kamae; Id becomes both the portal Number and RhEmployeeNumber. String
        /// properties default to empty, and ImportEmployees reads their Length and IndexOf
        /// directly.
        /// </summary>
        public sealed class EmployeePreview
        {
            public int Id { get; set; }
            public string Name { get; set; } = string.Empty;
            public DateTime BirthDate { get; set; }
            public string Gender { get; set; } = string.Empty;
            public string Address { get; set; } = string.Empty;
            public string PostalCode { get; set; } = string.Empty;
            public DateTime AdmissionDate { get; set; }
            public string IdentityCard { get; set; } = string.Empty;
            public string FiscalNumber { get; set; } = string.Empty;
            public string SocialSecurity { get; set; } = string.Empty;
            public string Phone { get; set; } = string.Empty;
            public string Mobile { get; set; } = string.Empty;
            public string CompanyPhone { get; set; } = string.Empty;
            public string Email { get; set; } = string.Empty;
            public string Notes { get; set; } = string.Empty;
            public string InternalReference { get; set; } = string.Empty;
        }

        /// <summary>
        /// One export row per employee and day; the hour and late-time fields are copied unchanged
        /// from the work resume's DateTime fields.
        /// </summary>
        public sealed class WorkResumePreview
        {
            public string IdWorkResume { get; set; } = string.Empty;
            public string IdEmployee { get; set; } = string.Empty;
            /// <summary>
            /// Employee number exported to Kamae (RhEmployeeNumber when numeric, otherwise Number).
            /// </summary>
            public int KamaeEmployeeId { get; set; }
            public string EmployeeName { get; set; } = string.Empty;
            public DateTime Date { get; set; }
            public bool OnAbsences { get; set; }
            public bool OnVacations { get; set; }
            public bool Exempt { get; set; }
            public DateTime ExpectedWorkHours { get; set; }
            public DateTime EffectiveWorkHours { get; set; }
            public DateTime ExtraHours { get; set; }
            public bool Late { get; set; }
            public bool Fault { get; set; }
            public DateTime LateTime { get; set; }
        }

        /// <summary>
        /// Returns how many names are present after the call, counting both departments that
        /// already existed and newly added ones. Blank names are skipped, and failed adds are not
        /// counted.
        /// </summary>
        public static int ImportDepartments(ILogicContext logic, IReadOnlyList<DepartmentPreview> rows)
        {
            int count = 0;
            var departments = logic.AuxiliarTables.Departments ?? new List<DepartmentDto>();

            foreach (var row in rows)
            {
                string name = (row.Name ?? string.Empty).Trim();
                if (name.Length == 0)
                {
                    continue;
                }

                // Names longer than 50 characters are cut to 50 before matching, so two names
                // sharing their first 50 characters resolve to the same department.
                if (name.Length > 50)
                {
                    name = name.Substring(0, 50);
                }

                // Matching is case-insensitive and ignores soft-deleted departments, e.g. "SALES"
                // matches an existing "Sales".
                bool exists = departments.Any(d =>
                    string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)
                    && !d.DeletedAt.HasValue);
                if (exists)
                {
                    count++;
                    continue;
                }

                // New departments are placed under the fixed root department identifier.
                var department = new DepartmentDto
                {
                    IdFather = AppIdentifiers.idDepartment,
                    Name = name,
                };

                if (logic.CrudService.Add(department))
                {
                    // Adding to the working list lets a repeated name later in the same batch
                    // match as existing instead of being inserted twice. The session's
                    // DepartmentList is kept in step when it exists.
                    departments.Add(department);
                    logic.EmployeeDetails.DepartmentList?.Add(department);
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns the number of employees successfully added or updated; rows with a non-positive
        /// Id or a blank Name are skipped.
        /// </summary>
        public static int ImportEmployees(ILogicContext logic, IReadOnlyList<EmployeePreview> rows)
        {
            int count = 0;
            foreach (var row in rows)
            {
                if (row.Id <= 0 || string.IsNullOrWhiteSpace(row.Name))
                {
                    continue;
                }

                // RhEmployeeNumber stores the Kamae Id as invariant text, which BuildWorkResumes
                // parses back.
                string employeeNr = row.Id.ToString(CultureInfo.InvariantCulture);
                var existing = logic.CrudService.GetByColumn<EmployeeDto>(row.Id, "Number")
                    ?.FirstOrDefault(e => !e.DeletedAt.HasValue);

                // Gender is 1 when the text contains "f" anywhere, case-insensitively, and 0
                // otherwise; "F" gives 1 and "M" gives 0.
                int gender = row.Gender.IndexOf("f", StringComparison.OrdinalIgnoreCase) >= 0 ? 1 : 0;
                // Postal code is cut to 8 characters and notes to 250 before either path uses
                // them.
                string postalCode = row.PostalCode.Length > 8 ? row.PostalCode.Substring(0, 8) : row.PostalCode;
                string notes = row.Notes.Length > 250 ? row.Notes.Substring(0, 250) : row.Notes;

                // Blank or "0" social security becomes "-1", as does a blank fiscal number below,
                // so neither field is stored empty.
                string socialSecurity = string.IsNullOrWhiteSpace(row.SocialSecurity) || row.SocialSecurity == "0"
                    ? "-1"
                    : row.SocialSecurity.Trim();

                // DeviceName keeps the first and last words, so "First Middle Last" gives "First
                // Last"; a one-word name is used as given, without trimming.
                string[] nameParts = row.Name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string deviceName = nameParts.Length > 1 ? $"{nameParts[0]} {nameParts[nameParts.Length - 1]}" : row.Name;

                if (existing != null)
                {
                    existing.Name = row.Name.Trim();
                    existing.Gender = gender;
                    existing.AddressDecrypt = row.Address;
                    existing.PostalCodeDecrypt = postalCode;
                    // A missing birth date (DateTime.MinValue) defaults to 25 years before now,
                    // and a missing admission date defaults to now.
                    existing.DateBirthDecrypt = row.BirthDate == DateTime.MinValue ? DateTime.Now.AddYears(-25) : row.BirthDate;
                    existing.JoinDateDecrypt = row.AdmissionDate == DateTime.MinValue ? DateTime.Now : row.AdmissionDate;
                    existing.FiscalNumberDecrypt = string.IsNullOrWhiteSpace(row.FiscalNumber) ? "-1" : row.FiscalNumber;
                    existing.SocialSecurityDecrypt = socialSecurity;
                    existing.PersonalHousePhoneDecrypt = row.Phone;
                    existing.PersonalMobilePhoneDecrypt = row.Mobile;
                    existing.CompanyPhoneDecrypt = row.CompanyPhone;
                    existing.PersonalEmailDecrypt = row.Email;
                    existing.NotesDecrypt = notes;
                    existing.RhEmployeeNumber = employeeNr;
                    existing.DeviceName = deviceName;
                    existing.UpdatedAt = DateTime.Now;

                    // Update leaves Number, Enable, the exit date and the parameter-driven fields
                    // as they were; only a successful Update is counted.
                    if (logic.CrudService.Update(existing))
                    {
                        count++;
                    }
                }
                else
                {
                    // New employees also get Enable, a fixed far-future exit date, and
                    // HoursPackage plus the two ignore flags from the global parameters, none of
                    // which the update path sets.
                    var employee = new EmployeeDto
                    {
                        Number = row.Id,
                        Name = row.Name.Trim(),
                        Gender = gender,
                        AddressDecrypt = row.Address,
                        PostalCodeDecrypt = postalCode,
                        DateBirthDecrypt = row.BirthDate == DateTime.MinValue ? DateTime.Now.AddYears(-25) : row.BirthDate,
                        JoinDateDecrypt = row.AdmissionDate == DateTime.MinValue ? DateTime.Now : row.AdmissionDate,
                        ExitDateDecrypt = new DateTime(2100, 12, 31),
                        FiscalNumberDecrypt = string.IsNullOrWhiteSpace(row.FiscalNumber) ? "-1" : row.FiscalNumber,
                        SocialSecurityDecrypt = socialSecurity,
                        PersonalHousePhoneDecrypt = row.Phone,
                        PersonalMobilePhoneDecrypt = row.Mobile,
                        CompanyPhoneDecrypt = row.CompanyPhone,
                        PersonalEmailDecrypt = row.Email,
                        NotesDecrypt = notes,
                        RhEmployeeNumber = employeeNr,
                        DeviceName = deviceName,
                        Enable = true,
                        HoursPackage = logic.Parameters.ParametersDto.UseHourPackage ? 1 : 0,
                        IgnoreHolidays = logic.Parameters.ParametersDto.IgnoreHolidays,
                        IgnoreExtraHours = logic.Parameters.ParametersDto.IgnoreExtraHours
                    };

                    if (logic.CrudService.Add(employee))
                    {
                        // The current-year vacation summary is built only after Add succeeds,
                        // using the IdEmployees of the added record.
                        logic.Core.CalcVacationsResume(employee.IdEmployees.ToString(), DateTime.Now.Year);
                        count++;
                    }
                }
            }

            // One audit entry is written per call, even when no row was imported, and only when a
            // user is present in the session.
            if (logic.EmployeeDetails?.User != null)
            {
                string description = string.Format(CultureInfo.CurrentCulture, track.resources.Resources.Localization.Resx.ImportEmployeesIntegration, "Kamae");
                logic.Core.addSystemAudit(
                    AppIdentifiers.idSystemAuditTypeAction,
                    description,
                    description,
                    description,
                    description,
                    logic.EmployeeDetails.User.IdUsers,
                    "Portal");
            }

            // The session's employee data is refreshed once after all rows, so cached lists
            // reflect the inserts and updates.
            logic.RefreshEmployeeSessionData();
            return count;
        }

        /// <summary>
        /// Builds workday rows for the Kamae export from the work resume aggregate.
        /// </summary>
        public static List<WorkResumePreview> BuildWorkResumes(ILogicContext logic, IReadOnlyList<Guid> employeeIds, DateTime startDate, DateTime endInclusive)
        {
            List<WorkResumePreview> result = new List<WorkResumePreview>();
            // Every optional section of the aggregate is turned off; only WorkResume and Employee
            // are read below.
            List<WorkResumeAggregateDto> rows = logic.WorkResumeRepository.GetWorkResumeAggregate(
                employeeIds.ToList(),
                startDate,
                endInclusive,
                includeAbsences: false,
                includeVacations: false,
                includeUnjustifiedExits: false,
                includeUnjustifiedLates: false,
                includeWorkSchedules: false,
                includeBalances: false,
                includeBalanceClosing: false);

            if (rows == null || rows.Count <= 0)
            {
                return result;
            }

            foreach (WorkResumeAggregateDto row in rows)
            {
                WorkResumeDto workResume = row.WorkResume;
                EmployeeDto employee = row.Employee;
                // Rows missing either part are skipped rather than exported with blanks.
                if (workResume == null || employee == null)
                {
                    continue;
                }

                int kamaeEmployeeId;
                // RhEmployeeNumber "123" gives 123, while a null or non-integer value such as
                // "A12" falls back to Number.
                if (!int.TryParse(employee.RhEmployeeNumber, NumberStyles.Integer, CultureInfo.InvariantCulture, out kamaeEmployeeId))
                {
                    kamaeEmployeeId = employee.Number;
                }

                result.Add(new WorkResumePreview
                {
                    IdWorkResume = workResume.IdWorkResume.ToString(),
                    IdEmployee = employee.IdEmployees.ToString(),
                    KamaeEmployeeId = kamaeEmployeeId,
                    EmployeeName = employee.Name ?? string.Empty,
                    Date = workResume.Date,
                    OnAbsences = workResume.IsOnAbsences,
                    OnVacations = workResume.IsOnVacancies,
                    Exempt = workResume.Isento,
                    ExpectedWorkHours = workResume.MinWorkHours,
                    EffectiveWorkHours = workResume.EfectiveWorkHours,
                    ExtraHours = workResume.ExtraHours,
                    Late = workResume.Late,
                    Fault = workResume.Fault,
                    LateTime = workResume.LateTime
                });
            }

            return result;
        }
    }
}
