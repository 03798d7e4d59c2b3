using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using track.application.Logic.ImportExport;

namespace track
{
    public static partial class Program
    {
        /// <summary>template toconline|vacations OUT.xlsx: writes the Excel template to fill.</summary>
        private static int Template(IReadOnlyList<string> args, TextWriter output)
        {
            // Exactly a kind and an output path. An existing file at that path is overwritten.
            Arguments(args, 3, 3);
            byte[] bytes = args[1] switch
            {
                "toconline" => IntegrationTOConlinePortalImport.BuildEmployeeImportTemplateBytes(),
                "vacations" => IntegrationVacationsExcelPortalImport.BuildTemplateExcelBytes(),
                _ => throw new UsageException()
            };
            File.WriteAllBytes(args[2], bytes);
            output.WriteLine("written to " + args[2]);
            return 0;
        }

        /// <summary>
        /// import toconline FILE.xlsx [--add] [--update] | import vacations FILE.xlsx: previews the
        /// rows read, commits them and prints the count (and for vacations the errors found).
        /// Without a switch, toconline both adds and updates.
        /// </summary>
        private static int Import(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            if (args.Count < 3)
                throw new UsageException();
            var switches = args.Skip(3).ToList();
            // Only --add and --update are accepted, and only for toconline; vacations takes no
            // switch.
            if (switches.Any(item => item != "--add" && item != "--update") || (args[1] == "vacations" && switches.Count > 0))
                throw new UsageException();

            switch (args[1])
            {
                case "toconline":
                {
                    DataTable table = IntegrationTOConlinePortalImport.LoadPreview(args[2]);
                    PrintPreview(table, output);
                    // No switch means both add and update; "--add" alone leaves existing employees
                    // unchanged.
                    bool add = switches.Count == 0 || switches.Contains("--add");
                    bool update = switches.Count == 0 || switches.Contains("--update");
                    int count = IntegrationTOConlinePortalImport.CommitMinimal(Compose(settings), table, add, update);
                    output.WriteLine("employees imported: " + count);
                    return 0;
                }
                case "vacations":
                {
                    DataTable table = IntegrationVacationsExcelPortalImport.LoadPreview(args[2]);
                    PrintPreview(table, output);
                    // Stops before committing when no row has a valid employee number.
                    if (!IntegrationVacationsExcelPortalImport.HasRowsWithValidEmployeeNumber(table))
                        return Report(false, null, "no row with an employee number", output);
                    int count = IntegrationVacationsExcelPortalImport.Commit(Compose(settings), table, string.Empty, out string title, out string detail);
                    output.WriteLine("vacations imported: " + count);
                    // The exit code is 1 whenever errors are reported, even after some rows were
                    // imported.
                    if (detail.Length == 0)
                        return 0;
                    output.WriteLine(title);
                    output.WriteLine(detail);
                    return 1;
                }
                default:
                    throw new UsageException();
            }
        }

        private static void PrintPreview(DataTable table, TextWriter output)
        {
            output.WriteLine(table.Rows.Count + " rows read");
            foreach (DataRow row in table.Rows)
                output.WriteLine(string.Join(" | ", row.ItemArray.Select(value => Convert.ToString(value))).TrimEnd(' ', '|'));
        }
    }
}
