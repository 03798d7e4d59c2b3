// Stand-in for Microsoft SQL Server: a TDS server over SQLite, used because SQL Server cannot
// run on these machines. This file handles one client connection: PRELOGIN (with TLS), LOGIN7,
// SQL batches and sp_executesql calls.
using System.Buffers.Binary;
using System.Net.Security;
using System.Net.Sockets;
using System.Numerics;
using System.Security.Authentication;
using System.Text;

namespace SqlServerStandIn;

sealed class TdsConnection
{
    readonly TdsServer _server;
    readonly TcpClient _client;
    readonly int _spid;
    readonly PacketIo _io;
    SqlSession? _session;
    string _loginDatabase = "master";

    public TdsConnection(TdsServer server, TcpClient client, int spid)
    {
        _server = server; _client = client; _spid = spid;
        _io = new PacketIo(client.GetStream());
    }

    public void Run()
    {
        try
        {
            var pre = _io.ReadMessage();
            if (pre is null || pre.Value.Type != PacketType.PreLogin) return;
            byte clientEncrypt = PreLoginOption(pre.Value.Payload, 1) is { Length: > 0 } e ? (byte)(e[0] & 0x0F) : (byte)2;
            byte answer = clientEncrypt switch { 0 => 0, 2 => 2, _ => 1 };
            _io.WriteMessage(PacketType.Response, PreLoginResponse(answer));

            var network = _client.GetStream();
            TdsTlsStream? tlsWrapper = null;
            SslStream? ssl = null;
            if (answer != 2)
            {
                tlsWrapper = new TdsTlsStream(network);
                ssl = new SslStream(tlsWrapper, true);
                ssl.AuthenticateAsServer(new SslServerAuthenticationOptions
                {
                    ServerCertificate = _server.Certificate,
                    EnabledSslProtocols = SslProtocols.Tls12,
                    ClientCertificateRequired = false,
                });
                tlsWrapper.Encapsulate = false;
                _io.Stream = ssl;
            }

            var login = _io.ReadMessage();
            if (login is null || login.Value.Type != PacketType.Login7) return;
            if (answer == 0) _io.Stream = network; // encryption of the login packet only
            if (!HandleLogin(login.Value.Payload)) return;

            while (_io.ReadMessage() is { } msg)
            {
                if ((msg.Status & 0x18) != 0) _session!.Reset(_loginDatabase);
                switch (msg.Type)
                {
                    case PacketType.SqlBatch: HandleBatch(msg.Payload); break;
                    case PacketType.Rpc: HandleRpc(msg.Payload); break;
                    case PacketType.Attention:
                        var w = new TokenWriter(); w.Done(0xFD, 0x20, 0, 0); Send(w); break;
                    default:
                        var err = new TokenWriter(); err.Error(50000, $"Unsupported TDS packet type {msg.Type}."); err.Done(0xFD, 0x02, 0, 0); Send(err); break;
                }
            }
        }
        finally { _session?.Dispose(); }
    }

    void Send(TokenWriter w) => _io.WriteMessage(PacketType.Response, w.Buffer.ToArray(), w.Breaks);

    static byte[]? PreLoginOption(byte[] payload, byte token)
    {
        for (int i = 0; i < payload.Length && payload[i] != 0xFF; i += 5)
        {
            if (payload[i] != token) continue;
            int off = BinaryPrimitives.ReadUInt16BigEndian(payload.AsSpan(i + 1));
            int len = BinaryPrimitives.ReadUInt16BigEndian(payload.AsSpan(i + 3));
            return payload.AsSpan(off, len).ToArray();
        }
        return null;
    }

    static byte[] PreLoginResponse(byte encryption)
    {
        var options = new (byte Token, byte[] Data)[]
        {
            (0, new byte[] { 16, 0, 0x0F, 0xA0, 0, 0 }), // version 16.0.4000
            (1, new[] { encryption }),
            (2, new byte[] { 0 }),
            (3, Array.Empty<byte>()),
            (4, new byte[] { 0 }),
        };
        var ms = new MemoryStream();
        int offset = options.Length * 5 + 1;
        foreach (var (token, data) in options)
        {
            ms.WriteByte(token);
            ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
            ms.WriteByte((byte)(data.Length >> 8)); ms.WriteByte((byte)data.Length);
            offset += data.Length;
        }
        ms.WriteByte(0xFF);
        foreach (var (_, data) in options) ms.Write(data);
        return ms.ToArray();
    }

