using track.infrastructure.migration;

namespace track.Tests.Support;

/// <summary>A database of its own for a test class, created and seeded by the migration.</summary>
public class DatabaseFixture
{
    public DatabaseFixture()
    {
        ConnectionString = TestSqlServer.ConnectionString("t" + Guid.NewGuid().ToString("N"));
        new MigrationRunner(ConnectionString, "PT").Execute();
    }

    public string ConnectionString { get; }
}
