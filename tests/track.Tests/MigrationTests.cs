using System.Net;
using System.Net.Sockets;
using Microsoft.Data.SqlClient;
using track.domain;
using track.infrastructure.migration;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

public class MigrationTests
{
    /// <summary>
    /// A new database name per test keeps runs from seeing each other's journal or seed.
    /// </summary>
    private static string NewDatabase() => TestSqlServer.ConnectionString("m" + Guid.NewGuid().ToString("N"));

    private static int Scalar(string connectionString, string sql)
    {
        using var connection = new SqlConnection(connectionString);
        connection.Open();
        using var command = new SqlCommand(sql, connection);
        return Convert.ToInt32(command.ExecuteScalar());
    }

    private static int RootDepartments(string connectionString) =>
        Scalar(connectionString, $"SELECT COUNT(*) FROM Department WHERE idDepartment = '{AppIdentifiers.idDepartment}'");

    [Fact]
    public void ANewDatabaseIsCreatedStructuredAndSeededOnce()
    {
        string connectionString = NewDatabase();
        var runner = new MigrationRunner(connectionString, "PT");
        Assert.True(runner.IsUpgradeRequired());
        Assert.True(runner.Execute());
        Assert.Equal(1, RootDepartments(connectionString));
        Assert.False(runner.IsUpgradeRequired());

        // On an up-to-date database a second Execute returns false and seeds nothing again.
        Assert.False(runner.Execute());
        Assert.Equal(1, RootDepartments(connectionString));

        // A structure script the journal does not hold is pending again.
        Scalar(connectionString, "DELETE FROM SchemaVersions WHERE ScriptName LIKE '%Structure.001_Parameters.sql'");
        Assert.True(runner.IsUpgradeRequired());
    }

    [Theory]
    [InlineData("ZA")]
    [InlineData("XX")]
    [InlineData(" pt ")]
    public void CountryCodesWithoutASeedFolderFallBackToPortugal(string countryCode)
    {
        string connectionString = NewDatabase();
        Assert.True(new MigrationRunner(connectionString, countryCode).Execute());
        Assert.Equal(1, RootDepartments(connectionString));
    }

    [Fact]
    public void BadArgumentsAndConnectionsThrow()
    {
        Assert.Throws<ArgumentException>(() => new MigrationRunner(" ", "PT"));
        Assert.Throws<ArgumentException>(() => new MigrationRunner(NewDatabase(), " "));
        Assert.Throws<ArgumentException>(() => MigrationRunner.TestSqlConnection(""));

        // A connection string without a database makes Execute throw InvalidOperationException.
        var withoutDatabase = new MigrationRunner($"Server=127.0.0.1,{TestSqlServer.Port};User Id=sa;Password=x;Encrypt=False", "PT");
        Assert.Throws<InvalidOperationException>(() => withoutDatabase.Execute());

        // Binding port 0 and stopping at once gives a port with no listener. The 2-second timeout
        // keeps the failure quick.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int freePort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Assert.ThrowsAny<SqlException>(() => MigrationRunner.TestSqlConnection($"Server=127.0.0.1,{freePort};Database=x;User Id=sa;Password=x;Encrypt=False;Connect Timeout=2"));
    }
}
