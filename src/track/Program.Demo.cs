using System;
using System.Collections.Generic;
using System.IO;
using track.application.Demo;

namespace track
{
    public static partial class Program
    {
        /// <summary>demo [--force]: builds or refreshes the demonstration data when Portal:UseDemo is on.</summary>
        private static int Demo(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            // Only "demo" or "demo --force" is accepted; any other second argument or any third
            // one is a usage error.
            bool force = args.Count == 2 && args[1] == "--force";
            if (args.Count > 2 || (args.Count == 2 && !force))
                throw new UsageException();
            var logic = Compose(settings);
            string useDemo = settings.Get("Portal:UseDemo");
            // Overrides the parameter for this run. "1" or "true" in any case turns it on, and any
            // other value turns it off.
            if (useDemo != null)
                logic.Parameters.ParametersDto.PortalUseDemo = useDemo == "1" || string.Equals(useDemo, "true", StringComparison.OrdinalIgnoreCase);
            if (!logic.Parameters.ParametersDto.PortalUseDemo)
                return Report(false, null, "demo mode is off (Portal:UseDemo): nothing seeded", output);
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // A second run on the same day is skipped unless forced.
            if (!force && PortalDemoSeeder.ReadWindowDate(logic) == today)
                return Report(true, "already seeded today (" + today + ")", null, output);

            int failures = PortalDemoSeeder.Ensure(logic, force);
            output.WriteLine("failures: " + failures);
            output.WriteLine("window date: " + PortalDemoSeeder.ReadWindowDate(logic));
            return failures == 0 ? 0 : 1;
        }
    }
}
