// Stand-in for Microsoft SQL Server: a TDS server over SQLite, used because SQL Server cannot
// run on these machines. This file holds the wire level of TDS 7.4 (MS-TDS): packets, the TLS
// wrapper used during PRELOGIN, and the encoding of tokens and values.
using System.Buffers.Binary;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

static class PacketType
{
    public const byte SqlBatch = 0x01, Rpc = 0x03, Response = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
}

/// <summary>Reads whole TDS messages and writes responses split into packets.</summary>
sealed class PacketIo
{
    public Stream Stream;
    public int PacketSize = 4096;
    public PacketIo(Stream stream) => Stream = stream;

    /// <summary>Returns null when the peer has closed the connection.</summary>
    public (byte Type, byte Status, byte[] Payload)? ReadMessage()
    {
        var header = new byte[8];
        var body = new MemoryStream();
        byte type = 0, status = 0;
        bool first = true;
        while (true)
        {
            if (!ReadExactly(header, 8)) return null;
            int length = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
            if (first) { type = header[0]; status = header[1]; first = false; }
            var data = new byte[length - 8];
            if (!ReadExactly(data, data.Length)) return null;
            body.Write(data);
            if ((header[1] & 0x01) != 0) return (type, status, body.ToArray());
        }
    }

    bool ReadExactly(byte[] buffer, int count)
    {
        int read = 0;
        while (read < count)
        {
            int n = Stream.Read(buffer, read, count - read);
            if (n <= 0) return false;
            read += n;
        }
        return true;
    }

    /// <summary>Packets are full but at the breaks, where one ends early.</summary>
    public void WriteMessage(byte type, ReadOnlySpan<byte> payload, IReadOnlyList<int>? breaks = null)
    {
        int max = PacketSize - 8, offset = 0, next = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, payload.Length - offset);
            if (breaks != null && next < breaks.Count && breaks[next] < offset + n) n = breaks[next++] - offset;
            var packet = new byte[n + 8];
            packet[0] = type;
            packet[1] = (byte)(offset + n >= payload.Length ? 1 : 0);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)(n + 8));
            // The process id in every packet header is always 51 in this stub, whereas SQL Server
            // puts the session's own id there.
            packet[4] = 0; packet[5] = 51;
            packet[6] = id++;
            payload.Slice(offset, n).CopyTo(packet.AsSpan(8));
            Stream.Write(packet);
            offset += n;
        } while (offset < payload.Length);
        Stream.Flush();
    }
}

/// <summary>
/// Sits between SslStream and the socket. While the TLS handshake runs, its records travel
/// inside TDS PRELOGIN packets; afterwards they flow directly on the socket.
/// </summary>
sealed class TdsTlsStream : Stream
{
    readonly Stream _inner;
    int _remaining;
    public bool Encapsulate = true;
    public TdsTlsStream(Stream inner) => _inner = inner;

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (!Encapsulate) return _inner.Read(buffer, offset, count);
        if (_remaining == 0)
        {
            var header = new byte[8];
            for (int got = 0; got < 8;)
            {
                int n = _inner.Read(header, got, 8 - got);
                if (n <= 0) return 0;
                got += n;
            }
            _remaining = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8;
        }
        int read = _inner.Read(buffer, offset, Math.Min(count, _remaining));
        _remaining -= Math.Max(read, 0);
        return read;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (!Encapsulate) { _inner.Write(buffer, offset, count); return; }
        var packet = new byte[count + 8];
        packet[0] = PacketType.PreLogin; packet[1] = 1;
        BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)(count + 8));
        Array.Copy(buffer, offset, packet, 8, count);
        _inner.Write(packet);
    }

    public override void Flush() => _inner.Flush();
    public override bool CanRead => true;
    public override bool CanWrite => true;
    public override bool CanSeek => false;
    public override long Length => throw new NotSupportedException();
    public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
    public override void SetLength(long value) => throw new NotSupportedException();
}

