using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using track.infrastructure.integration;
using track.infrastructure.logging;

namespace track
{
    /// <summary>
    /// The program's start: reads the settings, runs one command and prints its result.
    /// Exit codes: 0 success, 1 the command reported a failure, 2 bad usage.
    /// </summary>
    public static partial class Program
    {
        private const string Usage =
            "usage: track [--settings FILE] COMMAND ...\n" +
            "  saml-request IDP_LOGIN_URL SP_ENTITY_ID ACS_URL [RELAY_STATE]\n" +
            "  saml-response FILE\n" +
            "  migrate\n" +
            "  tickets list | create NAME | show NAME | save NAME FILE.json | delete NAME | images | add-image FILE | image NAME OUT\n" +
            "  report general FROM TO [NUMBER ...] [--resume]\n" +
            "  report KEY FROM TO OUT.html\n" +
            "  access employee|visitor DEVICE_ID NUMBER [--date yyyy-MM-ddTHH:mm] [--door N] [--card CARD] | card CARD | last-direction VISITOR_ID | settings\n" +
            "  recalc FROM TO [NUMBER ...]\n" +
            "  jobs\n" +
            "  demo [--force]\n" +
            "  template toconline|vacations OUT.xlsx\n" +
            "  import toconline FILE.xlsx [--add] [--update] | import vacations FILE.xlsx\n" +
            "  phc check | import employees|tasks|articles|menus|canteen-employees | export extra-hours|absences|vacations|meals|canteen FROM TO [NUMBER ...]\n" +
            "  kamaegest check | import departments|employees | export FROM TO\n" +
            "  eticadata check | export FROM TO [NUMBER ...]\n" +
            "  phc-api check | import employees | export extra-hours|absences|vacations FROM TO [NUMBER ...]";

        private sealed class UsageException : Exception
        {
            public UsageException() : base(Usage) { }
        }

        public static int Main(string[] args)
        {
            var arguments = args.ToList();
            // By default the settings file sits beside the executable, not in the working folder.
            string settingsPath = Path.Combine(AppContext.BaseDirectory, "track.json");
            // Only the first --settings is honoured, anywhere on the line. It is removed with its
            // value so commands never see it.
            int settingsIndex = arguments.IndexOf("--settings");
            if (settingsIndex >= 0)
            {
                // A trailing --settings with no file is bad usage.
                if (settingsIndex + 1 >= arguments.Count)
                    return PrintUsage();
                settingsPath = arguments[settingsIndex + 1];
                arguments.RemoveRange(settingsIndex, 2);
            }

            if (arguments.Count == 0)
                return PrintUsage();

            string command = string.Join(" ", arguments);
            AppLog.Log.Info("Command started: " + command);
            try
            {
                // Settings load inside the try. A missing or malformed file is then logged as a
                // failure with exit 1, not shown as usage.
                var settings = Settings.Load(settingsPath);
                int code = Run(arguments, settings, Console.Out);
                AppLog.Log.Info("Command ended (" + code + "): " + command);
                return code;
            }
            catch (UsageException)
            {
                AppLog.Log.Warn("Bad usage: " + command);
                return PrintUsage();
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Command failed: " + command, ex);
                Console.Error.WriteLine("error: " + ex.Message);
                return 1;
            }
            finally
            {
                // The log is flushed on every path, including the usage and error returns.
                AppLog.CloseAndFlush();
            }
        }

        private static int PrintUsage()
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }

