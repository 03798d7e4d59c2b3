// Stand-in for Microsoft SQL Server: a TDS server over SQLite, used because SQL Server cannot
// run on these machines. This file tokenizes T-SQL, nests the tokens by parentheses and splits a
// batch into statements (IF/ELSE, BEGIN...END blocks).
using System.Text;

namespace SqlServerStandIn;

enum TK { Word, Quoted, Str, Num, Var, Op }

sealed class Tok
{
    public TK Kind;
    public string Text;
    public int Pos;
    public Tok(TK kind, string text, int pos = -1) { Kind = kind; Text = text; Pos = pos; }
    public bool Is(string word) => Kind == TK.Word && Text.Equals(word, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string op) => Kind == TK.Op && Text == op;
    public bool IsName => Kind is TK.Word or TK.Quoted;
    public string Upper => Text.ToUpperInvariant();

    public string Render() => Kind switch
    {
        TK.Quoted => "\"" + Text.Replace("\"", "\"\"") + "\"",
        TK.Word when Text.StartsWith('#') => "\"" + Text + "\"",
        TK.Str => "'" + Text.Replace("'", "''") + "'",
        TK.Var => "@" + Text.TrimStart('@').ToLowerInvariant(),
        _ => Text,
    };
    public override string ToString() => Render();
}

/// <summary>A token, or a parenthesised group of nodes, or an unbracketed sequence (CASE ... END).</summary>
sealed class Node
{
    public Tok? T;
    public List<Node>? Kids;
    public bool Paren;
    public static Node Leaf(Tok t) => new() { T = t };
    public static Node Word(string w) => Leaf(new Tok(TK.Word, w));
    public static Node Op(string o) => Leaf(new Tok(TK.Op, o));
    public static Node Str(string s) => Leaf(new Tok(TK.Str, s));
    public static Node Name(string s) => Leaf(new Tok(TK.Quoted, s));
    public static Node Group(List<Node> kids, bool paren = true) => new() { Kids = kids, Paren = paren };
    public bool Is(string w) => T?.Is(w) == true;
    public bool IsOp(string o) => T?.IsOp(o) == true;
    public bool IsName => T?.IsName == true;
    public bool IsGroup => Kids is not null && Paren;
    public override string ToString() => Sql.Render(new List<Node> { this });
}

abstract record Stmt;
sealed record SimpleStmt(List<Tok> Toks) : Stmt;
sealed record BlockStmt(List<Stmt> Body) : Stmt;
sealed record IfStmt(List<Tok> Cond, Stmt Then, Stmt? Else) : Stmt;