/// <summary>The SQL Server types the stand-in reports for result columns.</summary>
enum SqlKind { Int1, Int2, Int4, Int8, Bit, Float4, Float8, Decimal, DateTime, DateTime2, Date, Time, Guid, NVarChar, VarBinary }

sealed record ColType(SqlKind Kind, int Precision = 0, int Scale = 0, bool Max = false)
{
    public static readonly ColType Int = new(SqlKind.Int4), BigInt = new(SqlKind.Int8), Float = new(SqlKind.Float8),
        Text = new(SqlKind.NVarChar, Max: true), Binary = new(SqlKind.VarBinary, Max: true), DateTime = new(SqlKind.DateTime);

    /// <summary>Maps a T-SQL (or SQLite) declared type name to the type sent to the client.</summary>
    public static ColType? FromDeclared(string? declared)
    {
        if (string.IsNullOrWhiteSpace(declared)) return null;
        var d = declared.Trim().ToLowerInvariant();
        var args = new List<string>();
        int p = d.IndexOf('(');
        if (p >= 0)
        {
            args = d[(p + 1)..].TrimEnd(')', ' ').Split(',').Select(a => a.Trim()).ToList();
            d = d[..p].Trim();
        }
        int Arg(int i, int dflt) => i < args.Count && int.TryParse(args[i], out var v) ? v : dflt;
        bool max = args.Count > 0 && (args[0] == "max" || args[0] == "-1");
        // money and smallmoney go out as decimal, char and varchar as nvarchar, and xml and
        // datetimeoffset as nvarchar(max) in this stub; SQL Server sends each in its own TDS type.
        return d switch
        {
            "uniqueidentifier" => new ColType(SqlKind.Guid),
            "datetime" or "smalldatetime" => DateTime,
            "datetime2" => new ColType(SqlKind.DateTime2),
            "date" => new ColType(SqlKind.Date),
            "time" => new ColType(SqlKind.Time),
            "bit" => new ColType(SqlKind.Bit),
            "tinyint" => new ColType(SqlKind.Int1),
            "smallint" => new ColType(SqlKind.Int2),
            "int" or "integer" => Int,
            "bigint" => BigInt,
            "decimal" or "numeric" => new ColType(SqlKind.Decimal, Arg(0, 18), Arg(1, 0)),
            "money" => new ColType(SqlKind.Decimal, 19, 4),
            "smallmoney" => new ColType(SqlKind.Decimal, 10, 4),
            "real" => new ColType(SqlKind.Float4),
            "float" or "double" => Float,
            "char" or "varchar" or "nchar" or "nvarchar" => max || Arg(0, 1) > 4000 ? Text : new ColType(SqlKind.NVarChar, Arg(0, 1)),
            "text" or "ntext" or "xml" or "datetimeoffset" or "clob" => Text,
            "sysname" => new ColType(SqlKind.NVarChar, 128),
            "binary" or "varbinary" or "image" or "blob" or "rowversion" or "timestamp" => Binary,
            _ => null,
        };
    }
}

