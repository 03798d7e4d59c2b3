/*
 * Imports single-day vacations from a portal spreadsheet whose rows hold an internal employee
 * number, a date, a quantity and an optional half-day period. LoadPreview and
 * HasRowsWithValidEmployeeNumber serve the preview step. Commit then validates each row in order
 * (employee, date, quantity, period) and passes each valid row to CheckVacationsToAddOrEdit. A
 * failing row does not stop the import: its 1-based position goes into a per-category list, and
 * BuildDetailMessage turns those lists into the detail text returned through the out parameters.
 * BuildTemplateExcelBytes produces the four-column sheet this reader expects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using track.application.Interfaces;
using track.domain;
using track.domain.Constants;

namespace track.application.Logic.ImportExport
{
    /// <summary>
    /// Férias a partir do ficheiro Excel do portal (nº colaborador interno = Number).
    /// Validação e criação usam <c>CheckVacationsToAddOrEdit</c>.
    /// </summary>
    public static class IntegrationVacationsExcelPortalImport
    {
        /// <summary>
        /// Texto gravado em <c>Observation</c> nas férias importadas deste processo.
        /// </summary>
        private const string VacationImportObservation = "Vacation import from Excel";

        public static DataTable LoadPreview(string fullPath)
        {
            return IntegrationExcelDataTableLoader.LoadFirstWorksheet(fullPath);
        }

        /// <summary>
        /// Indica se o separador pode prosseguir: existe tabela com linhas e pelo menos uma com nº colaborador inteiro na coluna 0 (preview, antes do processamento).
        /// </summary>
        public static bool HasRowsWithValidEmployeeNumber(DataTable table)
        {
            // Null or empty tables stop here, so the count below never runs on missing rows.
            if (table == null || table.Rows == null || table.Rows.Count <= 0)
                return false;

            return CountRowsWithValidEmployeeNumber(table) > 0;
        }

        /// <summary>
        /// Importa as férias das linhas do Excel e devolve o número de férias criadas.
        /// Havendo erros, o título e o texto de detalhe são preenchidos com os erros por linha.
        /// </summary>
        public static int Commit(ILogicContext logic, DataTable dtExcel, string portalBaseUrl, out string detailTitle, out string detailText)
        {
            detailTitle = string.Empty;
            detailText = string.Empty;

            if (dtExcel == null || dtExcel.Rows.Count == 0)
            {
                return 0;
            }

            // When no row has an integer in column 0, the method returns 0 with no detail text, so
            // a wrong file produces no per-row errors.
            if (CountRowsWithValidEmployeeNumber(dtExcel) == 0)
            {
                return 0;
            }

            List<int> rowsEmployeeNotFound = new List<int>();
            List<int> rowsInvalidDate = new List<int>();
            List<int> rowsInvalidQuantity = new List<int>();
            List<int> rowsInvalidPeriod = new List<int>();
            List<string> rowsVacationErrors = new List<string>();
            int importedCount = 0;

            for (int i = 0; i < dtExcel.Rows.Count; i++)
            {
                DataRow row = dtExcel.Rows[i];
                // Rows whose first cell is not an integer, such as a header or the template's
                // explanation row, are skipped without being reported.
                if (!int.TryParse(GetCellString(row, 0), out int internalEmployeeNumber))
                {
                    continue;
                }

                // Reported row numbers are 1-based positions in the table: the row at index 0 is
                // reported as 1.
                int excelRowNumber = i + 1;
                // Employees are matched by Number in the cached AuxiliarTables list, so one
                // missing from that cache is reported as not found.
                var employee = logic.AuxiliarTables.Employees.FirstOrDefault(e => e.Number == internalEmployeeNumber);
                if (employee == null)
                {
                    rowsEmployeeNotFound.Add(excelRowNumber);
                    continue;
                }

                string dateText = GetCellString(row, 1);
                // The current culture is tried first and the invariant culture second, so both a
                // locally formatted date and an invariant-format one are accepted.
                if (!DateTime.TryParse(dateText, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date)
                    && !DateTime.TryParse(dateText, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    rowsInvalidDate.Add(excelRowNumber);
                    continue;
                }

                if (!TryParseQuantity(GetCellString(row, 2), out double quantity))
                {
                    rowsInvalidQuantity.Add(excelRowNumber);
                    continue;
                }

                // The period column is optional; a three-column sheet yields an empty period,
                // which means morning for a half day.
                string periodText = dtExcel.Columns.Count >= 4 ? GetCellString(row, 3) : string.Empty;
                // Any quantity other than 1 or 0.5 also fails here. For example, "2" passes
                // TryParseQuantity but is reported under invalid period, and the resolver's
                // message is discarded.
                if (!TryResolveVacationType(quantity, periodText, out Guid idVacType, out _))
                {
                    rowsInvalidPeriod.Add(excelRowNumber);
                    continue;
                }

                // Each row is one day: the start is the date at midnight and the end comes from
                // GetEndDay for that same day.
                DateTime dateStart = date.Date;
                DateTime dateEnd = AppConstants.GetEndDay(date.Date);
                Guid idEmployeeVac = employee.IdEmployees;
                var result = logic.Core.CheckVacationsToAddOrEdit(null, idEmployeeVac, dateStart, dateEnd, idVacType, VacationImportObservation, portalBaseUrl);
                // A null result, or one with Success false, is recorded with its message (or the
                // generic localized error when there is none), and the loop moves on.
                if (result == null || result.Success == false)
                {
                    string err = result?.ErrorMessage ?? track.resources.Resources.Localization.Resx.Error;
                    rowsVacationErrors.Add($"{excelRowNumber}: {err}");
                    continue;
                }

                importedCount++;
            }

            bool hadStructuralErrors = rowsEmployeeNotFound.Count > 0 || rowsInvalidDate.Count > 0
                                       || rowsInvalidQuantity.Count > 0 || rowsInvalidPeriod.Count > 0;
            bool hadVacationErrors = rowsVacationErrors.Count > 0;
            // Both error kinds fill the detail, so a caller can test detailText for emptiness to
            // learn whether anything failed.
            if (hadStructuralErrors || hadVacationErrors)
            {
                detailTitle = track.resources.Resources.Localization.Resx.Vacations + " — Excel";
                detailText = BuildDetailMessage(rowsEmployeeNotFound, rowsInvalidDate, rowsInvalidQuantity, rowsInvalidPeriod, rowsVacationErrors);
            }

            return importedCount;
        }

        /// <summary>
        /// Builds a heading, a blank line, and one line per non-empty category listing row numbers
        /// joined by ", " (rows 3 and 7 give "...: 3, 7"). Each vacation error follows as "row:
        /// message", and TrimEnd drops the final line break.
        /// </summary>
        private static string BuildDetailMessage(List<int> rowsEmployeeNotFound,
            List<int> rowsInvalidDate,
            List<int> rowsInvalidQuantity,
            List<int> rowsInvalidPeriod,
            List<string> rowsVacationErrors)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Processo concluído, no entanto foram encontrados os seguintes erros:");
            sb.AppendLine();

            if (rowsEmployeeNotFound.Count > 0)
            {
                sb.AppendLine("Linhas com funcionário não encontrado (nº linha): " + string.Join<int>(", ", rowsEmployeeNotFound));
            }

            if (rowsInvalidDate.Count > 0)
            {
                sb.AppendLine("Linhas com data inválida (nº linha): " + string.Join<int>(", ", rowsInvalidDate));
            }

            if (rowsInvalidQuantity.Count > 0)
            {
                sb.AppendLine("Linhas com quantidade inválida — use 1 ou 0,5 (nº linha): " + string.Join<int>(", ", rowsInvalidQuantity));
            }

            if (rowsInvalidPeriod.Count > 0)
            {
                sb.AppendLine("Linhas com período inválido — use M, T ou vazio para meio dia (nº linha): " + string.Join<int>(", ", rowsInvalidPeriod));
            }

            foreach (string vacLine in rowsVacationErrors)
            {
                sb.AppendLine(vacLine);
            }

            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Uses the same integer test as the Commit loop (current culture), so the early return and
        /// the loop agree on which rows count.
        /// </summary>
        private static int CountRowsWithValidEmployeeNumber(DataTable table)
        {
            int count = 0;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (int.TryParse(GetCellString(table.Rows[i], 0), out _))
                {
                    count++;
                }
            }

            return count;
        }

        private static string GetCellString(DataRow row, int columnIndex)
        {
            // Null rows, negative indexes and indexes past the last column all read as empty.
            if (row == null || columnIndex < 0 || columnIndex >= row.Table.Columns.Count)
            {
                return string.Empty;
            }

            var value = row[columnIndex];
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }

            return value.ToString()?.Trim() ?? string.Empty;
        }

        /// <summary>
        /// Blank text fails as an invalid quantity. Only parsing happens here; whether the value is
        /// 1 or 0.5 is decided by TryResolveVacationType.
        /// </summary>
        private static bool TryParseQuantity(string text, out double quantity)
        {
            quantity = 0;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            string trimmed = text.Trim();
            // Float takes no group separator, so "0,5" is left to the pt-PT attempt.
            if (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out quantity))
            {
                return true;
            }

            // NumberStyles.Any also allows pt-PT group separators and currency symbols, so some
            // text the invariant attempt rejected can still succeed here.
            if (double.TryParse(trimmed, NumberStyles.Any, new CultureInfo("pt-PT"), out quantity))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the quantity to one of three vacation type identifiers: 1 gives a full day, and 0.5
        /// gives morning or afternoon by period. The 0.0001 tolerance absorbs floating-point error,
        /// so 0.50001 still counts as half a day while 0.6 is rejected.
        /// </summary>
        private static bool TryResolveVacationType(double quantity, string periodToken, out Guid idTypeVac, out string errorMessage)
        {
            idTypeVac = Guid.Empty;
            errorMessage = string.Empty;

            if (Math.Abs(quantity - 1.0) < 0.0001)
            {
                idTypeVac = AppIdentifiers.idVacationsDay;
                return true;
            }

            if (Math.Abs(quantity - 0.5) < 0.0001)
            {
                string period = (periodToken ?? string.Empty).Trim();
                if (period.Length == 0)
                {
                    // Meio dia sem período indicado: manhã.
                    idTypeVac = AppIdentifiers.idVacationsMorning;
                    return true;
                }

                // The period is compared case-insensitively, so "m" and "t" are accepted, while
                // any other text, e.g. "N", fails.
                string upperPeriod = period.ToUpperInvariant();
                if (upperPeriod == "M")
                {
                    idTypeVac = AppIdentifiers.idVacationsMorning;
                    return true;
                }

                if (upperPeriod == "T")
                {
                    idTypeVac = AppIdentifiers.idVacationsAfternoon;
                    return true;
                }

                errorMessage = "Invalid period for half day (use M, T or leave empty).";
                return false;
            }

            // Quantities other than 1 or 0.5 return false with an empty errorMessage.
            return false;
        }

        /// <summary>
        /// Builds a sheet with the four columns Commit reads, all string-typed, plus one
        /// explanatory row. That row has text in column 0, so if it is left in the file, Commit
        /// skips it as a non-numeric row.
        /// </summary>
        public static byte[] BuildTemplateExcelBytes()
        {
            var dt = new DataTable();
            dt.Columns.Add("Nº Funcionário", typeof(string));
            dt.Columns.Add("Data", typeof(string));
            dt.Columns.Add("Quantidade (1 ou 0,5)", typeof(string));
            dt.Columns.Add("Período (opcional: M ou T; vazio = manhã para 0,5)", typeof(string));

            var example = dt.NewRow();
            example[0] = "Número interno do funcionário (inteiro).";
            example[1] = "Dia de férias (formato de data reconhecido pelo Excel).";
            example[2] = "1 = dia completo; 0,5 ou 0.5 = meio dia (combinar com a coluna Período).";
            example[3] = "Só para quantidade 0,5: M = manhã, T = tarde; vazio = manhã. Ignorada se quantidade = 1.";
            dt.Rows.Add(example);

            return IntegrationExcelTemplateExporter.ToExcelBytes(dt);
        }
    }
}
