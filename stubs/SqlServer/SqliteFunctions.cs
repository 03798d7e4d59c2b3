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
        c.CreateFunction("newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant());
        c.CreateFunction("tsql_add", (object? a, object? b) => Add(a, b), isDeterministic: true);
        c.CreateFunction("tsql_str", (object? v) => v is null ? null : Text(v), isDeterministic: true);
        c.CreateFunction("tsql_date", (object? v) => v is null ? null : SqlValues.FormatDate(Date(v).Date), isDeterministic: true);
        c.CreateFunction("tsql_datetime", (object? v) => v is null ? null : SqlValues.FormatDate(Date(v)), isDeterministic: true);
        c.CreateFunction("dateadd", (string unit, object? n, object? d) => n is null || d is null ? null : SqlValues.FormatDate(DateAdd(unit, TokenWriter.ToDouble(n), Date(d))), isDeterministic: true);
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
            // A non-numeric string added to a number is concatenated in this stub, where SQL
            // Server raises a conversion error.
            if (!double.TryParse(s, NumberStyles.Float, Inv, out _)) return Text(a) + Text(b);
        }
        if (a is byte[] x && b is byte[] y) return x.Concat(y).ToArray();
        if (a is long la && b is long lb) return la + lb;
        return TokenWriter.ToDouble(a) + TokenWriter.ToDouble(b);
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
}