/// <summary>Builds the token stream of one response message.</summary>
sealed class TokenWriter
{
    public readonly MemoryStream Buffer = new();
    /// <summary>Data bytes per packet (the packet size less its header).</summary>
    public int PacketData = 4088;
    /// <summary>Offsets where a packet ends early, so that a PLP chunk starts in the next one.</summary>
    public readonly List<int> Breaks = new();
    int Room => PacketData - (int)(Buffer.Length - (Breaks.Count == 0 ? 0 : Breaks[^1])) % PacketData;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public void Byte(byte b) => Buffer.WriteByte(b);
    public void UShort(int v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, (ushort)v); Buffer.Write(s); }
    public void Int(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); Buffer.Write(s); }
    public void Long(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); Buffer.Write(s); }
    public void Bytes(ReadOnlySpan<byte> b) => Buffer.Write(b);
    public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    public void Done(byte token, int status, int curCmd, long count) { Byte(token); UShort(status); UShort(curCmd); Long(count); }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue, bool byteValues = false)
    {
        Byte(0xE3);
        UShort(1 + 2 + newValue.Length + oldValue.Length);
        Byte(type);
        Byte((byte)(byteValues ? newValue.Length : newValue.Length / 2)); Bytes(newValue);
        Byte((byte)(byteValues ? oldValue.Length : oldValue.Length / 2)); Bytes(oldValue);
    }

    public void EnvChangeText(byte type, string newValue, string oldValue) =>
        EnvChange(type, Encoding.Unicode.GetBytes(newValue), Encoding.Unicode.GetBytes(oldValue));

    public void Error(int number, string message, byte severity = 16, byte token = 0xAA)
    {
        var msg = Encoding.Unicode.GetBytes(message);
        var server = Encoding.Unicode.GetBytes("STANDIN");
        Byte(token);
        UShort(4 + 1 + 1 + 2 + msg.Length + 1 + server.Length + 1 + 4);
        Int(number); Byte(1); Byte(severity);
        UShort(message.Length); Bytes(msg);
        Byte((byte)(server.Length / 2)); Bytes(server);
        Byte(0);
        Int(1);
    }

    public void ColMetadata(IReadOnlyList<(string Name, ColType Type)> columns)
    {
        Byte(0x81);
        UShort(columns.Count);
        foreach (var (name, t) in columns)
        {
            Int(0);           // user type
            // Every column is reported nullable here, whatever its declaration, while SQL Server
            // sends each column's real nullability.
            UShort(0x0001);   // nullable
            TypeInfo(t);
            BVarChar(name.Length > 128 ? name[..128] : name);
        }
    }

    void TypeInfo(ColType t)
    {
        switch (t.Kind)
        {
            case SqlKind.Int1: Byte(0x26); Byte(1); break;
            case SqlKind.Int2: Byte(0x26); Byte(2); break;
            case SqlKind.Int4: Byte(0x26); Byte(4); break;
            case SqlKind.Int8: Byte(0x26); Byte(8); break;
            case SqlKind.Bit: Byte(0x68); Byte(1); break;
            case SqlKind.Float4: Byte(0x6D); Byte(4); break;
            case SqlKind.Float8: Byte(0x6D); Byte(8); break;
            case SqlKind.Decimal: Byte(0x6A); Byte((byte)DecimalLength(t.Precision)); Byte((byte)t.Precision); Byte((byte)t.Scale); break;
            case SqlKind.DateTime: Byte(0x6F); Byte(8); break;
            // datetime2 and time always carry scale 7 in this stub, while SQL Server sends the
            // declared scale.
            case SqlKind.DateTime2: Byte(0x2A); Byte(7); break;
            case SqlKind.Date: Byte(0x28); break;
            case SqlKind.Time: Byte(0x29); Byte(7); break;
            case SqlKind.Guid: Byte(0x24); Byte(16); break;
            case SqlKind.NVarChar: Byte(0xE7); UShort(t.Max ? 0xFFFF : t.Precision * 2); Bytes(Collation); break;
            // varbinary is always described as varbinary(max) here, whatever length was declared;
            // SQL Server reports the declared length for varbinary(n).
            case SqlKind.VarBinary: Byte(0xA5); UShort(0xFFFF); break;
        }
    }

    static int DecimalLength(int precision) => precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;

    /// <summary>Writes one value of a ROW token, converting the SQLite value to the column type.</summary>
    public void Value(ColType t, object? v)
    {
        bool isNull = v is null or DBNull;
        switch (t.Kind)
        {
            case SqlKind.Int1: case SqlKind.Int2: case SqlKind.Int4: case SqlKind.Int8:
                if (isNull) { Byte(0); break; }
                long l = ToLong(v!);
                switch (t.Kind)
                {
                    case SqlKind.Int1: Byte(1); Byte((byte)l); break;
                    case SqlKind.Int2: Byte(2); UShort((short)l); break;
                    case SqlKind.Int4: Byte(4); Int((int)l); break;
                    default: Byte(8); Long(l); break;
                }
                break;
            case SqlKind.Bit:
                if (isNull) { Byte(0); break; }
                Byte(1); Byte((byte)(ToBool(v!) ? 1 : 0)); break;
            case SqlKind.Float4: case SqlKind.Float8:
                if (isNull) { Byte(0); break; }
                double d = ToDouble(v!);
                if (t.Kind == SqlKind.Float4) { Byte(4); Int(BitConverter.SingleToInt32Bits((float)d)); }
                else { Byte(8); Long(BitConverter.DoubleToInt64Bits(d)); }
                break;
            case SqlKind.Decimal:
                if (isNull) { Byte(0); break; }
                WriteDecimal(t, ToDecimal(v!)); break;
            case SqlKind.DateTime:
                if (isNull) { Byte(0); break; }
                {
                    var dt = ToDateTime(v!);
                    int days = (dt.Date - new System.DateTime(1900, 1, 1)).Days;
                    long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    Byte(8); Int(days); Int((int)ticks);
                }
                break;
            case SqlKind.DateTime2:
                if (isNull) { Byte(0); break; }
                { var dt = ToDateTime(v!); Byte(8); Time5(dt.TimeOfDay.Ticks); Date3(dt); }
                break;
            case SqlKind.Date:
                if (isNull) { Byte(0); break; }
                Byte(3); Date3(ToDateTime(v!)); break;
            case SqlKind.Time:
                if (isNull) { Byte(0); break; }
                Byte(5); Time5(ToTime(v!).Ticks); break;
            case SqlKind.Guid:
                if (isNull) { Byte(0); break; }
                Byte(16); Bytes(ToGuid(v!).ToByteArray()); break;
            case SqlKind.NVarChar:
                {
                    if (isNull) { if (t.Max) Long(-1); else UShort(0xFFFF); break; }
                    var s = ToText(v!);
                    if (!t.Max && s.Length > t.Precision) s = s[..t.Precision];
                    var bytes = Encoding.Unicode.GetBytes(s);
                    if (t.Max) Plp(bytes); else { UShort(bytes.Length); Bytes(bytes); }
                }
                break;
            case SqlKind.VarBinary:
                if (isNull) { Long(-1); break; }
                Plp(v is byte[] b ? b : Encoding.UTF8.GetBytes(ToText(v!))); break;
        }
    }

    /// <summary>
    /// Each chunk, its length included, stays inside one packet, as SQL Server sends them:
    /// SqlClient misreads a chunk that crosses packets. A zero length ends the value.
    /// </summary>
    void Plp(byte[] bytes)
    {
        Long(bytes.Length);
        for (int offset = 0; ; )
        {
            if (Room < 5) Breaks.Add((int)Buffer.Length);
            int n = Math.Min(bytes.Length - offset, Room - 4);
            Int(n);
            if (n == 0) break;
            Bytes(bytes.AsSpan(offset, n));
            offset += n;
        }
    }

    void Time5(long ticks) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, ticks); Bytes(s[..5]); }
    void Date3(System.DateTime dt) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, (dt.Date - System.DateTime.MinValue).Days); Bytes(s[..3]); }

    void WriteDecimal(ColType t, decimal value)
    {
        int len = DecimalLength(t.Precision);
        var rounded = Math.Round(value, Math.Min(t.Scale, 28), MidpointRounding.AwayFromZero);
        var mantissa = BigInteger.Abs(new BigInteger(rounded * (decimal)Math.Pow(10, Math.Min(t.Scale, 20))));
        Byte((byte)len);
        Byte((byte)(value < 0 ? 0 : 1));
        var bytes = new byte[len - 1];
        mantissa.TryWriteBytes(bytes, out _, isUnsigned: true, isBigEndian: false);
        Bytes(bytes);
    }

    // ---- conversions from the values SQLite hands back ----
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static long ToLong(object v) => v switch
    {
        long l => l, int i => i, double d => (long)d, bool b => b ? 1 : 0, decimal m => (long)m,
        string s => long.TryParse(s, NumberStyles.Integer, Inv, out var r) ? r : (long)double.Parse(s, Inv),
        _ => Convert.ToInt64(v, Inv),
    };
    public static double ToDouble(object v) => v switch { double d => d, long l => l, string s => double.Parse(s, Inv), _ => Convert.ToDouble(v, Inv) };
    public static decimal ToDecimal(object v) => v switch
    {
        double d => (decimal)d, long l => l, string s => decimal.Parse(s, NumberStyles.Float, Inv), _ => Convert.ToDecimal(v, Inv),
    };
    public static bool ToBool(object v) => v switch
    {
        long l => l != 0, double d => d != 0,
        string s => s.Equals("true", StringComparison.OrdinalIgnoreCase) || (long.TryParse(s, out var n) && n != 0),
        _ => Convert.ToBoolean(v, Inv),
    };
    public static Guid ToGuid(object v) => v is byte[] b && b.Length == 16 ? new Guid(b) : Guid.Parse(ToText(v));
    public static string ToText(object v) => v switch
    {
        string s => s, double d => d.ToString("R", Inv), byte[] b => Convert.ToHexString(b),
        _ => Convert.ToString(v, Inv) ?? "",
    };
    public static System.DateTime ToDateTime(object v) =>
        SqlValues.ParseDateTime(ToText(v)) ?? throw new FormatException($"Conversion failed when converting date and/or time from character string '{v}'.");
    public static TimeSpan ToTime(object v) =>
        SqlValues.ParseDateTime(ToText(v)) is { } dt ? dt.TimeOfDay : TimeSpan.Parse(ToText(v), Inv);
}