static class Sql
{
    public static List<Tok> Tokenize(string s)
    {
        var list = new List<Tok>();
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && At(s, i + 1) == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
            if (c == '/' && At(s, i + 1) == '*')
            {
                int depth = 0;
                do
                {
                    if (s[i] == '/' && At(s, i + 1) == '*') { depth++; i += 2; }
                    else if (s[i] == '*' && At(s, i + 1) == '/') { depth--; i += 2; }
                    else i++;
                } while (depth > 0 && i < s.Length);
                continue;
            }
            int start = i;
            // The N prefix is dropped, so N'...' and '...' give the same string token; SQL Server
            // types the first as nvarchar and the second as varchar.
            if ((c == 'N' || c == 'n') && At(s, i + 1) == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                i++;
                while (true)
                {
                    if (i >= s.Length) throw new SqlError(105, $"Unclosed quotation mark after the character string '{sb}'.");
                    if (s[i] == close)
                    {
                        if (At(s, i + 1) == close) { sb.Append(close); i += 2; continue; }
                        i++; break;
                    }
                    sb.Append(s[i++]);
                }
                list.Add(new Tok(c == '\'' ? TK.Str : TK.Quoted, sb.ToString(), start));
                continue;
            }
            // Only digits and dots form a number, so 1E5 and 0x1F split into a number and a word;
            // SQL Server reads them as float and binary literals.
            if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(s, i + 1))))
            {
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                list.Add(new Tok(TK.Num, s[start..i], start));
                continue;
            }
            if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
            {
                i++;
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] is '_' or '#' or '$' or '@')) i++;
                list.Add(new Tok(c == '@' ? TK.Var : TK.Word, s[start..i], start));
                continue;
            }
            string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
            if (two is "<>" or "!=" or "<=" or ">=")
            {
                list.Add(new Tok(TK.Op, two, start)); i += 2; continue;
            }
            list.Add(new Tok(TK.Op, c.ToString(), start));
            i++;
        }
        return list;
    }

    static char At(string s, int i) => i < s.Length ? s[i] : '\0';

    public static List<Node> Tree(IEnumerable<Tok> toks)
    {
        var stack = new Stack<List<Node>>();
        var cur = new List<Node>();
        foreach (var t in toks)
        {
            if (t.IsOp("(")) { stack.Push(cur); cur = new List<Node>(); }
            else if (t.IsOp(")"))
            {
                if (stack.Count == 0) throw new SqlError(102, "Incorrect syntax near ')'.");
                var group = Node.Group(cur);
                cur = stack.Pop();
                cur.Add(group);
            }
            else cur.Add(Node.Leaf(t));
        }
        if (stack.Count > 0) throw new SqlError(102, "Incorrect syntax: missing ')'.");
        return cur;
    }

    public static string Render(List<Node> nodes)
    {
        var sb = new StringBuilder();
        Append(sb, nodes);
        return sb.ToString();
    }

    static void Append(StringBuilder sb, List<Node> nodes)
    {
        foreach (var n in nodes)
        {
            string? text = n.T?.Render();
            bool tight = text is "." or "," || (sb.Length > 0 && sb[^1] is '.' or '(');
            if (!tight && sb.Length > 0) sb.Append(' ');
            if (text is not null) sb.Append(text);
            else
            {
                if (n.Paren) sb.Append('(');
                Append(sb, n.Kids!);
                if (n.Paren) sb.Append(')');
            }
        }
    }

    /// <summary>Splits a list at top-level commas.</summary>
    public static List<List<Node>> SplitCommas(List<Node> nodes)
    {
        var result = new List<List<Node>> { new() };
        foreach (var n in nodes)
        {
            if (n.IsOp(",")) result.Add(new List<Node>());
            else result[^1].Add(n);
        }
        if (result.Count == 1 && result[0].Count == 0) result.Clear();
        return result;
    }

    public static List<Node> JoinCommas(IEnumerable<List<Node>> parts)
    {
        var list = new List<Node>();
        foreach (var p in parts)
        {
            if (list.Count > 0) list.Add(Node.Op(","));
            list.AddRange(p);
        }
        return list;
    }

    public static int IndexOfWord(List<Node> nodes, string word, int from = 0)
    {
        for (int i = from; i < nodes.Count; i++) if (nodes[i].Is(word)) return i;
        return -1;
    }
}

/// <summary>Splits a token list into statements. T-SQL needs no semicolons between statements.</summary>
sealed class StatementParser
{
    readonly List<Tok> _t;
    int _p;
    StatementParser(List<Tok> toks) => _t = toks;

    public static List<Stmt> Parse(string sql)
    {
        var parser = new StatementParser(Sql.Tokenize(sql));
        var list = new List<Stmt>();
        while (true)
        {
            parser.SkipSemicolons();
            if (parser._p >= parser._t.Count) break;
            list.Add(parser.Statement());
        }
        return list;
    }

    Tok? Cur => _p < _t.Count ? _t[_p] : null;
    Tok? Peek(int k = 1) => _p + k < _t.Count ? _t[_p + k] : null;
    void SkipSemicolons() { while (Cur?.IsOp(";") == true) _p++; }

    Stmt Statement()
    {
        var t = Cur!;
        if (t.Is("BEGIN"))
        {
            _p++;
            return Block();
        }
        if (t.Is("IF"))
        {
            _p++;
            var cond = Condition();
            SkipSemicolons();
            var then = Statement();
            int save = _p;
            SkipSemicolons();
            if (Cur?.Is("ELSE") == true) { _p++; SkipSemicolons(); return new IfStmt(cond, then, Statement()); }
            _p = save;
            return new IfStmt(cond, then, null);
        }
        if ((t.Is("CREATE") || t.Is("ALTER")) && IsModule())
        {
            var rest = _t.GetRange(_p, _t.Count - _p);
            _p = _t.Count;
            return new SimpleStmt(rest);
        }
        return Simple();
    }

    /// <summary>
    /// Only PROC or PROCEDURE after CREATE, ALTER or CREATE OR ALTER counts here. SQL Server also
    /// runs the bodies of CREATE VIEW, FUNCTION and TRIGGER to the end of the batch, but here those
    /// bodies split at statement words such as SELECT.
    /// </summary>
    bool IsModule()
    {
        int k = 1;
        if (Peek(k)?.Is("OR") == true) k += 2;
        var w = Peek(k);
        return w is not null && (w.Is("PROC") || w.Is("PROCEDURE"));
    }

