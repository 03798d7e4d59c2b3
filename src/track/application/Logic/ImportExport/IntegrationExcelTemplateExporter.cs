using System;
using System.Data;
using System.IO;
using ClosedXML.Excel;

namespace track.application.Logic.ImportExport
{
    /// <summary>
    /// Escreve uma DataTable numa folha Excel: os nomes das colunas na primeira linha, as linhas a
    /// seguir, como texto.
    /// </summary>
    public static class IntegrationExcelTemplateExporter
    {
        public static byte[] ToExcelBytes(DataTable table)
        {
            using (var workbook = new XLWorkbook())
            {
                // A blank table name falls back to "Dados" as the sheet name.
                IXLWorksheet sheet = workbook.Worksheets.Add(string.IsNullOrWhiteSpace(table.TableName) ? "Dados" : table.TableName);
                for (int column = 0; column < table.Columns.Count; column++)
                {
                    sheet.Cell(1, column + 1).Value = table.Columns[column].ColumnName;
                    for (int row = 0; row < table.Rows.Count; row++)
                    {
                        object value = table.Rows[row][column];
                        // Table row r goes to sheet row r + 2, below the header. DBNull becomes an
                        // empty cell, and every value is written as text.
                        sheet.Cell(row + 2, column + 1).Value = value == DBNull.Value ? string.Empty : Convert.ToString(value);
                    }
                }

                using (var stream = new MemoryStream())
                {
                    workbook.SaveAs(stream);
                    return stream.ToArray();
                }
            }
        }
    }
}
