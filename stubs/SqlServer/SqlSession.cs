// Stand-in for Microsoft SQL Server: a TDS server over SQLite, used because SQL Server cannot
// run on these machines. This file runs T-SQL batches for one connection: control flow,
// parameters, procedures, sequences, USE/CREATE DATABASE, and the SQLite statements
// the translator produces.
using System.Globalization;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn;

sealed class SqlSession : ITranslationContext, IDisposable
{
    readonly TdsServer _server;
    SqliteConnection _conn = null!;
    sqlite3 _db = null!;
    public string Database { get; private set; } = "master";
    bool _nocount;
    readonly HashSet<string> _attached = new(StringComparer.OrdinalIgnoreCase);
    Dictionary<string, Dictionary<string, string>>? _schema;
    int _schemaVersion = -1;
    Dictionary<string, Variable> _vars = new(StringComparer.OrdinalIgnoreCase);
    string _text = "";

    sealed class Variable { public object? Value; public ColType? Type; }

    public SqlSession(TdsServer server, string database)
    {
        _server = server;
        Open(database);
    }

    void Open(string database)
    {
        var path = _server.DatabasePath(database);
        if (path is null && !TdsServer.IsMaster(database))
            throw new SqlError(911, $"Database '{database}' does not exist. Make sure that the name is entered correctly.");
        _conn = TdsServer.OpenSqlite(path);
        _db = _conn.Handle!;
        Database = path is null ? "master" : Path.GetFileNameWithoutExtension(path);
        _attached.Clear();
        _schema = null;
        SqliteFunctions.Register(_conn);
        Exec("CREATE TABLE IF NOT EXISTS __sequences (name TEXT PRIMARY KEY COLLATE CI, next INTEGER, inc INTEGER, type TEXT);" +
             "CREATE TABLE IF NOT EXISTS __procedures (name TEXT PRIMARY KEY COLLATE CI, params TEXT, body TEXT);");
    }

    public void Dispose() => _conn.Dispose();

    public void Reset(string loginDatabase)
    {
        _nocount = false;
        if (!Database.Equals(loginDatabase, StringComparison.OrdinalIgnoreCase)) { _conn.Dispose(); Open(loginDatabase); }
    }

    // ------------------------------------------------------------------ ITranslationContext

    public IEnumerable<string> DatabaseNames() => _server.DatabaseNames();

    public string Attach(string database)
    {
        if (database.Equals(Database, StringComparison.OrdinalIgnoreCase)) return "main";
        var path = _server.DatabasePath(database) ?? throw new SqlError(911, $"Database '{database}' does not exist.");
        var name = Path.GetFileNameWithoutExtension(path);
        if (_attached.Add(name))
        {
            Exec($"ATTACH DATABASE '{path.Replace("'", "''")}' AS \"{name}\"");
            Exec($"CREATE TABLE IF NOT EXISTS \"{name}\".__sequences (name TEXT PRIMARY KEY COLLATE CI, next INTEGER, inc INTEGER, type TEXT);" +
                 $"CREATE TABLE IF NOT EXISTS \"{name}\".__procedures (name TEXT PRIMARY KEY COLLATE CI, params TEXT, body TEXT);");
        }
        return name;
    }

    public ColType? ColumnType(string? table, string column)
    {
        if (_schema is null || _schemaVersion != _server.SchemaVersion)
        {
            _schemaVersion = _server.SchemaVersion;
            _schema = new(StringComparer.OrdinalIgnoreCase);
            foreach (var row in Query("SELECT m.name, p.name, p.type FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view')"))
            {
                var t = (string)row[0]!;
                if (!_schema.TryGetValue(t, out var cols)) _schema[t] = cols = new(StringComparer.OrdinalIgnoreCase);
                cols[(string)row[1]!] = row[2] as string ?? "";
            }
        }
        if (table is not null)
            return _schema.TryGetValue(table, out var c) && c.TryGetValue(column, out var decl) ? ColType.FromDeclared(decl) : null;
        return null;
    }

