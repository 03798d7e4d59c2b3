/*
 * Reads a TOConline employee spreadsheet into a DataTable for preview, supplies the blank import
 * template, and turns the previewed table into employee records. CommitMinimal walks the rows,
 * skips a detected header, and keys each row on the integer in its first column. A live employee
 * with that Number is updated; otherwise CreateMinimalEmployee builds a new one. Both paths then
 * go through ApplyOptionalColumns, which reads further columns by fixed position and only when the
 * table is wide enough. GetCell is the single cell reader, so every value arrives trimmed, and as
 * an empty string when the cell is absent or DBNull.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using track.application.Interfaces;
using track.domain;

namespace track.application.Logic.ImportExport
{
    /// <summary>
    /// Integração TOConline (portal): preview Excel e importação mínima de funcionários.
    /// </summary>
    public static class IntegrationTOConlinePortalImport
    {
        public static DataTable LoadPreview(string fullPath)
        {
            // Returns the first worksheet as loaded by the shared Excel loader; CommitMinimal
            // later receives this same table.
            return IntegrationExcelDataTableLoader.LoadFirstWorksheet(fullPath);
        }

        public static byte[] BuildEmployeeImportTemplateBytes()
        {
            // ApplyOptionalColumns reads cells by position, so a file filled from this template is
            // only read correctly when its columns keep that order.
            return IntegrationExcelEmployeeTemplate.BuildTOConlineTemplateBytes();
        }

        /// <summary>
        /// Colunas A–D: número (int), nome, Nº SS, Nº contribuinte.
        /// Funcionários existentes são encontrados pelo número e atualizados (nome e colunas opcionais); novos são criados com dados mínimos.
        /// </summary>
        public static int CommitMinimal(ILogicContext logic, DataTable table, bool addNewEmployees, bool updateExistingEmployees)
        {
            // A null or empty table imports nothing and makes no service calls.
            if (table == null || table.Rows.Count == 0)
            {
                return 0;
            }

            int importedCount = 0;
            // Only the first row is tested for a header: a first cell "Employee number" starts the
            // loop at row 1, while a first cell "7" is processed as data.
            int startRow = IsHeaderRow(table.Rows[0]) ? 1 : 0;

            for (int rowIndex = startRow; rowIndex < table.Rows.Count; rowIndex++)
            {
                DataRow row = table.Rows[rowIndex];
                int number;
                // NumberStyles.Integer with the invariant culture accepts an optional sign, so
                // "12" is accepted while "12.0" or "A12" skip the row without being reported.
                if (!int.TryParse(GetCell(row, 0), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    continue;
                }

                string name = GetCell(row, 1);
                if (string.IsNullOrWhiteSpace(name))
                {
                    continue;
                }

                // Matching is by Number among records without DeletedAt, so a soft-deleted
                // employee with the same number is ignored and, when addNewEmployees is true, a
                // new record is created.
                var existing = logic.CrudService.GetByColumn<domain.Entities.EmployeeDto>(number, "Number").FirstOrDefault(e => !e.DeletedAt.HasValue);
                if (existing != null)
                {
                    if (!updateExistingEmployees)
                    {
                        continue;
                    }

                    // Name is always overwritten on update; other fields change only as
                    // ApplyOptionalColumns decides.
                    existing.Name = name;
                    ApplyOptionalColumns(logic, existing, row, false);
                    existing.UpdatedAt = DateTime.Now;
                    logic.CrudService.Update(existing);
                    importedCount++;
                    continue;
                }

                if (!addNewEmployees)
                {
                    continue;
                }

                var employee = CreateMinimalEmployee(logic, number, name, row);
                logic.CrudService.Add(employee);
                // The current-year vacation summary is computed after Add, using the IdEmployees
                // of the added record.
                logic.Core.CalcVacationsResume(employee.IdEmployees.ToString(), DateTime.Now.Year);
                importedCount++;
            }

            return importedCount;
        }

        private static bool IsHeaderRow(DataRow row)
        {
            string first = GetCell(row, 0);
            if (int.TryParse(first, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
            {
                return false;
            }

            // A non-numeric first cell counts as a header when it contains "umber" in any case,
            // e.g. "Number" or "Employee Number". Any other text in row 0 is still skipped by the
            // integer check in CommitMinimal.
            return first.IndexOf("umber", StringComparison.OrdinalIgnoreCase) >= 0
                   || string.Equals(first, "Number", StringComparison.OrdinalIgnoreCase);
        }

        private static domain.Entities.EmployeeDto CreateMinimalEmployee(ILogicContext logic, int number, string name, DataRow dr)
        {
            // DeviceName keeps at most the first 10 characters, e.g. "Administration" becomes
            // "Administra".
            string deviceName = name.Length > 10 ? name.Substring(0, 10) : name;
            // Fields the sheet may lack get defaults: birth date one year back, join date now, a
            // fixed far-future exit date, the department of the employee in the current session,
            // and the application's default city and nationality identifiers.
            var employee = new domain.Entities.EmployeeDto
            {
                Number = number,
                Name = name,
                Enable = true,
                DeviceName = deviceName,
                DateBirthDecrypt = DateTime.Now.AddYears(-1),
                JoinDateDecrypt = DateTime.Now,
                IdDepartment = logic.EmployeeDetails.Department.IdDepartment,
                City = AppIdentifiers.idCity,
                Nationality = AppIdentifiers.idNationality,
                ExitDateDecrypt = new DateTime(2100, 12, 31)
            };
            // Optional columns run last so that values from the sheet replace these defaults.
            ApplyOptionalColumns(logic, employee, dr, true);
            return employee;
        }

        /// <summary>
        /// Colunas opcionais: C=SS, D=Fiscal, E=admissão, I=data nasc., J=cartão, Q=endereço, R=CP, S=localidade, U=e-mail, V–W=telefones, AI=departamento (id ou nome).
        /// </summary>
        private static void ApplyOptionalColumns(ILogicContext logic, domain.Entities.EmployeeDto employee, DataRow dr, bool isNew)
        {
            if (dr.Table.Columns.Count > 2)
            {
                string ss = GetCell(dr, 2);
                if (!string.IsNullOrWhiteSpace(ss))
                {
                    employee.SocialSecurityDecrypt = ss;
                }
            }

            if (dr.Table.Columns.Count > 3)
            {
                string fiscal = GetCell(dr, 3);
                if (!string.IsNullOrWhiteSpace(fiscal))
                {
                    employee.FiscalNumberDecrypt = fiscal;
                }
            }

            if (dr.Table.Columns.Count > 4)
            {
                string joinText = GetCell(dr, 4);
                if (DateTime.TryParse(joinText, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime joinDate))
                {
                    employee.JoinDateDecrypt = joinDate;
                }
            }

            if (dr.Table.Columns.Count > 8)
            {
                string birthText = GetCell(dr, 8);
                if (DateTime.TryParse(birthText, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime birth))
                {
                    employee.DateBirthDecrypt = birth;
                }
            }

            if (dr.Table.Columns.Count > 9)
            {
                string card = GetCell(dr, 9);
                if (!string.IsNullOrWhiteSpace(card))
                {
                    employee.IdentityTicketDecrypt = card;
                }
            }

            if (dr.Table.Columns.Count > 16)
            {
                employee.AddressDecrypt = GetCell(dr, 16);
            }

            if (dr.Table.Columns.Count > 17)
            {
                employee.PostalCodeDecrypt = GetCell(dr, 17);
            }

            if (dr.Table.Columns.Count > 18)
            {
                string locality = GetCell(dr, 18);
                if (!string.IsNullOrWhiteSpace(locality))
                {
                    // GUID text is used directly as the city ID. Otherwise the trimmed text is
                    // looked up by Name, and the first match is used unless its ID is Guid.Empty;
                    // City stays unchanged when nothing matches.
                    if (Guid.TryParse(locality, out Guid idCity))
                    {
                        employee.City = idCity;
                    }
                    else
                    {
                        var cityMatch = logic.CrudService.GetByColumn<domain.Entities.CityDto>(locality.Trim(), "Name").FirstOrDefault();
                        if (cityMatch != null)
                        {
                            Guid cid = cityMatch.IdCity;
                            if (cid != Guid.Empty)
                            {
                                employee.City = cid;
                            }
                        }
                    }
                }
            }

            if (dr.Table.Columns.Count > 20)
            {
                employee.PersonalEmailDecrypt = GetCell(dr, 20);
            }

            if (dr.Table.Columns.Count > 21)
            {
                employee.PersonalHousePhoneDecrypt = GetCell(dr, 21);
            }

            if (dr.Table.Columns.Count > 22)
            {
                employee.PersonalMobilePhoneDecrypt = GetCell(dr, 22);
            }

            if (dr.Table.Columns.Count > 34)
            {
                string department = GetCell(dr, 34);
                if (!string.IsNullOrWhiteSpace(department))
                {
                    // Department resolves like locality: GUID text first, then the first
                    // department whose Name equals the trimmed text, with no change when none
                    // matches.
                    if (Guid.TryParse(department, out Guid idDepartment))
                    {
                        employee.IdDepartment = idDepartment;
                    }
                    else
                    {
                        var departmentMatch = logic.CrudService.GetByColumn<domain.Entities.DepartmentDto>(department.Trim(), "Name").FirstOrDefault();
                        if (departmentMatch != null)
                        {
                            employee.IdDepartment = departmentMatch.IdDepartment;
                        }
                    }
                }
            }
        }

        private static string GetCell(DataRow row, int index)
        {
            // Out-of-range indexes read as empty instead of throwing, so reading the name column
            // of a one-column sheet yields a blank name.
            if (row.Table.Columns.Count <= index)
            {
                return string.Empty;
            }

            object value = row[index];
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }

            return value.ToString()?.Trim() ?? string.Empty;
        }
    }
}
