using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.SqlClient;
using track.composition;
using track.domain.Entities;
using track.infrastructure.migration;

namespace track
{
    public static partial class Program
    {
        private static string PortalConnectionString(Settings settings) =>
            settings.Get("ConnectionStrings:Portal") ?? throw new InvalidOperationException("ConnectionStrings:Portal is not set.");

        /// <summary>The logic context composed on the portal's database.</summary>
        private static Logic Compose(Settings settings) => new Logic(PortalConnectionString(settings));

        /// <summary>
        /// The employees with these numbers, in the order given; null when one is unknown, which
        /// unknown then names.
        /// </summary>
        private static List<EmployeeDto> EmployeesByNumber(IEnumerable<EmployeeDto> employees, IEnumerable<string> numbers, out string unknown)
        {
            var found = new List<EmployeeDto>();
            unknown = null;
            foreach (string number in numbers)
            {
                EmployeeDto employee = employees.FirstOrDefault(item => item.Number.ToString(CultureInfo.InvariantCulture) == number);
                if (employee == null)
                {
                    unknown = number;
                    return null;
                }
                found.Add(employee);
            }
            return found;
        }

        /// <summary>migrate: creates, structures and seeds the portal's database as needed.</summary>
        private static int Migrate(Settings settings, TextWriter output)
        {
            string connectionString = PortalConnectionString(settings);
            try
            {
                // The server is tested on master, as the database itself may not exist yet.
                MigrationRunner.TestSqlConnection(new SqlConnectionStringBuilder(connectionString) { InitialCatalog = "master" }.ConnectionString);
            }
            catch (Exception ex)
            {
                output.WriteLine("cannot connect: " + ex.Message);
                return 1;
            }

            var runner = new MigrationRunner(connectionString, settings.Get("CountryCode") ?? "PT");
            output.WriteLine(runner.IsUpgradeRequired() ? "upgrade required" : "up to date");
            output.WriteLine(runner.Execute() ? "database created and seeded" : "database existed: structure and migrations applied");
            return 0;
        }
    }
}
