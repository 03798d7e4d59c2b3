// Stand-in for Microsoft SQL Server: a TDS server over SQLite, used because SQL Server cannot
// run on these machines. This file registers the T-SQL functions SQLite lacks, and the CI
// collation (case-insensitive, trailing blanks ignored) used by text columns.
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

static class SqliteFunctions
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Register(SqliteConnection c)
    {
        c.CreateCollation("CI", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), Inv, CompareOptions.IgnoreCase));
        c.CreateFunction("getdate", () => SqlValues.FormatDate(DateTime.Now));
        c.CreateFunction("sysdatetime", () => SqlValues.FormatDate(DateTime.Now));
        c.CreateFunction("getutcdate", () => SqlValues.FormatDate(DateTime.UtcNow));
        c.CreateFunction("sysutcdatetime", () => SqlValues.FormatDate(DateTime.UtcNow));
        c.CreateFunction("newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant());
        c.CreateFunction("tsql_add", (object? a, object? b) => Add(a, b), isDeterministic: true);
        c.CreateFunction("len", (object? s) => s is null ? null : (object)(long)Text(s).TrimEnd(' ').Length, isDeterministic: true);
        c.CreateFunction("datalength", (object? s) => s switch { null => null, byte[] b => (object)(long)b.Length, _ => (long)Text(s).Length * 2 }, isDeterministic: true);
        c.CreateFunction("charindex", (object? find, object? s) => CharIndex(find, s, 1), isDeterministic: true);
        c.CreateFunction("charindex", (object? find, object? s, object? start) => CharIndex(find, s, start), isDeterministic: true);
        c.CreateFunction("tsql_left", (object? s, object? n) => s is null || n is null ? null : Text(s)[..Math.Min(Text(s).Length, (int)Math.Max(0, TokenWriter.ToLong(n)))], isDeterministic: true);
        c.CreateFunction("tsql_right", (object? s, object? n) => s is null || n is null ? null : Text(s)[Math.Max(0, Text(s).Length - (int)Math.Max(0, TokenWriter.ToLong(n)))..], isDeterministic: true);
        c.CreateFunction("replicate", (object? s, object? n) => s is null || n is null ? null : string.Concat(Enumerable.Repeat(Text(s), (int)TokenWriter.ToLong(n))), isDeterministic: true);
        c.CreateFunction("space", (object? n) => n is null ? null : new string(' ', (int)TokenWriter.ToLong(n)), isDeterministic: true);
        c.CreateFunction("isnumeric", (object? s) => s is long or double || (s is string t && double.TryParse(t, NumberStyles.Float, Inv, out _)) ? 1L : 0L, isDeterministic: true);
        c.CreateFunction("tsql_int", (object? v) => v is null ? null : (object)TokenWriter.ToLong(v is string s ? s.Trim() : v), isDeterministic: true);
        c.CreateFunction("tsql_bit", (object? v) => v is null ? null : (object)(TokenWriter.ToBool(v) ? 1L : 0L), isDeterministic: true);
        c.CreateFunction("tsql_str", (object? v) => v is null ? null : Text(v), isDeterministic: true);
        c.CreateFunction("tsql_date", (object? v) => v is null ? null : SqlValues.FormatDate(Date(v).Date), isDeterministic: true);
        c.CreateFunction("tsql_datetime", (object? v) => v is null ? null : SqlValues.FormatDate(Date(v)), isDeterministic: true);
        c.CreateFunction("tsql_time", (object? v) => v is null ? null : Date(v).ToString("HH:mm:ss.fff", Inv), isDeterministic: true);
        c.CreateFunction("tsql_convert_style", (object? v, object? style) => ConvertStyle(v, style), isDeterministic: true);
        c.CreateFunction("tsql_format", (object? v, object? fmt) => Format(v, fmt, null), isDeterministic: true);
        c.CreateFunction("tsql_format", (object? v, object? fmt, object? culture) => Format(v, fmt, culture), isDeterministic: true);
        c.CreateFunction("tsql_floor", (object? v) => v is null ? null : v is long ? v : Math.Floor(TokenWriter.ToDouble(v)), isDeterministic: true);
        c.CreateFunction("tsql_ceiling", (object? v) => v is null ? null : v is long ? v : Math.Ceiling(TokenWriter.ToDouble(v)), isDeterministic: true);
        c.CreateFunction("tsql_power", (object? v, object? p) => v is null || p is null ? null : (object)Math.Pow(TokenWriter.ToDouble(v), TokenWriter.ToDouble(p)), isDeterministic: true);
        c.CreateFunction("year", (object? d) => d is null ? null : (object)(long)Date(d).Year, isDeterministic: true);
        c.CreateFunction("month", (object? d) => d is null ? null : (object)(long)Date(d).Month, isDeterministic: true);
        c.CreateFunction("day", (object? d) => d is null ? null : (object)(long)Date(d).Day, isDeterministic: true);
        c.CreateFunction("eomonth", (object? d) => d is null ? null : EndOfMonth(Date(d), 0), isDeterministic: true);
        c.CreateFunction("eomonth", (object? d, object? n) => d is null ? null : EndOfMonth(Date(d), (int)TokenWriter.ToLong(n ?? 0L)), isDeterministic: true);
        c.CreateFunction("datefromparts", (object? y, object? m, object? d) => y is null || m is null || d is null ? null
            : SqlValues.FormatDate(new DateTime((int)TokenWriter.ToLong(y), (int)TokenWriter.ToLong(m), (int)TokenWriter.ToLong(d))), isDeterministic: true);
        c.CreateFunction("dateadd", (string unit, object? n, object? d) => n is null || d is null ? null : SqlValues.FormatDate(DateAdd(unit, TokenWriter.ToDouble(n), Date(d))), isDeterministic: true);
        c.CreateFunction("datediff", (string unit, object? a, object? b) => a is null || b is null ? null : (object)DateDiff(unit, Date(a), Date(b)), isDeterministic: true);
        c.CreateFunction("datepart", (string unit, object? d) => d is null ? null : (object)DatePart(unit, Date(d)), isDeterministic: true);
        c.CreateFunction("datename", (string unit, object? d) => d is null ? null : DateName(unit, Date(d)), isDeterministic: true);
        c.CreateFunction("datetrunc", (string unit, object? d) => d is null ? null : SqlValues.FormatDate(Trunc(Unit(unit), Date(d))), isDeterministic: true);
    }

    static string Text(object v) => TokenWriter.ToText(v);

    static DateTime Date(object v) => v is long or double
        ? new DateTime(1900, 1, 1).AddDays(TokenWriter.ToDouble(v))
        : TokenWriter.ToDateTime(v);

    static object? Add(object? a, object? b)
    {
        if (a is null || b is null) return null;
        if (a is string || b is string)
        {
            if (a is string && b is string) return (string)a + (string)b;
            var s = a as string ?? (string)b;
            if (!double.TryParse(s, NumberStyles.Float, Inv, out _)) return Text(a) + Text(b);
        }
        if (a is byte[] x && b is byte[] y) return x.Concat(y).ToArray();
        if (a is long la && b is long lb) return la + lb;
        return TokenWriter.ToDouble(a) + TokenWriter.ToDouble(b);
    }

    static object? CharIndex(object? find, object? s, object? start)
    {
        if (find is null || s is null) return null;
        int from = Math.Max(1, (int)TokenWriter.ToLong(start ?? 1L)) - 1;
        var text = Text(s);
        if (from > text.Length) return 0L;
        return (long)(text.IndexOf(Text(find), from, StringComparison.OrdinalIgnoreCase) + 1);
    }

    static string Unit(string unit) => unit.ToLowerInvariant() switch
    {
        "year" or "yy" or "yyyy" => "year", "quarter" or "qq" or "q" => "quarter", "month" or "mm" or "m" => "month",
        "dayofyear" or "dy" or "y" => "dayofyear", "day" or "dd" or "d" => "day", "week" or "wk" or "ww" => "week",
        "weekday" or "dw" or "w" => "weekday", "hour" or "hh" => "hour", "minute" or "mi" or "n" => "minute",
        "second" or "ss" or "s" => "second", "millisecond" or "ms" => "millisecond", "microsecond" or "mcs" => "microsecond",
        "nanosecond" or "ns" => "nanosecond", "iso_week" or "isowk" or "isoww" => "iso_week",
        var u => throw new SqlError(155, $"'{u}' is not a recognized datepart option."),
    };

    static DateTime DateAdd(string unit, double n, DateTime d) => Unit(unit) switch
    {
        "year" => d.AddYears((int)n), "quarter" => d.AddMonths(3 * (int)n), "month" => d.AddMonths((int)n),
        "day" or "dayofyear" or "weekday" => d.AddDays((int)n), "week" => d.AddDays(7 * (int)n),
        "hour" => d.AddHours((int)n), "minute" => d.AddMinutes((int)n), "second" => d.AddSeconds((int)n),
        "millisecond" => d.AddMilliseconds((int)n), "microsecond" => d.AddTicks(10 * (long)n),
        _ => d.AddTicks((long)n / 100),
    };

    static DateTime Trunc(string unit, DateTime d) => unit switch
    {
        "year" => new DateTime(d.Year, 1, 1), "quarter" => new DateTime(d.Year, (d.Month - 1) / 3 * 3 + 1, 1),
        "month" => new DateTime(d.Year, d.Month, 1), "week" => d.Date.AddDays(-(int)d.DayOfWeek),
        "hour" => new DateTime(d.Year, d.Month, d.Day, d.Hour, 0, 0), "minute" => new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, 0),
        "second" => new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second), "millisecond" => d,
        _ => d.Date,
    };

    /// <summary>DATEDIFF counts the boundaries of the unit crossed between the two dates.</summary>
    static long DateDiff(string unit, DateTime a, DateTime b)
    {
        string u = Unit(unit);
        return u switch
        {
            "year" => b.Year - a.Year,
            "quarter" => (b.Year * 4 + (b.Month - 1) / 3) - (a.Year * 4 + (a.Month - 1) / 3),
            "month" => (b.Year * 12 + b.Month) - (a.Year * 12 + a.Month),
            "week" => (long)((Trunc("week", b) - Trunc("week", a)).TotalDays / 7),
            "day" or "dayofyear" or "weekday" => (long)(b.Date - a.Date).TotalDays,
            "hour" => (long)(Trunc("hour", b) - Trunc("hour", a)).TotalHours,
            "minute" => (long)(Trunc("minute", b) - Trunc("minute", a)).TotalMinutes,
            "second" => (long)(Trunc("second", b) - Trunc("second", a)).TotalSeconds,
            "millisecond" => (long)Math.Round((b - a).TotalMilliseconds),
            "microsecond" => (b - a).Ticks / 10,
            _ => (b - a).Ticks * 100,
        };
    }

    static long DatePart(string unit, DateTime d) => Unit(unit) switch
    {
        "year" => d.Year, "quarter" => (d.Month - 1) / 3 + 1, "month" => d.Month, "dayofyear" => d.DayOfYear, "day" => d.Day,
        "week" => CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Sunday),
        "iso_week" => ISOWeek.GetWeekOfYear(d),
        "weekday" => (int)d.DayOfWeek + 1, "hour" => d.Hour, "minute" => d.Minute, "second" => d.Second,
        "millisecond" => d.Millisecond, "microsecond" => d.Ticks % TimeSpan.TicksPerSecond / 10, _ => d.Ticks % TimeSpan.TicksPerSecond * 100,
    };

    static string DateName(string unit, DateTime d) => Unit(unit) switch
    {
        "month" => d.ToString("MMMM", Inv), "weekday" => d.DayOfWeek.ToString(), var u => DatePart(u, d).ToString(Inv),
    };

    static string EndOfMonth(DateTime d, int months)
    {
        var m = new DateTime(d.Year, d.Month, 1).AddMonths(months + 1).AddDays(-1);
        return SqlValues.FormatDate(m);
    }

    static object? ConvertStyle(object? v, object? style)
    {
        if (v is null) return null;
        if (v is not string s || SqlValues.ParseDateTime(s) is not { } d || s.Length < 8) return Text(v);
        return (style is null ? 0 : TokenWriter.ToLong(style)) switch
        {
            103 => d.ToString("dd/MM/yyyy", Inv), 3 => d.ToString("dd/MM/yy", Inv), 104 => d.ToString("dd.MM.yyyy", Inv),
            105 => d.ToString("dd-MM-yyyy", Inv), 101 => d.ToString("MM/dd/yyyy", Inv), 111 => d.ToString("yyyy/MM/dd", Inv),
            112 => d.ToString("yyyyMMdd", Inv), 23 => d.ToString("yyyy-MM-dd", Inv), 108 or 8 or 24 => d.ToString("HH:mm:ss", Inv),
            114 => d.ToString("HH:mm:ss:fff", Inv), 120 or 20 => d.ToString("yyyy-MM-dd HH:mm:ss", Inv),
            121 or 21 or 25 => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv), 126 or 127 => d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv),
            _ => s,
        };
    }

    static object? Format(object? v, object? fmt, object? culture)
    {
        if (v is null || fmt is null) return null;
        var ci = culture is null ? Inv : CultureInfo.GetCultureInfo(Text(culture));
        var f = Text(fmt);
        return v switch
        {
            long l => l.ToString(f, ci),
            double d => d.ToString(f, ci),
            string s when SqlValues.ParseDateTime(s) is { } dt => dt.ToString(f, ci),
            _ => Text(v),
        };
    }
}
