// Stand-in for Microsoft SQL Server: a TDS server over SQLite, used because SQL Server cannot
// run on these machines. This file translates one T-SQL statement (as a token tree) into SQLite
// SQL, and infers the SQL Server types of the select list for the result metadata.
namespace SqlServerStandIn;

/// <summary>What the translator needs to know about the session.</summary>
interface ITranslationContext
{
    string Database { get; }
    IEnumerable<string> DatabaseNames();
    string Attach(string database);                 // returns the schema name to use
    ColType? ColumnType(string? table, string column);
    ColType? VariableType(string name);
}

/// <summary>One SQLite statement produced from a T-SQL statement.</summary>
sealed class SqlUnit
{
    public string Sql = "";
    public List<ColumnHint>? Hints;
    public bool IsSelect;
    public List<string> Sequences = new();
}

sealed record ColumnHint(ColType? Type, bool Star, bool Unnamed);

sealed class SqlTranslator
{
    readonly ITranslationContext _ctx;
    readonly List<string> _sequences = new();
    public SqlTranslator(ITranslationContext ctx) => _ctx = ctx;

    static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase)
    {
        "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "ON", "AS", "WHEN", "THEN", "ELSE", "END", "CASE", "LIKE", "IN", "IS",
        "BETWEEN", "SET", "VALUES", "ORDER", "GROUP", "BY", "HAVING", "JOIN", "INNER", "LEFT", "RIGHT", "OUTER", "CROSS", "FULL",
        "RETURNING", "LIMIT", "OFFSET", "DISTINCT", "UNION", "ALL", "EXCEPT", "INTERSECT", "EXISTS", "INTO", "ASC", "DESC",
        "ESCAPE", "COLLATE", "UPDATE", "DELETE", "INSERT", "TOP", "OVER", "PARTITION", "WITH", "OUTPUT", "FETCH", "NEXT", "ROWS",
    };

    // ------------------------------------------------------------------ entry points

    Scope _scope = new();

    public List<SqlUnit> Translate(List<Tok> toks)
    {
        var tree = Sql.Tree(toks);
        _scope = TablesOf(tree);
        string first = tree[0].T?.Upper ?? "";
        string second = tree.Count > 1 ? tree[1].T?.Upper ?? "" : "";
        if (first == "CREATE" && second == "TABLE") return CreateTable(tree);

        var hints = first is "SELECT" or "WITH" ? InferSelect(tree) : OutputHints(tree);
        var nodes = Expr(tree);
        nodes = Structure(nodes);
        nodes = Concat(nodes);
        var unit = new SqlUnit
        {
            Sql = Sql.Render(nodes), Hints = hints, IsSelect = first is "SELECT" or "WITH",
            Sequences = _sequences,
        };
        return new List<SqlUnit> { unit };
    }

    /// <summary>Translates an expression (used for IF conditions, SET @x = ..., DECLARE defaults).</summary>
    public SqlUnit Scalar(List<Tok> expr, bool condition)
    {
        var nodes = Concat(Structure(Expr(Sql.Tree(expr))));
        var sql = condition ? $"SELECT CASE WHEN {Sql.Render(nodes)} THEN 1 ELSE 0 END" : "SELECT " + Sql.Render(nodes);
        return new SqlUnit { Sql = sql, Sequences = _sequences };
    }

    public ColType? ExpressionType(List<Tok> expr) => InferExpr(Sql.Tree(expr), new Scope());

    // ------------------------------------------------------------------ phase A: names, functions, literals

    List<Node> Expr(List<Node> L)
    {
        var output = new List<Node>();
        for (int i = 0; i < L.Count; i++)
        {
            var n = L[i];
            if (n.Kids is not null) { output.Add(Node.Group(Expr(n.Kids), n.Paren)); continue; }
            var t = n.T!;
            switch (t.Kind)
            {
                case TK.Str:
                    output.Add(BitLiteral(t.Text, output) ?? Node.Str(SqlValues.NormaliseLiteral(t.Text) ?? t.Text));
                    continue;
                case TK.Var:
                case TK.Op:
                    output.Add(n);
                    continue;
            }
            if (t.Is("NEXT") && At(L, i + 1)?.Is("VALUE") == true && At(L, i + 2)?.Is("FOR") == true)
            {
                int j = i + 3;
                var parts = QualifiedName(L, ref j);
                _sequences.Add(parts[^1]);
                output.Add(Node.Leaf(new Tok(TK.Var, "@__seq" + (_sequences.Count - 1))));
                i = j - 1;
                continue;
            }
            if (n.IsName)
            {
                int j = i;
                var parts = QualifiedName(L, ref j);
                i = j - 1;
                if (parts.Count == 1 && t.Kind == TK.Word && At(L, i + 1) is { IsGroup: true } args && !Keywords.Contains(t.Text))
                {
                    output.AddRange(Function(t.Text, args.Kids!));
                    i++;
                    continue;
                }
                output.AddRange(ResolveName(parts, t.Kind == TK.Quoted));
                continue;
            }
            output.Add(n);
        }
        return output;
    }

    /// <summary>'True'/'False' compared with a bit column become 1/0, as SQL Server converts them.</summary>
    Node? BitLiteral(string text, List<Node> output)
    {
        if (!(text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("false", StringComparison.OrdinalIgnoreCase))) return null;
        if (output.Count < 2 || output[^1].T is not { Kind: TK.Op, Text: "=" or "<>" or "!=" } || !output[^2].IsName) return null;
        string? qualifier = output.Count >= 4 && output[^3].IsOp(".") ? output[^4].T?.Text : null;
        if (Column(qualifier, output[^2].T!.Text, _scope)?.Kind != SqlKind.Bit) return null;
        return Node.Leaf(new Tok(TK.Num, text.Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0"));
    }

    static Node? At(List<Node> L, int i) => i >= 0 && i < L.Count ? L[i] : null;

    /// <summary>Reads a dotted name starting at L[j]; "db..t" gives an empty middle part.</summary>
    static List<string> QualifiedName(List<Node> L, ref int j)
    {
        var parts = new List<string> { L[j].T!.Text };
        j++;
        while (j < L.Count && L[j].IsOp("."))
        {
            if (At(L, j + 1) is { } next && (next.IsName || next.IsOp("*"))) { parts.Add(next.T!.Text); j += 2; }
            else if (At(L, j + 1)?.IsOp(".") == true) { parts.Add(""); j++; }
            else break;
        }
        return parts;
    }

    IEnumerable<Node> ResolveName(List<string> parts, bool quoted)
    {
        if (parts.Count >= 2 && IsCatalogSchema(parts[^2]))
        {
            string? db = parts.Count == 3 ? parts[0] : null;
            return new[] { Catalog((parts[^2].Equals("sys", StringComparison.OrdinalIgnoreCase) ? "" : "INFORMATION_SCHEMA.") + parts[^1], db) };
        }
        if (parts.Count == 3)
        {
            if (parts[0].Equals(_ctx.Database, StringComparison.OrdinalIgnoreCase)) parts = new() { parts[2] };
            else parts = new() { _ctx.Attach(parts[0]), parts[2] };
        }
        else if (parts.Count == 2 && parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts = new() { parts[1] };
        if (parts.Count == 1)
            return new[] { Node.Leaf(new Tok(quoted ? TK.Quoted : TK.Word, parts[0])) };
        var list = new List<Node>();
        foreach (var p in parts)
        {
            if (list.Count > 0) list.Add(Node.Op("."));
            list.Add(p == "*" ? Node.Op("*") : Node.Name(p));
        }
        return list;
    }

    static bool IsCatalogSchema(string s) => s.Equals("sys", StringComparison.OrdinalIgnoreCase) || s.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase);

    Node Catalog(string view, string? db)
    {
        string schema = db is null || db.Equals(_ctx.Database, StringComparison.OrdinalIgnoreCase) ? "main" : "\"" + _ctx.Attach(db) + "\"";
        string dbName = (db ?? _ctx.Database).Replace("'", "''");
        string master = $"{schema}.sqlite_master";
        string userTables = $"type = 'table' AND name NOT LIKE 'sqlite%' AND name NOT LIKE '\\_\\_%' ESCAPE '\\'";
        string sql = view.ToLowerInvariant() switch
        {
            "information_schema.tables" =>
                $"SELECT '{dbName}' AS TABLE_CATALOG, 'dbo' COLLATE CI AS TABLE_SCHEMA, name COLLATE CI AS TABLE_NAME, CASE type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE FROM {master} WHERE {userTables} OR type = 'view'",
            "information_schema.columns" =>
                $"SELECT '{dbName}' AS TABLE_CATALOG, 'dbo' COLLATE CI AS TABLE_SCHEMA, m.name COLLATE CI AS TABLE_NAME, p.name COLLATE CI AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, " +
                "lower(CASE WHEN instr(p.type, '(') > 0 THEN substr(p.type, 1, instr(p.type, '(') - 1) ELSE p.type END) AS DATA_TYPE, " +
                "CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, p.dflt_value AS COLUMN_DEFAULT " +
                $"FROM {master} m JOIN pragma_table_info(m.name, '{schema.Trim('"')}') p WHERE m.type IN ('table', 'view')",
            "databases" => "SELECT 'master' COLLATE CI AS name, 1 AS database_id" + string.Concat(_ctx.DatabaseNames().Select((d, k) =>
                $" UNION ALL SELECT '{d.Replace("'", "''")}', {k + 5}")),
            _ => throw new SqlError(208, $"Invalid object name '{view}'."),
        };
        return Node.Group(Sql.Tree(Sql.Tokenize(sql)));
    }

    IEnumerable<Node> Function(string name, List<Node> kids)
    {
        var args = Sql.SplitCommas(kids);
        List<Node> Arg(int k) => k < args.Count ? Expr(args[k]) : new List<Node>();
        Node Call(string fn, params List<Node>[] a) => Node.Group(new List<Node> { Node.Word(fn), Node.Group(Sql.JoinCommas(a)) }, false);
        string StrArg(int k) => k < args.Count && args[k].Count == 1 && args[k][0].T?.Kind == TK.Str ? args[k][0].T!.Text
            : throw new SqlError(50000, $"{name} needs a literal argument in this stand-in.");
        switch (name.ToUpperInvariant())
        {
            // SQLite's ifnull keeps the replacement's own type and length. SQL Server's ISNULL
            // converts the replacement to the type of the first argument.
            case "ISNULL": return new[] { Call("ifnull", Arg(0), Arg(1)) };
            case "CAST":
            {
                int asIdx = kids.FindLastIndex(k => k.Is("AS"));
                if (asIdx < 0) throw new SqlError(102, "Incorrect syntax near 'CAST'.");
                return new[] { Cast(Expr(kids.Take(asIdx).ToList()), kids.Skip(asIdx + 1).ToList()) };
            }
            case "DATEADD":
            {
                var unit = new List<Node> { Node.Str(args[0][0].T!.Text.ToLowerInvariant()) };
                return new[] { Call("dateadd", unit, Arg(1), Arg(2)) };
            }
            case "OBJECT_ID":
            {
                // The second argument of OBJECT_ID, the object type, is ignored, so the name
                // matches any table, view, procedure or sequence. SQL Server returns null when the
                // type differs.
                var parts = StrArg(0).Split('.').Select(p => p.Trim('[', ']', '"')).ToList();
                string obj = parts[^1].Replace("'", "''");
                if (obj.StartsWith('#'))
                    return new[] { Node.Group(Sql.Tree(Sql.Tokenize($"SELECT rowid FROM temp.sqlite_master WHERE name = '{obj}'"))) };
                string schema = parts.Count >= 3 && parts[0].Length > 0 && !parts[0].Equals(_ctx.Database, StringComparison.OrdinalIgnoreCase)
                    ? "\"" + _ctx.Attach(parts[0]) + "\"" : "main";
                return new[] { Node.Group(Sql.Tree(Sql.Tokenize(
                    $"SELECT min(id) FROM (SELECT rowid AS id, name FROM {schema}.sqlite_master WHERE type IN ('table', 'view') " +
                    $"UNION ALL SELECT 100000 + rowid, name FROM {schema}.__procedures UNION ALL SELECT 200000 + rowid, name FROM {schema}.__sequences) " +
                    $"WHERE name = '{obj}' COLLATE CI"))) };
            }
            default: return new[] { Node.Word(name), Node.Group(Expr(kids)) };
        }
    }

    Node Cast(List<Node> expr, List<Node> type)
    {
        string t = type[0].T!.Text.ToLowerInvariant();
        var targs = type.Count > 1 && type[1].IsGroup ? Sql.SplitCommas(type[1].Kids!).Select(a => a[0].T!.Text).ToList() : new List<string>();
        Node Call(string fn, params List<Node>[] a) => Node.Group(new List<Node> { Node.Word(fn), Node.Group(Sql.JoinCommas(a)) }, false);
        switch (t)
        {
            case "date": return Call("tsql_date", expr);
            case "datetime": return Call("tsql_datetime", expr);
            case "char": case "varchar": case "nchar": case "nvarchar":
                var str = Call("tsql_str", expr);
                // Without a length, varchar and the other text types are not truncated here. SQL
                // Server's CAST cuts them to 30 characters.
                return targs.Count == 1 && int.TryParse(targs[0], out var len)
                    ? Call("substr", new List<Node> { str }, new List<Node> { Node.Leaf(new Tok(TK.Num, "1")) }, new List<Node> { Node.Leaf(new Tok(TK.Num, len.ToString())) })
                    : str;
            // A cast to any other type only puts the value in parentheses, so CAST('12' AS int)
            // stays text. SQL Server converts it.
            default: return Node.Group(expr, true);
        }
    }

    // ------------------------------------------------------------------ phase B: statement structure

    List<Node> Structure(List<Node> L)
    {
        Top(L);
        if (L.Count == 0) return L;
        if (L[0].Is("UPDATE")) return Update(L);
        if (L[0].Is("DELETE")) return Delete(L);
        if (L[0].Is("INSERT")) return Insert(L);
        return L;
    }

    void Top(List<Node> L)
    {
        foreach (var n in L) if (n.Kids is not null) Top(n.Kids);
        for (int i = 0; i < L.Count; i++)
        {
            if (!L[i].Is("SELECT")) continue;
            int k = i + 1;
            if (At(L, k)?.Is("TOP") != true) continue;
            var arg = L[k + 1];
            L.RemoveRange(k, 2);
            // LIMIT goes at the end of this query: before a closing UNION part is not attempted.
            L.Add(Node.Word("LIMIT"));
            L.Add(arg);
        }
    }

    static int FindWord(List<Node> L, int from, params string[] words)
    {
        for (int i = from; i < L.Count; i++) if (L[i].T?.Kind == TK.Word && words.Any(w => L[i].Is(w))) return i;
        return L.Count;
    }

    List<Node> Returning(List<Node> L, int start, int end)
    {
        var items = L.GetRange(start + 1, end - start - 1);
        var result = new List<Node> { Node.Word("RETURNING") };
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].T?.Text.ToUpperInvariant() is "INSERTED" or "DELETED" && At(items, i + 1)?.IsOp(".") == true) { i++; continue; }
            result.Add(items[i]);
        }
        return result;
    }

    List<Node> Insert(List<Node> L)
    {
        var result = new List<Node> { L[0] };
        int i = 1;
        if (!L[i].Is("INTO")) result.Add(Node.Word("INTO")); else { result.Add(L[i]); i++; }
        int output = FindWord(L, i, "OUTPUT");
        if (output == L.Count) { result.AddRange(L.Skip(i)); return result; }
        int source = FindWord(L, output, "VALUES", "SELECT", "DEFAULT", "WITH");
        result.AddRange(L.GetRange(i, output - i));
        result.AddRange(L.Skip(source));
        result.AddRange(Returning(L, output, source));
        return result;
    }

    sealed class FromItem { public List<Node> Join = new(); public List<Node> Ref = new(); public List<Node>? On; }

    static readonly string[] JoinWords = { "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER" };

    static List<FromItem> ParseFrom(List<Node> nodes)
    {
        var items = new List<FromItem> { new() };
        var cur = items[0];
        bool inOn = false;
        for (int i = 0; i < nodes.Count; i++)
        {
            var n = nodes[i];
            bool joinWord = n.T?.Kind == TK.Word && JoinWords.Any(w => n.Is(w));
            if (n.IsOp(",") || joinWord)
            {
                if (inOn || cur.Ref.Count > 0) { cur = new FromItem(); items.Add(cur); inOn = false; }
                cur.Join.Add(n);
                continue;
            }
            if (n.Is("ON") && !inOn) { inOn = true; cur.On = new List<Node>(); continue; }
            (inOn ? cur.On! : cur.Ref).Add(n);
        }
        return items;
    }

    static (string Table, string? Alias) RefName(List<Node> r)
    {
        var names = r.Where(n => n.IsName).Select(n => n.T!.Text).ToList();
        if (r.Count == 0) return ("", null);
        string table = r[0].IsGroup ? "" : r.Count > 2 && r[1].IsOp(".") ? r[2].T!.Text : r[0].T?.Text ?? "";
        var last = r[^1];
        string? alias = r.Count >= 2 && last.IsName && !At(r, r.Count - 2)!.IsOp(".") ? last.T!.Text : null;
        return (table, alias);
    }

    static List<Node> RenderFrom(List<FromItem> items)
    {
        var list = new List<Node>();
        foreach (var it in items)
        {
            list.AddRange(it.Join);
            list.AddRange(it.Ref);
            if (it.On is not null) { list.Add(Node.Word("ON")); list.AddRange(it.On); }
        }
        return list;
    }

    static List<Node> AndAll(IEnumerable<List<Node>> conds)
    {
        var list = new List<Node>();
        foreach (var c in conds.Where(c => c.Count > 0))
        {
            if (list.Count > 0) list.Add(Node.Word("AND"));
            list.Add(Node.Group(c));
        }
        return list;
    }

    List<Node> Update(List<Node> L)
    {
        int i = 1;
        int set = FindWord(L, i, "SET");
        var target = L.GetRange(i, set - i);
        int output = FindWord(L, set, "OUTPUT"), from = FindWord(L, set, "FROM"), where = FindWord(L, set, "WHERE");
        int assignEnd = Math.Min(output, Math.Min(from, where));
        var assigns = Sql.SplitCommas(L.GetRange(set + 1, assignEnd - set - 1))
            .Select(a => a.Count > 3 && a[1].IsOp(".") && a[3].IsOp("=") ? a.Skip(2).ToList() : a).ToList();
        var fromNodes = from < L.Count ? L.GetRange(from + 1, Math.Min(where, L.Count) - from - 1) : new List<Node>();
        var whereNodes = where < L.Count ? L.GetRange(where + 1, (output > where ? output : L.Count) - where - 1) : new List<Node>();
        var returning = output < L.Count ? Returning(L, output, new[] { from, where, L.Count }.Where(x => x > output).Min()) : null;
        var conds = new List<List<Node>>();
        if (fromNodes.Count > 0)
        {
            var items = ParseFrom(fromNodes);
            string targetName = target.Last(n => n.IsName).T!.Text;
            int m = items.FindIndex(it => RefName(it.Ref) is var r &&
                (string.Equals(r.Alias, targetName, StringComparison.OrdinalIgnoreCase) || (r.Alias is null && r.Table.Equals(targetName, StringComparison.OrdinalIgnoreCase))));
            if (m >= 0)
            {
                var item = items[m];
                var (table, alias) = RefName(item.Ref);
                target = item.Ref.Where(n => !n.Is("AS")).ToList();
                if (alias is not null) target.Insert(target.Count - 1, Node.Word("AS"));
                if (item.On is not null) conds.Add(item.On);
                items.RemoveAt(m);
                if (m == 0 && items.Count > 0)
                {
                    if (items[0].On is not null) conds.Add(items[0].On!);
                    items[0].On = null;
                    items[0].Join.Clear();
                }
            }
            fromNodes = RenderFrom(items);
        }
        if (whereNodes.Count > 0) conds.Add(whereNodes);
        var result = new List<Node> { Node.Word("UPDATE") };
        result.AddRange(target);
        result.Add(Node.Word("SET"));
        result.AddRange(Sql.JoinCommas(assigns));
        if (fromNodes.Count > 0) { result.Add(Node.Word("FROM")); result.AddRange(fromNodes); }
        if (conds.Count > 0) { result.Add(Node.Word("WHERE")); result.AddRange(AndAll(conds)); }
        if (returning is not null) result.AddRange(returning);
        return result;
    }

    List<Node> Delete(List<Node> L)
    {
        int i = 1;
        if (At(L, i)?.Is("FROM") == true) i++;
        int output = FindWord(L, i, "OUTPUT"), from = FindWord(L, i, "FROM"), where = FindWord(L, i, "WHERE");
        int targetEnd = new[] { output, from, where }.Min();
        var target = L.GetRange(i, targetEnd - i);
        var returning = output < L.Count ? Returning(L, output, new[] { from, where, L.Count }.Where(x => x > output).Min()) : null;
        var whereNodes = where < L.Count ? L.GetRange(where + 1, (output > where ? output : L.Count) - where - 1) : null;
        var result = new List<Node> { Node.Word("DELETE"), Node.Word("FROM") };
        if (from < L.Count)
        {
            var fromNodes = L.GetRange(from + 1, Math.Min(where, L.Count) - from - 1);
            string targetName = target.Last(n => n.IsName).T!.Text;
            var item = ParseFrom(fromNodes).FirstOrDefault(it => RefName(it.Ref) is var r &&
                (string.Equals(r.Alias, targetName, StringComparison.OrdinalIgnoreCase) || r.Table.Equals(targetName, StringComparison.OrdinalIgnoreCase)));
            var table = item is null ? target : item.Ref.TakeWhile((n, k) => k == 0 || n.IsOp(".") || (k > 0 && item.Ref[k - 1].IsOp("."))).ToList();
            var sub = new List<Node> { Node.Word("SELECT"), Node.Name(targetName), Node.Op("."), Node.Word("rowid"), Node.Word("FROM") };
            sub.AddRange(fromNodes);
            if (whereNodes is not null) { sub.Add(Node.Word("WHERE")); sub.AddRange(whereNodes); }
            result.AddRange(table);
            result.AddRange(new[] { Node.Word("WHERE"), Node.Word("rowid"), Node.Word("IN"), Node.Group(sub) });
        }
        else
        {
            result.AddRange(target);
            if (whereNodes is not null) { result.Add(Node.Word("WHERE")); result.AddRange(whereNodes); }
        }
        if (returning is not null) result.AddRange(returning);
        return result;
    }

    // ------------------------------------------------------------------ phase C: '+' on strings

    /// <summary>Turns every binary '+' into tsql_add(a, b), which concatenates strings and adds numbers.</summary>
    static List<Node> Concat(List<Node> L)
    {
        L = GroupCase(L);
        var output = new List<Node>();
        var run = new List<Node>();
        void FlushRun()
        {
            if (run.Count > 0) output.AddRange(AddChain(run));
            run = new List<Node>();
        }
        foreach (var n in L)
        {
            var m = n.Kids is not null ? Node.Group(n.Paren ? Concat(n.Kids) : ConcatCase(n.Kids), n.Paren) : n;
            bool boundary = m.T is { } t && (t.Kind == TK.Word && Keywords.Contains(t.Text) || t.Kind == TK.Op && t.Text is "," or "=" or "<" or ">" or "<=" or ">=" or "<>" or "!=" or ";" or "!<" or "!>");
            if (boundary) { FlushRun(); output.Add(m); }
            else run.Add(m);
        }
        FlushRun();
        return output;
    }

    static List<Node> ConcatCase(List<Node> kids) =>
        kids.Count >= 2 && kids[0].Is("CASE") ? kids.Take(1).Concat(Concat(kids.Skip(1).Take(kids.Count - 2).ToList())).Append(kids[^1]).ToList() : Concat(kids);

    static List<Node> GroupCase(List<Node> L)
    {
        var output = new List<Node>();
        for (int i = 0; i < L.Count; i++)
        {
            if (!L[i].Is("CASE")) { output.Add(L[i]); continue; }
            int depth = 0, j = i;
            for (; j < L.Count; j++)
            {
                if (L[j].Is("CASE")) depth++;
                else if (L[j].Is("END") && --depth == 0) break;
            }
            var seq = L.GetRange(i, Math.Min(j, L.Count - 1) - i + 1);
            output.Add(Node.Group(new List<Node> { seq[0] }.Concat(GroupCase(seq.Skip(1).Take(seq.Count - 2).ToList())).Append(seq[^1]).ToList(), false));
            i = j;
        }
        return output;
    }

    static List<Node> AddChain(List<Node> run)
    {
        var operands = new List<List<Node>> { new() };
        var ops = new List<string>();
        for (int i = 0; i < run.Count; i++)
        {
            var n = run[i];
            bool binary = (n.IsOp("+") || n.IsOp("-")) && operands[^1].Count > 0 && !(operands[^1][^1].T is { Kind: TK.Op } p && p.Text is "*" or "/" or "%" or "+" or "-");
            if (binary) { ops.Add(n.T!.Text); operands.Add(new List<Node>()); }
            else operands[^1].Add(n);
        }
        if (!ops.Contains("+")) return run;
        var acc = operands[0];
        for (int k = 0; k < ops.Count; k++)
        {
            if (ops[k] == "+")
                acc = new List<Node> { Node.Word("tsql_add"), Node.Group(acc.Append(Node.Op(",")).Concat(operands[k + 1]).ToList()) };
            else
                acc = new List<Node> { Node.Group(acc.Append(Node.Op("-")).Concat(operands[k + 1]).ToList()) };
        }
        return acc;
    }

    // ------------------------------------------------------------------ DDL

    static readonly HashSet<string> TextTypes = new(StringComparer.OrdinalIgnoreCase)
        { "char", "varchar", "nchar", "nvarchar", "uniqueidentifier" };

    List<SqlUnit> CreateTable(List<Node> L)
    {
        int j = 2;
        var parts = QualifiedName(L, ref j);
        string name = parts[^1];
        var body = L[j].Kids!;
        var elements = Sql.SplitCommas(body);
        var pkCols = new List<string>();
        var constraints = new List<string>();
        foreach (var e in elements)
        {
            int k = e[0].Is("CONSTRAINT") ? 2 : 0;
            if (At(e, k)?.Is("PRIMARY") == true)
                pkCols.AddRange(Sql.SplitCommas(e.First(n => n.IsGroup).Kids!).Select(c => c[0].T!.Text));
        }
        var identity = new List<string>();
        var columns = new List<string>();
        foreach (var e in elements)
        {
            int k = e[0].Is("CONSTRAINT") ? 2 : 0;
            var head = At(e, k);
            if (head is null) continue;
            if (head.Is("PRIMARY"))
            {
                if (pkCols.Count == 1 && identity.Any(c => c.Equals(pkCols[0], StringComparison.OrdinalIgnoreCase))) continue;
                constraints.Add("PRIMARY KEY (" + string.Join(", ", pkCols.Select(c => $"\"{c}\"")) + ")");
                continue;
            }
            var (def, isIdentity) = ColumnDefinition(e, pkCols);
            if (isIdentity) identity.Add(e[0].T!.Text);
            columns.Add(def);
        }
        // A table-level primary key on the identity column folds into the column definition.
        if (pkCols.Count == 1 && identity.Any(c => c.Equals(pkCols[0], StringComparison.OrdinalIgnoreCase)))
            constraints.RemoveAll(c => c.StartsWith("PRIMARY KEY"));
        // Only the last part of the name is used, so CREATE TABLE otherdb.dbo.t creates t in the
        // current database. SQL Server creates it in the named one.
        return new List<SqlUnit> { new() { Sql = $"CREATE TABLE \"{name}\" ({string.Join(", ", columns.Concat(constraints))})" } };
    }

    /// <summary>Returns the SQLite column definition, keeping the T-SQL type text for the result metadata.</summary>
    (string Def, bool Identity) ColumnDefinition(List<Node> e, List<string> pkCols)
    {
        string col = e[0].T!.Text;
        int i = 1;
        string type = e[i].T!.Text.ToLowerInvariant();
        i++;
        if (At(e, i)?.IsGroup == true) { type += "(" + string.Join(",", Sql.SplitCommas(e[i].Kids!).Select(a => a[0].T!.Text.ToLowerInvariant())) + ")"; i++; }
        bool identity = false, notNull = false, pk = false;
        // Only IDENTITY, NOT NULL and PRIMARY are read. DEFAULT, UNIQUE, CHECK and REFERENCES are
        // dropped, whereas SQL Server applies them.
        for (; i < e.Count; i++)
        {
            var n = e[i];
            // The seed and increment of IDENTITY(seed, increment) are skipped, so values start at
            // 1 and step by 1 here, unlike SQL Server.
            if (n.Is("IDENTITY")) { identity = true; if (At(e, i + 1)?.IsGroup == true) i++; }
            else if (n.Is("NOT") && At(e, i + 1)?.Is("NULL") == true) { notNull = true; i++; }
            else if (n.Is("PRIMARY")) { pk = true; i++; }
        }
        if (pkCols.Count == 1 && pkCols[0].Equals(col, StringComparison.OrdinalIgnoreCase)) pk = pk || identity;
        if (identity && pk) return ($"\"{col}\" INTEGER PRIMARY KEY AUTOINCREMENT", true);
        // An identity column that is not the primary key gets no automatic values here. SQL Server
        // fills it on every insert.
        var def = $"\"{col}\" {SqliteType(type)}";
        if (pk) def += " PRIMARY KEY";
        if (notNull && !identity) def += " NOT NULL";
        if (TextTypes.Contains(type.Split('(')[0])) def += " COLLATE CI";
        return (def, false);
    }

    static string SqliteType(string type) => type.Replace("(max)", "(-1)");

    // ------------------------------------------------------------------ result types

    sealed class Scope
    {
        public readonly Dictionary<string, string> Aliases = new(StringComparer.OrdinalIgnoreCase);
        public readonly List<string> Tables = new();
    }

    static Scope TablesOf(List<Node> L)
    {
        var scope = new Scope();
        for (int i = 0; i < L.Count; i++)
        {
            if (!(L[i].Is("FROM") || L[i].Is("JOIN") || L[i].Is("UPDATE") || L[i].Is("INTO") || (L[i].IsOp(",") && scope.Tables.Count > 0))) continue;
            int j = i + 1;
            if (At(L, j) is not { IsName: true }) continue;
            var parts = QualifiedName(L, ref j);
            string table = parts[^1];
            scope.Tables.Add(table);
            if (At(L, j)?.Is("AS") == true) j++;
            if (At(L, j) is { IsName: true } a && !Keywords.Contains(a.T!.Text) && !a.Is("WITH")) scope.Aliases[a.T!.Text] = table;
            scope.Aliases.TryAdd(table, table);
        }
        return scope;
    }

    List<ColumnHint>? OutputHints(List<Node> L)
    {
        int output = FindWord(L, 0, "OUTPUT");
        if (output == L.Count) return null;
        int end = FindWord(L, output + 1, "VALUES", "SELECT", "DEFAULT", "FROM", "WHERE", "INTO");
        var scope = TablesOf(L);
        return Sql.SplitCommas(L.GetRange(output + 1, end - output - 1)).Select(item =>
        {
            var e = item.Count >= 3 && (item[0].Is("INSERTED") || item[0].Is("DELETED")) ? item.Skip(2).ToList() : item;
            if (e.Count == 1 && e[0].IsOp("*")) return new ColumnHint(null, true, false);
            var name = e[0].T?.Text;
            return new ColumnHint(name is null ? null : _ctx.ColumnType(scope.Tables.FirstOrDefault(), name), false, false);
        }).ToList();
    }

    List<ColumnHint>? InferSelect(List<Node> L)
    {
        int s = Sql.IndexOfWord(L, "SELECT");
        if (s < 0) return null;
        int i = s + 1;
        if (At(L, i)?.Is("TOP") == true) i += 2;
        int end = FindWord(L, i, "FROM", "INTO", "WHERE", "GROUP", "ORDER", "UNION", "EXCEPT", "INTERSECT", "HAVING");
        var scope = TablesOf(L);
        var hints = new List<ColumnHint>();
        foreach (var item in Sql.SplitCommas(L.GetRange(i, end - i)))
        {
            if (item.Count == 0) continue;
            if (item[^1].IsOp("*")) { hints.Add(new ColumnHint(null, true, false)); continue; }
            var expr = item;
            bool named = false;
            if (item.Count > 2 && item[^2].Is("AS")) { expr = item.Take(item.Count - 2).ToList(); named = true; }
            bool columnRef = expr.Count == 1 && expr[0].IsName || expr.Count == 3 && expr[1].IsOp(".");
            hints.Add(new ColumnHint(InferExpr(expr, scope), false, !named && !columnRef));
        }
        return hints;
    }

    ColType? InferExpr(List<Node> e, Scope scope)
    {
        if (e.Count == 0) return null;
        if (e.Count == 1)
        {
            var n = e[0];
            if (n.Kids is not null)
                return n.Kids.Count > 0 && n.Kids[0].Is("SELECT") ? InferSelect(n.Kids)?.FirstOrDefault()?.Type : InferExpr(n.Kids, scope);
            var t = n.T!;
            switch (t.Kind)
            {
                case TK.Num:
                    return long.TryParse(t.Text, out var v) && v <= int.MaxValue ? ColType.Int : new ColType(SqlKind.Decimal, t.Text.Length, 0);
                case TK.Str: return new ColType(SqlKind.NVarChar, Math.Clamp(t.Text.Length, 1, 4000));
                case TK.Var: return _ctx.VariableType(t.Text.TrimStart('@'));
                case TK.Word or TK.Quoted:
                    if (t.Is("NULL")) return null;
                    return Column(null, t.Text, scope);
            }
            return null;
        }
        if (e.Count == 3 && e[1].IsOp(".") && e[0].IsName && e[2].IsName) return Column(e[0].T!.Text, e[2].T!.Text, scope);
        if (e.Count == 2 && e[0].T?.Kind == TK.Word && e[1].IsGroup) return InferFunction(e[0].T!.Upper, e[1].Kids!, scope);
        if (e[0].Is("NEXT") && e.Count >= 4) return ColType.BigInt;
        // Arithmetic: the widest operand type wins.
        var operands = new List<List<Node>> { new() };
        foreach (var n in e)
        {
            if (n.T is { Kind: TK.Op } op && op.Text is "+" or "-" or "*" or "/" or "%" && operands[^1].Count > 0) operands.Add(new List<Node>());
            else operands[^1].Add(n);
        }
        if (operands.Count < 2) return null;
        var types = operands.Select(o => InferExpr(o, scope)).ToList();
        if (types.Any(t => t is null)) return null;
        if (types.Any(t => t!.Kind == SqlKind.NVarChar)) return ColType.Text;
        if (types.Any(t => t!.Kind is SqlKind.DateTime or SqlKind.DateTime2)) return types.First(t => t!.Kind is SqlKind.DateTime or SqlKind.DateTime2);
        if (types.Any(t => t!.Kind is SqlKind.Float8 or SqlKind.Float4)) return ColType.Float;
        if (types.Any(t => t!.Kind == SqlKind.Decimal)) return new ColType(SqlKind.Decimal, 38, types.Max(t => t!.Kind == SqlKind.Decimal ? t.Scale : 0));
        if (types.Any(t => t!.Kind == SqlKind.Int8)) return ColType.BigInt;
        return ColType.Int;
    }

    ColType? Column(string? qualifier, string column, Scope scope)
    {
        if (qualifier is not null)
            return _ctx.ColumnType(scope.Aliases.TryGetValue(qualifier, out var table) ? table : qualifier, column);
        foreach (var table in scope.Tables)
            if (_ctx.ColumnType(table, column) is { } type) return type;
        return null;
    }

    ColType? InferFunction(string name, List<Node> kids, Scope scope)
    {
        var args = Sql.SplitCommas(kids);
        ColType? Arg(int k) => k < args.Count ? InferExpr(args[k], scope) : null;
        switch (name)
        {
            case "MIN": case "MAX": return Arg(0);
            case "ISNULL": case "COALESCE": return args.Select((_, k) => Arg(k)).FirstOrDefault(t => t is not null);
            case "CAST":
            {
                int asIdx = kids.FindLastIndex(k => k.Is("AS"));
                return asIdx < 0 ? null : TypeOf(kids.Skip(asIdx + 1).ToList());
            }
            case "GETDATE": return ColType.DateTime;
            case "DATEADD": return Arg(2) is { Kind: SqlKind.Date } d ? d : ColType.DateTime;
            case "COUNT": case "OBJECT_ID": return ColType.Int;
            case "NEWID": return new ColType(SqlKind.Guid);
            default: return null;
        }
    }

    static ColType? TypeOf(List<Node> type)
    {
        if (type.Count == 0 || type[0].T is null) return null;
        string decl = type[0].T!.Text;
        if (type.Count > 1 && type[1].IsGroup) decl += "(" + string.Join(",", Sql.SplitCommas(type[1].Kids!).Select(a => a[0].T!.Text)) + ")";
        return ColType.FromDeclared(decl);
    }
}