    public ColType? VariableType(string name) => _vars.TryGetValue(name, out var v) ? v.Type : null;

    // ------------------------------------------------------------------ batches and statements

    public void ExecuteBatch(string sql, Dictionary<string, RpcParam>? parameters, IResultSink sink)
    {
        var saved = _vars;
        _vars = new(StringComparer.OrdinalIgnoreCase);
        if (parameters is not null)
            foreach (var (name, p) in parameters) _vars[name] = new Variable { Value = p.Value, Type = p.Type };
        try { RunText(sql, sink); }
        finally { _vars = saved; }
    }

    void RunText(string sql, IResultSink sink)
    {
        var savedText = _text;
        _text = sql;
        try { foreach (var stmt in StatementParser.Parse(sql)) Run(stmt, sink); }
        finally { _text = savedText; }
    }

    void Run(Stmt stmt, IResultSink sink)
    {
        switch (stmt)
        {
            case BlockStmt b: foreach (var s in b.Body) Run(s, sink); break;
            case IfStmt i:
                if (Condition(i.Cond)) Run(i.Then, sink);
                else if (i.Else is not null) Run(i.Else, sink);
                break;
            case SimpleStmt s:
                try { Simple(s.Toks, sink); }
                catch (SqlError e) when (e.Number is 50000 or 102)
                {
                    Console.Error.WriteLine($"[sqlserver] cannot run statement: {e.Message}\n  T-SQL: {Source(s.Toks)}");
                    throw;
                }
                break;
        }
    }

    string Source(List<Tok> toks)
    {
        if (toks.Count == 0) return "";
        int start = toks[0].Pos, end = toks[^1].Pos;
        return start >= 0 && end >= start && end < _text.Length ? _text[start..Math.Min(_text.Length, end + toks[^1].Text.Length + 3)] : string.Join(" ", toks);
    }

    bool Condition(List<Tok> cond)
    {
        var unit = new SqlTranslator(this).Scalar(cond, condition: true);
        return TokenWriter.ToLong(Scalar(unit) ?? 0L) != 0;
    }

    object? Evaluate(List<Tok> expr)
    {
        if (expr.Count == 1 && expr[0].Kind == TK.Str) return SqlValues.NormaliseLiteral(expr[0].Text) ?? expr[0].Text;
        return Scalar(new SqlTranslator(this).Scalar(expr, condition: false));
    }

    object? Scalar(SqlUnit unit)
    {
        object? result = null;
        RunUnit(unit, null, rows => { if (rows.Count > 0) result = rows[0][0]; });
        return result;
    }

    void Simple(List<Tok> t, IResultSink sink)
    {
        string first = t[0].Upper, second = t.Count > 1 ? t[1].Upper : "";
        switch (first)
        {
            case "SET":
                // Only SET NOCOUNT has an effect here. Every other SET returns without doing
                // anything, including SET @variable = value. SQL Server applies the option or
                // assigns the variable.
                if (second == "NOCOUNT") _nocount = t[2].Is("ON");
                return;
            case "USE": Use(t[1].Text, sink); return;
            case "EXEC": case "EXECUTE": Execute(t, sink); return;
            // ALTER DATABASE is accepted and ignored, and CREATE DATABASE reads only the name. SQL
            // Server applies the options of both.
            case "CREATE" or "ALTER" when second == "DATABASE":
                if (first == "CREATE") _server.CreateDatabase(t[2].Text);
                return;
            case "CREATE" or "ALTER" when IsProcedure(t): CreateProcedure(t); return;
            case "CREATE" when second == "SEQUENCE": CreateSequence(t); return;
        }
        if (first is "CREATE" or "ALTER") _server.SchemaChanged();
        foreach (var unit in new SqlTranslator(this).Translate(t)) RunUnit(unit, sink, null);
    }

