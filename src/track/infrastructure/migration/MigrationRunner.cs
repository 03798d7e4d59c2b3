/*
 * Creates and upgrades a SQL Server database from SQL scripts embedded in the executing assembly,
 * using DbUp. Execute checks the master catalog for the target database and creates it if absent.
 * It then runs structure scripts and then migration scripts, and runs country seed scripts only
 * when that same call created the database. The seed country is resolved once in the constructor
 * from the embedded resource names, falling back to PT, and IsUpgradeRequired reports pending work
 * without applying any.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Linq;
using System.Reflection;

namespace track.infrastructure.migration
{
    public sealed class MigrationRunner
    {
        /// <summary>
        /// Passed to every DbUp engine built here as the per-script command timeout.
        /// </summary>
        private static readonly TimeSpan MigrationExecutionTimeout = TimeSpan.FromMinutes(15);
        private readonly string _connectionString;
        private readonly string _countryCode;
        private readonly Assembly _assembly;

        public MigrationRunner(string connectionString, string countryCode)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentException("Connection string is required.", nameof(connectionString));
            if (string.IsNullOrWhiteSpace(countryCode))
                throw new ArgumentException("Country code is required.", nameof(countryCode));

            // Parsing through the builder rejects a malformed connection string at construction,
            // and the stored value is the builder's normalized form.
            var builder = new SqlConnectionStringBuilder(connectionString);

            _connectionString = builder.ConnectionString;
            _assembly = Assembly.GetExecutingAssembly();
            // Must stay after _assembly is assigned, because HasCountrySeed reads the assembly's
            // resource names.
            _countryCode = ResolveSeedCountryCode(countryCode);
        }

        private string ResolveSeedCountryCode(string countryCode)
        {
            // Normalize; 'ZA' is not a valid seed folder and falls back to PT
            var input = countryCode.Trim().ToUpperInvariant();
            if (input.Length == 0 || string.Equals(input, "ZA", StringComparison.Ordinal))
                return "PT";

            // If a matching seed folder exists, keep it; otherwise fallback to PT
            if (HasCountrySeed(input))
                return input;

            return "PT";
        }

        private bool HasCountrySeed(string countryCode)
        {
            // Expect folder pattern: Scripts/Seed/Seed_Country_<CODE>/...
            string folderToken = ".Scripts.Seed." + "Seed_Country_" + countryCode;
            var resources = _assembly.GetManifestResourceNames();
            foreach (var name in resources)
            {
                // A match alone is not enough: code "P" finds ".Scripts.Seed.Seed_Country_P"
                // inside "...Seed_Country_PT.x.sql", but the next character is 'T', so the
                // boundary check below rejects it.
                var idx = name.IndexOf(folderToken, StringComparison.Ordinal);
                if (idx >= 0)
                {
                    // Ensure a boundary at the end (dot) or end-of-string
                    int end = idx + folderToken.Length;
                    if (end >= name.Length || name[end] == '.')
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens a connection with the given string and disposes it at once; any failure surfaces
        /// as the exception from Open, and nothing is returned on success.
        /// </summary>
        public static void TestSqlConnection(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentException("Connection string is required.", nameof(connectionString));

            var builder = new SqlConnectionStringBuilder(connectionString);

            using var connection = new SqlConnection(builder.ConnectionString);
            connection.Open();
        }

        /// <summary>
        /// Returns true only when this call created the database. Seeds run last, after structure
        /// and migrations, so an existing database is never reseeded by this method.
        /// </summary>
        public bool Execute()
        {
            var wasCreated = false;

            if (!DatabaseExists())
            {
                CreateDatabase();
                wasCreated = true;
            }

            RunStructureAndMigrations();

            if (wasCreated)
                RunSeedScripts();

            return wasCreated;
        }

        public bool IsUpgradeRequired()
        {
            if (!DatabaseExists())
                return true;

            // Each check compares the embedded scripts with DbUp's journal in the target database;
            // when structure work is pending, the migration check is skipped by short-circuiting.
            return IsStructureUpgradeRequired() || IsMigrationUpgradeRequired();
        }

        private bool IsStructureUpgradeRequired()
        {
            // The filter matches RunStructure's, so the check and the run see the same script set.
            return DbUp.DeployChanges.To
                .SqlDatabase(_connectionString)
                .WithExecutionTimeout(MigrationExecutionTimeout)
                .WithScriptsEmbeddedInAssembly(_assembly, s => s.Contains(".Scripts.Structure."))
                .LogToConsole()
                .Build()
                .IsUpgradeRequired();
        }

        private bool IsMigrationUpgradeRequired()
        {
            return DbUp.DeployChanges.To
                .SqlDatabase(_connectionString)
                .WithExecutionTimeout(MigrationExecutionTimeout)
                .WithScriptsEmbeddedInAssembly(_assembly, s => s.Contains(".Scripts.Migrations."))
                .LogToConsole()
                .Build()
                .IsUpgradeRequired();
        }

        private bool DatabaseExists()
        {
            var builder = new SqlConnectionStringBuilder(_connectionString);
            var databaseName = builder.InitialCatalog;
            if (string.IsNullOrWhiteSpace(databaseName))
                throw new InvalidOperationException("Database name not found in connection string.");

            // Connects to master because the target catalog may not exist yet, and opening it
            // directly would fail.
            builder.InitialCatalog = "master";
            using var connection = new SqlConnection(builder.ConnectionString);
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT COUNT(*) FROM sys.databases WHERE name = @name";
            command.Parameters.AddWithValue("@name", databaseName);
            return Convert.ToInt32(command.ExecuteScalar()) > 0;
        }

        private void CreateDatabase()
        {
            var builder = new SqlConnectionStringBuilder(_connectionString);
            var databaseName = builder.InitialCatalog;
            if (string.IsNullOrWhiteSpace(databaseName))
                throw new InvalidOperationException("Database name not found in connection string.");

            builder.InitialCatalog = "master";
            // A database name cannot be a parameter in DDL, so it is bracket-quoted with any ]
            // doubled; for example a]b becomes [a]]b].
            var quotedName = databaseName.Replace("]", "]]");
            using var connection = new SqlConnection(builder.ConnectionString);
            connection.Open();
            using var command = connection.CreateCommand();
            // Both statements run in one batch on the master connection, so the new database gets
            // simple recovery right after creation.
            command.CommandText = $"CREATE DATABASE [{quotedName}]; ALTER DATABASE [{quotedName}] SET RECOVERY SIMPLE;";
            command.ExecuteNonQuery();
        }

        private void RunStructureAndMigrations()
        {
            RunStructure();
            RunMigrations();
        }

        private void RunStructure()
        {
            var upgrader = DbUp.DeployChanges.To
                .SqlDatabase(_connectionString)
                .WithExecutionTimeout(MigrationExecutionTimeout)
                .WithScriptsEmbeddedInAssembly(_assembly, scriptName => scriptName.Contains(".Scripts.Structure."))
                .LogToConsole()
                .Build();

            RunUpgrade(upgrader);
        }

        private void RunMigrations()
        {
            var upgrader = DbUp.DeployChanges.To
                .SqlDatabase(_connectionString)
                .WithExecutionTimeout(MigrationExecutionTimeout)
                .WithScriptsEmbeddedInAssembly(_assembly, scriptName => scriptName.Contains(".Scripts.Migrations."))
                .LogToConsole()
                .Build();

            RunUpgrade(upgrader);
        }

        private void RunSeedScripts()
        {
            // The second condition needs the exact code followed by a dot; with PT it selects
            // "...Seed_Country_PT.x.sql" but not "...Seed_Country_PTX.x.sql".
            var upgrader = DbUp.DeployChanges.To
                .SqlDatabase(_connectionString)
                .WithExecutionTimeout(MigrationExecutionTimeout)
                .WithScriptsEmbeddedInAssembly(_assembly, scriptName =>
                    scriptName.Contains(".Scripts.Seed.Seed_Country_") &&
                    scriptName.Contains($"Seed_Country_{_countryCode}."))
                .LogToConsole()
                .Build();

            RunUpgrade(upgrader);
        }

        /// <summary>
        /// Throwing DbUp's error stops Execute before later phases. If structure fails after
        /// creation, a later Execute finds the database already present and does not run seeds.
        /// </summary>
        private static void RunUpgrade(DbUp.Engine.UpgradeEngine upgrader)
        {
            var result = upgrader.PerformUpgrade();
            if (!result.Successful)
                throw result.Error;
        }
    }
}