    bool HandleLogin(byte[] p)
    {
        int packetSize = BinaryPrimitives.ReadInt32LittleEndian(p.AsSpan(8));
        string Field(int at)
        {
            int off = BinaryPrimitives.ReadUInt16LittleEndian(p.AsSpan(at));
            int len = BinaryPrimitives.ReadUInt16LittleEndian(p.AsSpan(at + 2));
            return Encoding.Unicode.GetString(p, off, len * 2);
        }
        var database = Field(68);
        if (database.Length == 0) database = "master";
        var w = new TokenWriter();
        // Only the database name is checked and any user name or password is accepted, unlike SQL
        // Server, which authenticates the login.
        if (!_server.DatabaseExists(database))
        {
            w.Error(4060, $"Cannot open database \"{database}\" requested by the login. The login failed.", 11);
            w.Error(18456, $"Login failed for user '{Field(40)}'.", 14);
            w.Done(0xFD, 0x02, 0, 0);
            Send(w);
            return false;
        }
        if (packetSize is >= 512 and <= 32767) _io.PacketSize = packetSize; else packetSize = _io.PacketSize;
        _session = new SqlSession(_server, database);
        _loginDatabase = _session.Database;
        w.EnvChangeText(1, _session.Database, "master");
        w.EnvChange(7, new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }, Array.Empty<byte>(), byteValues: true);
        w.Byte(0xAD); // LOGINACK
        var prog = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        w.UShort(1 + 4 + 1 + prog.Length + 4);
        w.Byte(1);
        w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        w.Byte((byte)(prog.Length / 2)); w.Bytes(prog);
        w.Bytes(new byte[] { 16, 0, 0x0F, 0xA0 });
        w.EnvChangeText(4, packetSize.ToString(), packetSize.ToString());
        w.Done(0xFD, 0, 0, 0);
        Send(w);
        return true;
    }

    static int SkipHeaders(byte[] p) => BinaryPrimitives.ReadInt32LittleEndian(p);

    void HandleBatch(byte[] p)
    {
        int start = SkipHeaders(p);
        var sql = Encoding.Unicode.GetString(p, start, p.Length - start);
        var sink = new TdsSink(_session!, inProc: false, _io.PacketSize - 8);
        Run(sink, () => _session!.ExecuteBatch(sql, null, sink), sql);
        sink.Writer.Done(0xFD, sink.Failed ? 0x02 : 0, 0, 0);
        Send(sink.Writer);
    }

    void Run(TdsSink sink, Action action, string sql)
    {
        try { action(); }
        catch (Exception e)
        {
            var (number, message) = e is SqlError se ? (se.Number, se.Message) : (50000, e.Message);
            if (e is not SqlError || number == 50000 || number == 102)
                Console.Error.WriteLine($"[sqlserver] error {number}: {message}\n  in: {Shorten(sql)}");
            sink.Error(number, message);
        }
    }

    static string Shorten(string s) => s.Length > 2000 ? s[..2000] + "..." : s;

    void HandleRpc(byte[] p)
    {
        var r = new ParamReader(p, SkipHeaders(p));
        var sink = new TdsSink(_session!, inProc: true, _io.PacketSize - 8);
        while (r.Pos < p.Length && !sink.Failed)
        {
            int nameLen = r.UShort();
            string name = nameLen == 0xFFFF ? r.UShort() switch { 10 => "sp_executesql", var id => "proc#" + id } : r.Text(nameLen);
            r.UShort(); // option flags
            var args = new List<RpcParam>();
            while (r.Pos < p.Length && p[r.Pos] is not (0xFF or 0x80 or 0xFE)) args.Add(r.Param());
            if (r.Pos < p.Length) r.Pos++;
            string sql = name + " " + (args.Count > 0 ? args[0].Value : "");
            Run(sink, () => ExecuteRpc(name, args, sink), sql);
            sink.Writer.Byte(0x79); sink.Writer.Int(sink.Failed ? -6 : 0); // RETURNSTATUS
            sink.Writer.Done(0xFE, (sink.Failed ? 0x02 : 0) | (r.Pos < p.Length ? 0x01 : 0), 0, 0);
        }
        Send(sink.Writer);
    }

    void ExecuteRpc(string name, List<RpcParam> args, TdsSink sink)
    {
        // Only sp_executesql runs in this stub, whether named or sent by procedure id, while SQL
        // Server runs other procedures too.
        if (!name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            throw new SqlError(50000, $"RPC {name} is not supported by this stand-in.");
        string sql = (string)args[0].Value!;
        var parameters = new Dictionary<string, RpcParam>(StringComparer.OrdinalIgnoreCase);
        // The parameter definition list in the second argument is never parsed here, so values
        // keep the types the client sent; SQL Server types parameters by that list.
        foreach (var a in args.Skip(2))
            parameters[a.Name.TrimStart('@')] = a;
        _session!.ExecuteBatch(sql, parameters, sink);
    }
}