        public static int Run(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            switch (args[0])
            {
                case "saml-request":
                    return SamlRequest(Arguments(args, 4, 5), output);
                case "saml-response":
                    return SamlResponse(Arguments(args, 2, 2), settings, output);
                case "migrate":
                    Arguments(args, 1, 1);
                    return Migrate(settings, output);
                case "tickets":
                    return Tickets(args, settings, output);
                case "report":
                    // Only "report general" goes to the CSV report; every other report word is
                    // taken as a portal key.
                    return args.Count > 1 && args[1] == "general" ? ReportGeneral(args, settings, output) : PortalReport(args, settings, output);
                case "access":
                    return Access(args, settings, output);
                case "recalc":
                    return Recalc(args, settings, output);
                case "jobs":
                    Arguments(args, 1, 1);
                    return Jobs(settings, output);
                case "demo":
                    return Demo(args, settings, output);
                case "template":
                    return Template(args, output);
                case "import":
                    return Import(args, settings, output);
                case "phc":
                    return Phc(args, settings, output);
                case "kamaegest":
                    return KamaeGest(args, settings, output);
                case "eticadata":
                    return Eticadata(args, settings, output);
                case "phc-api":
                    return PhcApiCommand(args, settings, output);
                default:
                    throw new UsageException();
            }
        }

        /// <summary>A date argument in the form yyyy-MM-dd; another form is bad usage.</summary>
        private static DateTime DateArgument(string text)
        {
            // The format is exact: a value like 2024-3-1 or one with a time is rejected as bad
            // usage.
            return DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : throw new UsageException();
        }

        /// <summary>Checks the argument count (command included) and returns the arguments.</summary>
        private static IReadOnlyList<string> Arguments(IReadOnlyList<string> args, int min, int max)
        {
            // The counts include the command word itself.
            if (args.Count < min || args.Count > max)
                throw new UsageException();
            return args;
        }

        private static int SamlRequest(IReadOnlyList<string> args, TextWriter output)
        {
            // The relay state is the optional fifth word.
            string relayState = args.Count > 4 ? args[4] : null;
            output.WriteLine(new AzureSamlRequestBuilder().BuildRedirectUrl(args[1], args[2], args[3], relayState));
            return 0;
        }

        private static int SamlResponse(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            var parser = new AzureSamlResponseParser();
            // Trimming drops surrounding whitespace, such as a file's final newline, before
            // parsing.
            AzureSamlParseResult parsed = parser.TryParse(File.ReadAllText(args[1]).Trim());
            if (!parsed.Success)
            {
                output.WriteLine("refused: " + parsed.Error);
                return 1;
            }

            // Signatures are checked only after parsing succeeds. A relative certificate path is
            // taken from the settings file's folder.
            AzureSamlSignatureResult verified = parser.VerifyAllSignatures(parsed.Document, settings.Path("Saml:CertificatePath"));
            if (!verified.Success)
            {
                output.WriteLine("refused: " + verified.Error);
                return 1;
            }

            output.WriteLine("NameId: " + parsed.NameId);
            output.WriteLine("Email: " + parsed.Email);
            output.WriteLine("Upn: " + parsed.Upn);
            return 0;
        }
    }

    /// <summary>The settings file (track.json): values read by "Section:Key" paths.</summary>
    public sealed class Settings
    {
        private readonly JsonElement _root;
        private readonly string _directory;

        private Settings(JsonElement root, string directory)
        {
            _root = root;
            _directory = directory;
        }

        public static Settings Load(string path)
        {
            // The root is cloned because the parsed document is disposed at the end of this
            // method.
            using var document = JsonDocument.Parse(File.ReadAllText(path));
            return new Settings(document.RootElement.Clone(), System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
        }

        /// <summary>The value at a "Section:Key" path as text, or null when it is absent.</summary>
        public string Get(string key)
        {
            JsonElement element = _root;
            // Each part must name a property of an object. "Recalc:MaxConcurrent" reads
            // root.Recalc.MaxConcurrent; a missing part or a non-object gives null.
            foreach (string part in key.Split(':'))
            {
                if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(part, out element))
                    return null;
            }
            // Non-string values come back as their JSON text, so a number 4 gives "4".
            return element.ValueKind == JsonValueKind.String ? element.GetString() : element.ToString();
        }

        /// <summary>A file or folder setting, relative paths taken from the settings file's folder.</summary>
        public string Path(string key)
        {
            string value = Get(key);
            // A blank or absent value is returned unchanged. An absolute value survives Combine as
            // it is.
            return string.IsNullOrWhiteSpace(value) ? value : System.IO.Path.Combine(_directory, value);
        }
    }
}
