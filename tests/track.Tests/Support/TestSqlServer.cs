using SqlServerStandIn;

namespace track.Tests.Support;

/// <summary>
/// One in-process SQL Server stand-in (a TDS server over SQLite, see stubs/SqlServer) per test
/// run, on a free port, with a data folder of its own (test runs may go in parallel) under the
/// system temp folder, removed at exit.
/// </summary>
public static class TestSqlServer
{
    static readonly Lazy<TdsServer> Server = new(() =>
    {
        var data = Path.Combine(Path.GetTempPath(), "track-tests-sqlserver-" + Environment.ProcessId);
        if (Directory.Exists(data)) Directory.Delete(data, recursive: true);
        var server = new TdsServer(data);
        server.Start();
        AppDomain.CurrentDomain.ProcessExit += (_, _) =>
        {
            server.Dispose();
            try { Directory.Delete(data, recursive: true); } catch (IOException) { }
        };
        return server;
    });

    public static int Port => Server.Value.Port;

    /// <summary>Runs a T-SQL script file into the database (created when missing), as --init does.</summary>
    public static void RunScript(string database, string file) => Server.Value.RunScript(database, file);

    public static string ConnectionString(string database) =>
        $"Server=127.0.0.1,{Port};Database={database};User Id=sa;Password=x;Encrypt=False;TrustServerCertificate=True";
}