/// <summary>One RPC parameter: its name, value (as bound to SQLite) and SQL type.</summary>
sealed record RpcParam(string Name, object? Value, ColType? Type);

/// <summary>Reads RPC parameters (name, status, TYPE_INFO, value) and turns values into SQLite values.</summary>
sealed class ParamReader
{
    readonly byte[] _p;
    public int Pos;
    public ParamReader(byte[] p, int pos) { _p = p; Pos = pos; }

    public byte Byte() => _p[Pos++];
    public int UShort() { int v = BinaryPrimitives.ReadUInt16LittleEndian(_p.AsSpan(Pos)); Pos += 2; return v; }
    int Int() { int v = BinaryPrimitives.ReadInt32LittleEndian(_p.AsSpan(Pos)); Pos += 4; return v; }
    byte[] Take(int n) { var b = _p.AsSpan(Pos, n).ToArray(); Pos += n; return b; }
    public string Text(int chars) => Encoding.Unicode.GetString(Take(chars * 2));

    public RpcParam Param()
    {
        string name = Text(Byte());
        Byte(); // status
        var (value, type) = TypedValue();
        return new RpcParam(name, value, type);
    }

    (object? Value, ColType? Type) TypedValue()
    {
        byte t = Byte();
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x24:
            {
                int max = Byte();
                int len = Byte();
                var b = Take(len);
                ColType type = t switch
                {
                    0x26 => max <= 4 ? ColType.Int : ColType.BigInt,
                    0x68 => new(SqlKind.Bit),
                    0x6D => ColType.Float,
                    0x6F => ColType.DateTime,
                    _ => new(SqlKind.Guid),
                };
                if (len == 0) return (null, type);
                object v = t switch
                {
                    0x26 or 0x68 => Int64(b),
                    0x6D => len == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
                    0x6F => DateTime(b),
                    _ => new Guid(b).ToString("D").ToUpperInvariant(),
                };
                return (v, type);
            }
            case 0x6A: case 0x6C:
            {
                Byte(); int precision = Byte(), scale = Byte();
                int len = Byte();
                var type = new ColType(SqlKind.Decimal, precision, scale);
                if (len == 0) return (null, type);
                bool positive = Byte() == 1;
                var mantissa = new BigInteger(Take(len - 1), isUnsigned: true);
                // Decimal values become double in this stub and may lose digits that SQL Server
                // keeps exact up to 38 digits.
                double v = (double)mantissa / Math.Pow(10, scale);
                return (positive ? v : -v, type);
            }
            case 0xA5:
            {
                int max = UShort();
                var b = max == 0xFFFF ? Plp() : Short();
                return (b, ColType.Binary);
            }
            case 0xE7:
            {
                int max = UShort();
                Take(5);
                var b = max == 0xFFFF ? Plp() : Short();
                ColType type = max != 0xFFFF && max <= 8000 ? new(SqlKind.NVarChar, Math.Max(1, max / 2)) : ColType.Text;
                return (b is null ? null : Encoding.Unicode.GetString(b), type);
            }
            case 0x23: case 0x63: case 0x22:
            {
                Int();
                if (t != 0x22) Take(5);
                int len = Int();
                if (len < 0) return (null, t == 0x22 ? ColType.Binary : ColType.Text);
                var b = Take(len);
                return t == 0x22 ? (b, ColType.Binary) : (t == 0x63 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b), ColType.Text);
            }
            case 0xF1:
            {
                if (Byte() != 0) throw new SqlError(50000, "XML schema collections are not supported.");
                var b = Plp();
                return (b is null ? null : Encoding.Unicode.GetString(b), ColType.Text);
            }
            default: throw new SqlError(50000, $"Parameter type 0x{t:X2} is not supported.");
        }
    }

    byte[]? Short() { int len = UShort(); return len == 0xFFFF ? null : Take(len); }

    byte[]? Plp()
    {
        long total = BinaryPrimitives.ReadInt64LittleEndian(_p.AsSpan(Pos)); Pos += 8;
        if (total == -1) return null;
        var ms = new MemoryStream();
        while (true) { int n = Int(); if (n == 0) break; ms.Write(Take(n)); }
        return ms.ToArray();
    }

    static long Int64(byte[] b)
    {
        Span<byte> s = stackalloc byte[8];
        s.Clear();
        b.CopyTo(s);
        long v = BinaryPrimitives.ReadInt64LittleEndian(s);
        return b.Length switch { 2 => (short)v, 4 => (int)v, _ => v };
    }

    static string DateTime(byte[] b)
    {
        var baseDate = new System.DateTime(1900, 1, 1);
        if (b.Length == 4) return SqlValues.FormatDate(baseDate.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2)));
        var dt = baseDate.AddDays(BitConverter.ToInt32(b, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (TimeSpan.TicksPerSecond / 300.0)));
        return SqlValues.FormatDate(dt);
    }
}

