using SqlServerStandIn;

namespace track.Tests.Support;

/// <summary>
/// One in-process SQL Server stand-in (a TDS server over SQLite, see stubs/SqlServer) per test
/// run, on a free port, with a data folder of its own under the system temp folder.
/// </summary>
public static class TestSqlServer
{
    static readonly Lazy<TdsServer> Server = new(() =>
    {
        var data = Directory.CreateTempSubdirectory("track-tests-sqlserver").FullName;
        var server = new TdsServer(data);
        server.Start();
        AppDomain.CurrentDomain.ProcessExit += (_, _) =>
        {
            server.Dispose();
            Directory.Delete(data, recursive: true);
        };
        return server;
    });

    public static int Port => Server.Value.Port;

    /// <summary>Runs a T-SQL script file into the database (created when missing), as --init does.</summary>
    public static void RunScript(string database, string file) => Server.Value.RunScript(database, file);

    public static string ConnectionString(string database) =>
        $"Server=127.0.0.1,{Port};Database={database};User Id=sa;Password=x;Encrypt=False;TrustServerCertificate=True";
}
