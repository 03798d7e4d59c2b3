using System.Data;
using ClosedXML.Excel;

namespace track.application.Logic.ImportExport
{
    /// <summary>
    /// Modelo Excel da importação de funcionários TOConline: as colunas que
    /// <see cref="IntegrationTOConlinePortalImport"/> lê estão nas suas posições (A–D, E, I, J, Q–S,
    /// U–W, AI); as restantes ficam com a letra da coluna e são ignoradas.
    /// </summary>
    public static class IntegrationExcelEmployeeTemplate
    {
        public static byte[] BuildTOConlineTemplateBytes()
        {
            string[] headers = new string[35];
            headers[0] = "Número";
            headers[1] = "Nome";
            headers[2] = "Nº Segurança Social";
            headers[3] = "Nº Contribuinte";
            headers[4] = "Data de admissão";
            headers[8] = "Data de nascimento";
            headers[9] = "Cartão de cidadão";
            headers[16] = "Morada";
            headers[17] = "Código postal";
            headers[18] = "Localidade";
            headers[20] = "E-mail";
            headers[21] = "Telefone";
            headers[22] = "Telemóvel";
            headers[34] = "Departamento";

            var table = new DataTable("Funcionarios");
            for (int column = 0; column < headers.Length; column++)
            {
                table.Columns.Add(headers[column] ?? XLHelper.GetColumnLetterFromNumber(column + 1), typeof(string));
            }

            return IntegrationExcelTemplateExporter.ToExcelBytes(table);
        }
    }
}