    static List<List<Tok>> Args(List<Tok> t, int skip)
    {
        var result = new List<List<Tok>> { new() };
        int depth = 0;
        foreach (var tok in t.Skip(skip + 1))
        {
            if (tok.IsOp("(")) depth++;
            if (tok.IsOp(")")) depth--;
            if (depth == 0 && tok.IsOp(",")) { result.Add(new()); continue; }
            result[^1].Add(tok);
        }
        if (result[^1].Count == 0) result.RemoveAt(result.Count - 1);
        return result;
    }

    static object? Coerce(object? value, ColType? type)
    {
        if (value is null || type is null) return value;
        return type.Kind switch
        {
            SqlKind.Int1 or SqlKind.Int2 or SqlKind.Int4 or SqlKind.Int8 => TokenWriter.ToLong(value),
            SqlKind.Bit => TokenWriter.ToBool(value) ? 1L : 0L,
            SqlKind.Float4 or SqlKind.Float8 or SqlKind.Decimal => TokenWriter.ToDouble(value),
            SqlKind.Date => SqlValues.FormatDate(TokenWriter.ToDateTime(value).Date),
            SqlKind.DateTime or SqlKind.DateTime2 => SqlValues.FormatDate(TokenWriter.ToDateTime(value)),
            SqlKind.Guid => TokenWriter.ToGuid(value).ToString("D").ToUpperInvariant(),
            SqlKind.NVarChar => TokenWriter.ToText(value),
            _ => value,
        };
    }

    void Use(string name, IResultSink sink)
    {
        if (!_server.DatabaseExists(name)) throw new SqlError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        var old = Database;
        _conn.Dispose();
        Open(name);
        sink.DatabaseChanged(Database, old);
    }

    // ------------------------------------------------------------------ procedures and sequences

    static bool IsProcedure(List<Tok> t)
    {
        int k = t[1].Is("OR") ? 3 : 1;
        return k < t.Count && (t[k].Is("PROC") || t[k].Is("PROCEDURE"));
    }