    BlockStmt Block()
    {
        var body = new List<Stmt>();
        while (true)
        {
            SkipSemicolons();
            if (Cur is null) throw new SqlError(102, "Incorrect syntax: END expected.");
            if (Cur.Is("END"))
            {
                _p++;
                return new BlockStmt(body);
            }
            body.Add(Statement());
        }
    }

    static readonly HashSet<string> StatementWords = new(StringComparer.OrdinalIgnoreCase)
    {
        "SELECT", "INSERT", "UPDATE", "DELETE", "MERGE", "SET", "DECLARE", "CREATE", "ALTER", "DROP", "EXEC", "EXECUTE",
        "BEGIN", "COMMIT", "ROLLBACK", "RETURN", "PRINT", "IF", "WHILE", "TRUNCATE", "RAISERROR", "THROW", "USE", "BREAK", "CONTINUE", "SAVE",
    };

    List<Tok> Condition()
    {
        int start = _p, depth = 0, cases = 0;
        while (Cur is { } t)
        {
            if (t.IsOp("(")) depth++;
            else if (t.IsOp(")")) depth--;
            else if (depth == 0 && t.Is("CASE")) cases++;
            else if (depth == 0 && t.Is("END") && cases > 0) cases--;
            else if (depth == 0 && cases == 0 && _p > start && (StatementWords.Contains(t.Text) && t.Kind == TK.Word || IsCte())) break;
            _p++;
        }
        return _t.GetRange(start, _p - start);
    }

    bool IsCte() => Cur!.Is("WITH") && Peek()?.IsName == true && (Peek(2)?.Is("AS") == true || Peek(2)?.IsOp("(") == true);

    SimpleStmt Simple()
    {
        int start = _p, depth = 0, cases = 0;
        string kind = _t[_p].Upper;
        bool sourceSeen = false, setSeen = false;
        if (kind == "WITH") kind = "CTE";
        _p++;
        while (Cur is { } t)
        {
            if (depth == 0)
            {
                if (t.IsOp(";")) break;
                if (t.Kind == TK.Word && cases == 0 && Boundary(t, _t[_p - 1], kind, sourceSeen, setSeen)) break;
                string u = t.Upper;
                if (t.Kind == TK.Word)
                {
                    if (u == "CASE") cases++;
                    else if (u == "END" && cases > 0) cases--;
                    else if (kind == "CTE" && u is "SELECT" or "INSERT" or "UPDATE" or "DELETE" or "MERGE") kind = u;
                    else if (kind == "INSERT" && u is "VALUES" or "SELECT" or "EXEC" or "EXECUTE" or "DEFAULT") sourceSeen = true;
                    else if (kind == "UPDATE" && u == "SET") setSeen = true;
                }
            }
            if (t.IsOp("(")) depth++;
            else if (t.IsOp(")")) depth--;
            _p++;
        }
        return new SimpleStmt(_t.GetRange(start, _p - start));
    }

    bool Boundary(Tok t, Tok prev, string kind, bool sourceSeen, bool setSeen)
    {
        switch (t.Upper)
        {
            case "SELECT":
                if (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT")) return false;
                return !(kind == "INSERT" && !sourceSeen) && kind != "CTE";
            case "INSERT": case "UPDATE": case "DELETE": case "MERGE":
                return !prev.Is("ON") && !prev.Is("THEN") && kind != "CTE" && !(kind == "MERGE");
            case "SET":
                return !(kind == "UPDATE" && !setSeen) && kind != "ALTER" && kind != "MERGE" && !prev.Is("DELETE") && !prev.Is("UPDATE");
            case "ALTER": case "DROP":
                return kind != "ALTER";
            case "EXEC": case "EXECUTE":
                return !(kind == "INSERT" && !sourceSeen) && !prev.Is("WITH");
            case "WITH":
                return kind is not ("ALTER" or "CREATE") && IsCte();
            case "DECLARE": case "CREATE": case "USE": case "PRINT": case "IF": case "WHILE": case "BEGIN": case "COMMIT":
            case "ROLLBACK": case "RETURN": case "TRUNCATE": case "RAISERROR": case "THROW": case "END": case "ELSE": case "GO":
            case "BREAK": case "CONTINUE": case "SAVE":
                return true;
            default:
                return false;
        }
    }
}
