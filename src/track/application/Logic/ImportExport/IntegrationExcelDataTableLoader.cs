using System.Data;
using System.Globalization;
using System.Linq;
using ClosedXML.Excel;

namespace track.application.Logic.ImportExport
{
    /// <summary>
    /// Lê a primeira folha de um ficheiro Excel para uma DataTable: cada linha usada, desde a linha 1
    /// (o cabeçalho incluído), é uma linha da tabela, com o texto na cultura atual; a linha i da tabela
    /// é a linha i + 1 da folha. As colunas começam sempre em A e têm o nome da sua letra, para que os
    /// índices das colunas correspondam às letras da folha.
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

                int lastRow = used.LastRow().RowNumber();
                int lastColumn = used.LastColumn().ColumnNumber();
                for (int column = 1; column <= lastColumn; column++)
                {
                    table.Columns.Add(XLHelper.GetColumnLetterFromNumber(column), typeof(string));
                }

                for (int row = 1; row <= lastRow; row++)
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
