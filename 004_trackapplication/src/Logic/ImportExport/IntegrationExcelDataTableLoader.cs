using System.Data;
using System.Globalization;
using System.Linq;
using ClosedXML.Excel;

namespace track.application.Logic.ImportExport
{
    /// <summary>
    /// Lê a primeira folha de um ficheiro Excel para uma DataTable: a primeira linha dá os nomes das
    /// colunas, as seguintes as linhas (texto na cultura atual). As colunas começam sempre em A, para
    /// que os índices das colunas correspondam às letras da folha.
    /// </summary>
    public static class IntegrationExcelDataTableLoader
    {
        public static DataTable LoadFirstWorksheet(string fullPath)
        {
            var table = new DataTable();
            using (var workbook = new XLWorkbook(fullPath))
            {
                IXLWorksheet sheet = workbook.Worksheets.First();
                IXLRange used = sheet.RangeUsed();
                if (used == null)
                {
                    return table;
                }

                int headerRow = used.FirstRow().RowNumber();
                int lastRow = used.LastRow().RowNumber();
                int lastColumn = used.LastColumn().ColumnNumber();
                for (int column = 1; column <= lastColumn; column++)
                {
                    string name = CellText(sheet.Cell(headerRow, column)).Trim();
                    // Blank or repeated headers get the column letter, as a DataTable needs unique names.
                    if (name.Length == 0 || table.Columns.Contains(name))
                    {
                        name = XLHelper.GetColumnLetterFromNumber(column);
                    }
                    table.Columns.Add(name, typeof(string));
                }

                for (int row = headerRow + 1; row <= lastRow; row++)
                {
                    DataRow dataRow = table.NewRow();
                    for (int column = 1; column <= lastColumn; column++)
                    {
                        dataRow[column - 1] = CellText(sheet.Cell(row, column));
                    }
                    table.Rows.Add(dataRow);
                }
            }

            return table;
        }

        private static string CellText(IXLCell cell)
        {
            return cell.Value.ToString(CultureInfo.CurrentCulture);
        }
    }
}