/// <summary>Formats shared by parameters, literals and the SQLite functions.</summary>
static class SqlValues
{
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
    static readonly string[] Formats =
    {
        "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyy-MM-ddTHH:mm",
        "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd HH:mm:ss.FFFFFFF", "yyyyMMdd HH:mm", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK",
        "yyyy-MM-dd HH:mm:ss.FFFFFFF zzz", "yyyy/MM/dd", "yyyy/MM/dd HH:mm:ss.FFFFFFF", "HH:mm:ss.FFFFFFF", "HH:mm",
    };

    public static System.DateTime? ParseDateTime(string? s)
    {
        if (string.IsNullOrWhiteSpace(s)) return null;
        s = s.Trim();
        if (System.DateTime.TryParseExact(s, Formats, CultureInfo.InvariantCulture,
                DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out var dt))
        {
            if (dt.Year == 1 && s.Length <= 16 && s.Contains(':') && !s.Contains('-')) dt = new System.DateTime(1900, 1, 1) + dt.TimeOfDay;
            return dt;
        }
        return System.DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? dt : null;
    }

    public static string FormatDate(System.DateTime dt) => dt.ToString(DateFormat, CultureInfo.InvariantCulture);

    /// <summary>Normalises a text that is a date, a date and time or a guid; otherwise returns null.</summary>
    public static string? NormaliseLiteral(string s)
    {
        if (s.Length == 36 && Guid.TryParseExact(s, "D", out var g)) return g.ToString("D").ToUpperInvariant();
        if (DateLiteral.IsMatch(s) && ParseDateTime(s) is { } dt) return FormatDate(dt);
        return null;
    }

    static readonly System.Text.RegularExpressions.Regex DateLiteral =
        new(@"^\d{4}-\d{2}-\d{2}([ T]\d{2}:\d{2}(:\d{2}(\.\d{1,7})?)?)?$");
}
