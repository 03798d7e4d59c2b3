// Stand-in for Microsoft SQL Server: a TDS server over SQLite, used because SQL Server cannot
// run on these machines. This file holds the listener, the database files and the TLS
// certificate.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public sealed class TdsServer : IDisposable
{
    readonly string _dataDirectory;
    readonly int _requestedPort;
    TcpListener? _listener;
    readonly List<TcpClient> _clients = new();
    int _nextSpid = 51;
    internal X509Certificate2 Certificate { get; }

    public TdsServer(string dataDirectory, int port = 0)
    {
        _dataDirectory = Path.GetFullPath(dataDirectory);
        Directory.CreateDirectory(_dataDirectory);
        _requestedPort = port;
        Certificate = CreateCertificate();
    }

    public int Port { get; private set; }

    public void Start()
    {
        _listener = new TcpListener(IPAddress.Loopback, _requestedPort);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        new Thread(AcceptLoop) { IsBackground = true, Name = "tds-accept" }.Start();
    }

    void AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try { client = _listener!.AcceptTcpClient(); }
            catch { return; }
            client.NoDelay = true;
            lock (_clients) _clients.Add(client);
            int spid = Interlocked.Increment(ref _nextSpid);
            new Thread(() =>
            {
                try { new TdsConnection(this, client, spid).Run(); }
                catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
                catch (Exception e) { Console.Error.WriteLine($"[sqlserver] connection failed: {e}"); }
                finally { lock (_clients) _clients.Remove(client); client.Dispose(); }
            }) { IsBackground = true, Name = "tds-" + spid }.Start();
        }
    }

    /// <summary>Creates the database if needed and runs a T-SQL script whose batches are separated by GO lines.</summary>
    public void RunScript(string database, string scriptPath)
    {
        if (DatabasePath(database) is null) CreateDatabase(database);
        using var session = new SqlSession(this, database);
        var batch = new System.Text.StringBuilder();
        void Flush()
        {
            if (batch.ToString().Trim().Length > 0) session.ExecuteBatch(batch.ToString(), null, NullSink.Instance);
            batch.Clear();
        }
        foreach (var line in File.ReadAllLines(scriptPath))
        {
            // A line such as "GO 5" does not match here and is added to the batch as text, while
            // sqlcmd would run the batch five times.
            if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase)) Flush();
            else batch.AppendLine(line);
        }
        Flush();
    }

    public void Dispose()
    {
        _listener?.Stop();
        lock (_clients) foreach (var c in _clients) c.Dispose();
    }

    // ---- databases: one SQLite file per database, master is virtual ----
    readonly object _dbLock = new();
    int _schemaVersion;
    internal int SchemaVersion => Volatile.Read(ref _schemaVersion);
    internal void SchemaChanged() => Interlocked.Increment(ref _schemaVersion);

    internal IEnumerable<string> DatabaseNames() =>
        Directory.EnumerateFiles(_dataDirectory, "*.db").Select(f => Path.GetFileNameWithoutExtension(f)!);

    internal string? DatabasePath(string name)
    {
        if (IsMaster(name)) return null;
        return Directory.EnumerateFiles(_dataDirectory, "*.db")
            .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
    }

    internal static bool IsMaster(string name) => name.Length == 0 || name.Equals("master", StringComparison.OrdinalIgnoreCase);

    internal bool DatabaseExists(string name) => IsMaster(name) || DatabasePath(name) is not null;

    internal void CreateDatabase(string name)
    {
        lock (_dbLock)
        {
            if (DatabaseExists(name)) throw new SqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) throw new SqlError(102, $"Invalid database name '{name}'.");
            using var c = OpenSqlite(Path.Combine(_dataDirectory, name + ".db"));
        }
    }

    internal static SqliteConnection OpenSqlite(string? path)
    {
        var cs = new SqliteConnectionStringBuilder
        {
            DataSource = path ?? ":memory:", Pooling = false, DefaultTimeout = 120,
        }.ToString();
        var connection = new SqliteConnection(cs);
        connection.Open();
        using var cmd = connection.CreateCommand();
        cmd.CommandText = (path is null ? "" : "PRAGMA journal_mode=WAL;") + "PRAGMA busy_timeout=120000;";
        cmd.ExecuteNonQuery();
        return connection;
    }

    static X509Certificate2 CreateCertificate()
    {
        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new("1.3.6.1.5.5.7.3.1") }, false));
        using var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
        return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
    }
}

/// <summary>A failure reported to the client as an ERROR token (class 16).</summary>
sealed class SqlError : Exception
{
    public int Number { get; }
    public SqlError(int number, string message) : base(message) => Number = number;
}