    void CreateProcedure(List<Tok> t)
    {
        int k = t[1].Is("OR") ? 4 : 2;
        int nameEnd = k;
        while (nameEnd + 1 < t.Count && t[nameEnd + 1].IsOp(".")) nameEnd += 2;
        string name = t[nameEnd].Text;
        int asIdx = -1, depth = 0;
        for (int i = nameEnd + 1; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) depth++;
            else if (t[i].IsOp(")")) depth--;
            else if (depth == 0 && t[i].Is("AS")) { asIdx = i; break; }
        }
        if (asIdx < 0) throw new SqlError(102, "Incorrect syntax near 'PROCEDURE': AS expected.");
        string parameters = asIdx > nameEnd + 1 ? _text[t[nameEnd + 1].Pos..t[asIdx].Pos] : "";
        string body = _text[(t[asIdx].Pos + 2)..];
        bool replace = t[0].Is("ALTER") || t[1].Is("OR");
        if (!replace && Query($"SELECT 1 FROM __procedures WHERE name = '{name.Replace("'", "''")}' COLLATE CI").Count > 0)
            throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
        RunUnit(new SqlUnit { Sql = "INSERT OR REPLACE INTO __procedures (name, params, body) VALUES (@n, @p, @b)" }, null, null,
            new() { ["n"] = name, ["p"] = parameters.Trim().TrimStart('(').TrimEnd(')'), ["b"] = body });
    }

    void Execute(List<Tok> t, IResultSink sink)
    {
        int i = 1;
        int nameEnd = i;
        while (nameEnd + 1 < t.Count && t[nameEnd + 1].IsOp(".")) nameEnd += 2;
        string name = t[nameEnd].Text;
        var named = new Dictionary<string, RpcParam>(StringComparer.OrdinalIgnoreCase);
        var positional = new List<RpcParam>();
        foreach (var arg in Args(t, nameEnd))
        {
            // OUTPUT and OUT are dropped, so what the procedure does to a parameter never reaches
            // the caller's variable. In SQL Server an OUTPUT argument receives the parameter's
            // final value.
            var a = arg.Where(x => !x.Is("OUTPUT") && !x.Is("OUT")).ToList();
            if (a.Count > 2 && a[0].Kind == TK.Var && a[1].IsOp("="))
            {
                var expr = a.Skip(2).ToList();
                named[a[0].Text.TrimStart('@')] = new RpcParam(a[0].Text, Evaluate(expr), new SqlTranslator(this).ExpressionType(expr));
            }
            else positional.Add(new RpcParam("", Evaluate(a), new SqlTranslator(this).ExpressionType(a)));
        }
        if (nameEnd - i == 4 && !t[i].Text.Equals(Database, StringComparison.OrdinalIgnoreCase))
        {
            using var other = new SqlSession(_server, t[i].Text);
            other.ExecuteProcedure(name, named, positional, sink);
            return;
        }
        ExecuteProcedure(name, named, positional, sink);
    }

    public void ExecuteProcedure(string name, Dictionary<string, RpcParam> named, List<RpcParam> positional, IResultSink sink)
    {
        var rows = Query($"SELECT params, body FROM __procedures WHERE name = '{name.Replace("'", "''")}' COLLATE CI");
        if (rows.Count == 0) throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
        var parameters = Sql.Tokenize((string)rows[0][0]!);
        var body = (string)rows[0][1]!;
        var saved = _vars;
        var vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
        int index = 0;
        foreach (var p in parameters.Count == 0 ? new List<List<Tok>>() : Args(new List<Tok> { new(TK.Op, ",") }.Concat(parameters).ToList(), 0))
        {
            var pname = p[0].Text.TrimStart('@');
            int eq = p.FindIndex(x => x.IsOp("="));
            var typeToks = p.Skip(1).Where(x => !x.Is("AS")).TakeWhile(x => !x.IsOp("=") && !x.Is("OUTPUT") && !x.Is("OUT") && !x.Is("READONLY")).ToList();
            var type = ColType.FromDeclared(string.Concat(typeToks.Select(x => x.Text)));
            object? value;
            if (named.TryGetValue(pname, out var arg)) value = arg.Value;
            else if (positional.Count > index && positional[index].Name.Length == 0) value = positional[index].Value;
            else if (eq >= 0) { _vars = vars; value = Evaluate(p.Skip(eq + 1).TakeWhile(x => !x.Is("OUTPUT") && !x.Is("OUT")).ToList()); _vars = saved; }
            else value = null;
            vars[pname] = new Variable { Value = Coerce(value, type), Type = type };
            index++;
        }
        _vars = vars;
        try { RunText(body, sink); }
        finally { _vars = saved; }
    }

    void CreateSequence(List<Tok> t)
    {
        int k = 2;
        while (k + 1 < t.Count && t[k + 1].IsOp(".")) k += 2;
        string name = t[k].Text;
        // Without START WITH, a sequence starts at 1 here, while SQL Server starts an ascending
        // sequence at the minimum of its type. MINVALUE, MAXVALUE and CYCLE are not read, so no
        // limit or wrap-around applies, unlike SQL Server.
        long start = 1, inc = 1;
        string type = "bigint";
        for (int i = k + 1; i < t.Count; i++)
        {
            if (t[i].Is("AS")) type = t[i + 1].Text;
            if (t[i].Is("START") && t[i + 1].Is("WITH")) start = Number(t, i + 2);
            if (t[i].Is("INCREMENT") && t[i + 1].Is("BY")) inc = Number(t, i + 2);
        }
        if (Query($"SELECT 1 FROM __sequences WHERE name = '{name.Replace("'", "''")}' COLLATE CI").Count > 0)
            throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
        RunUnit(new SqlUnit { Sql = "INSERT INTO __sequences (name, next, inc, type) VALUES (@n, @s, @i, @t)" }, null, null,
            new() { ["n"] = name, ["s"] = start, ["i"] = inc, ["t"] = type });
    }

    static long Number(List<Tok> t, int i) => t[i].IsOp("-") ? -long.Parse(t[i + 1].Text) : long.Parse(t[i].Text);

    object NextSequenceValue(string name)
    {
        object? value = null;
        RunUnit(new SqlUnit { Sql = "UPDATE __sequences SET next = next + inc WHERE name = @n RETURNING next - inc" }, null,
            rows => value = rows.Count > 0 ? rows[0][0] : null, new() { ["n"] = name });
        return value ?? throw new SqlError(208, $"Invalid object name '{name}'.");
    }

    // ------------------------------------------------------------------ SQLite execution

    void Exec(string sql) => RunUnit(new SqlUnit { Sql = sql }, null, null);

    List<object?[]> Query(string sql)
    {
        var result = new List<object?[]>();
        RunUnit(new SqlUnit { Sql = sql }, null, rows => result = rows);
        return result;
    }

    /// <summary>
    /// Runs the SQLite statement(s) of a unit. Rows go to the sink (as a result set) and/or to the
    /// callback; row counts go to the sink as DONE tokens.
    /// </summary>
    void RunUnit(SqlUnit unit, IResultSink? sink, Action<List<object?[]>>? onRows, Dictionary<string, object?>? extra = null)
    {
        var seqValues = unit.Sequences.Select(NextSequenceValue).ToList();
        string remaining = unit.Sql;
        while (!string.IsNullOrWhiteSpace(remaining))
        {
            int rc = raw.sqlite3_prepare_v2(_db, remaining, out var stmt, out var tail);
            if (rc != raw.SQLITE_OK) throw Failure(unit.Sql);
            remaining = tail;
            if (stmt is null || stmt.IsInvalid) continue;
            using (stmt)
            {
                int count = raw.sqlite3_bind_parameter_count(stmt);
                for (int i = 1; i <= count; i++)
                {
                    var pname = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string() ?? "";
                    var key = pname.TrimStart('@', ':', '$');
                    object? value;
                    if (key.StartsWith("__seq") && int.TryParse(key[5..], out var seq)) value = seqValues[seq];
                    else if (extra is not null && extra.TryGetValue(key, out var e)) value = e;
                    else if (_vars.TryGetValue(key, out var v)) value = v.Value;
                    else throw new SqlError(137, $"Must declare the scalar variable \"{pname}\".");
                    Bind(stmt, i, value);
                }
                int columns = raw.sqlite3_column_count(stmt);
                var rows = new List<object?[]>();
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                {
                    var row = new object?[columns];
                    for (int c = 0; c < columns; c++) row[c] = ColumnValue(stmt, c);
                    rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE) throw Failure(unit.Sql);
                bool readOnly = raw.sqlite3_stmt_readonly(stmt) != 0;
                long changes = readOnly ? rows.Count : raw.sqlite3_changes(_db);
                bool dml = !readOnly && IsDml(unit.Sql);
                if (columns > 0)
                {
                    onRows?.Invoke(rows);
                    if (sink is not null)
                    {
                        var meta = Metadata(stmt, columns, rows, unit.Hints);
                        sink.Columns(meta);
                        foreach (var row in rows) sink.Row(meta, row);
                        sink.Done(_nocount ? null : dml ? changes : rows.Count, !dml);
                    }
                }
                else if (dml) sink?.Done(_nocount ? null : changes, false);
            }
        }
    }

    static bool IsDml(string sql)
    {
        var s = sql.TrimStart();
        return s.StartsWith("INSERT", StringComparison.OrdinalIgnoreCase) || s.StartsWith("UPDATE", StringComparison.OrdinalIgnoreCase)
            || s.StartsWith("DELETE", StringComparison.OrdinalIgnoreCase) || s.StartsWith("WITH", StringComparison.OrdinalIgnoreCase);
    }

    SqlError Failure(string sql)
    {
        var msg = raw.sqlite3_errmsg(_db).utf8_to_string() ?? "SQLite error";
        int number = msg.StartsWith("UNIQUE constraint") ? 2627 : msg.StartsWith("NOT NULL constraint") ? 515
            : msg.StartsWith("no such table") ? 208 : msg.StartsWith("no such column") ? 207
            : msg.Contains("already exists") ? 2714 : 50000;
        var text = number switch
        {
            2627 => $"Violation of PRIMARY KEY or UNIQUE constraint. Cannot insert duplicate key. ({msg})",
            515 => $"Cannot insert the value NULL into column. ({msg})",
            208 => $"Invalid object name. ({msg})",
            207 => $"Invalid column name. ({msg})",
            _ => msg,
        };
        if (number is 50000 or 208 or 207) Console.Error.WriteLine($"[sqlserver] SQLite refused: {msg}\n  SQLite: {sql}");
        return new SqlError(number, text);
    }

    static void Bind(sqlite3_stmt stmt, int i, object? value)
    {
        switch (value)
        {
            case null: case DBNull: raw.sqlite3_bind_null(stmt, i); break;
            case long l: raw.sqlite3_bind_int64(stmt, i, l); break;
            case double d: raw.sqlite3_bind_double(stmt, i, d); break;
            case byte[] bytes: raw.sqlite3_bind_blob(stmt, i, bytes); break;
            default: raw.sqlite3_bind_text(stmt, i, Convert.ToString(value, CultureInfo.InvariantCulture)); break;
        }
    }

    static object? ColumnValue(sqlite3_stmt stmt, int c) => raw.sqlite3_column_type(stmt, c) switch
    {
        raw.SQLITE_INTEGER => raw.sqlite3_column_int64(stmt, c),
        raw.SQLITE_FLOAT => raw.sqlite3_column_double(stmt, c),
        raw.SQLITE_TEXT => raw.sqlite3_column_text(stmt, c).utf8_to_string(),
        raw.SQLITE_BLOB => raw.sqlite3_column_blob(stmt, c).ToArray(),
        _ => null,
    };

    /// <summary>Column types: the declared type of a table column, else the translator's inference, else the values.</summary>
    static List<(string, ColType)> Metadata(sqlite3_stmt stmt, int columns, List<object?[]> rows, List<ColumnHint>? hints)
    {
        var meta = new List<(string, ColType)>();
        int star = hints?.FindIndex(h => h.Star) ?? -1;
        for (int c = 0; c < columns; c++)
        {
            ColumnHint? hint = null;
            if (hints is not null)
            {
                if (star < 0) hint = hints.Count == columns ? hints[c] : null;
                else if (c < star) hint = hints[c];
                else if (columns - c <= hints.Count - star - 1) hint = hints[hints.Count - (columns - c)];
            }
            var name = raw.sqlite3_column_name(stmt, c).utf8_to_string() ?? "";
            if (hint?.Unnamed == true) name = "";
            var decl = raw.sqlite3_column_decltype(stmt, c).utf8_to_string();
            var type = ColType.FromDeclared(decl) ?? hint?.Type ?? RuntimeType(rows, c);
            meta.Add((name, type));
        }
        return meta;
    }

    static ColType RuntimeType(List<object?[]> rows, int c)
    {
        var value = rows.Select(r => r[c]).FirstOrDefault(v => v is not null);
        return value switch
        {
            long => rows.All(r => r[c] is null || r[c] is long l && l is >= int.MinValue and <= int.MaxValue) ? ColType.Int : ColType.BigInt,
            double => ColType.Float,
            byte[] => ColType.Binary,
            _ => ColType.Text,
        };
    }
}