/// <summary>Receives results of executed statements.</summary>
interface IResultSink
{
    void Columns(IReadOnlyList<(string Name, ColType Type)> columns);
    void Row(IReadOnlyList<(string Name, ColType Type)> columns, object?[] values);
    void Done(long? count, bool select);
    void DatabaseChanged(string newName, string oldName);
}

sealed class NullSink : IResultSink
{
    public static readonly NullSink Instance = new();
    public void Columns(IReadOnlyList<(string Name, ColType Type)> columns) { }
    public void Row(IReadOnlyList<(string Name, ColType Type)> columns, object?[] values) { }
    public void Done(long? count, bool select) { }
    public void DatabaseChanged(string newName, string oldName) { }
}

/// <summary>Writes results as TDS tokens.</summary>
sealed class TdsSink : IResultSink
{
    readonly SqlSession _session;
    readonly bool _inProc;
    public readonly TokenWriter Writer = new();
    public bool Failed;
    public TdsSink(SqlSession session, bool inProc, int packetData) { _session = session; _inProc = inProc; Writer.PacketData = packetData; }

    public void Columns(IReadOnlyList<(string Name, ColType Type)> columns) => Writer.ColMetadata(columns);

    public void Row(IReadOnlyList<(string Name, ColType Type)> columns, object?[] values)
    {
        long start = Writer.Buffer.Length;
        try
        {
            Writer.Byte(0xD1);
            for (int i = 0; i < columns.Count; i++) Writer.Value(columns[i].Type, values[i]);
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
        {
            Writer.Buffer.SetLength(start);
            // Every conversion failure is reported as error 241, which SQL Server uses only for
            // date and time strings.
            throw new SqlError(241, e.Message);
        }
    }

    public void Done(long? count, bool select) =>
        Writer.Done(_inProc ? (byte)0xFF : (byte)0xFD, 0x01 | (count is null ? 0 : 0x10), select ? 0xC1 : 0xC3, count ?? 0);

    public void DatabaseChanged(string newName, string oldName) => Writer.EnvChangeText(1, newName, oldName);

    public void Error(int number, string message)
    {
        Failed = true;
        Writer.Error(number, message);
        Writer.Done(_inProc ? (byte)0xFF : (byte)0xFD, 0x03, 0, 0);
    }
}
