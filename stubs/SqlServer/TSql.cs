// T-SQL -> PostgreSQL: lexer, statement splitter and the rewrites the site's SQL needs.
using System.Text;
using NpgsqlTypes;

enum K { W, Q, S, N, P, V, O, L, R, C, Semi, X } // word, [quoted], 'string', number, @param, @@var, operator, ( ) , ; 0xhex

sealed record Tok(K K, string T, int Pos)
{
    public string U => T.ToUpperInvariant();
    public bool Id => K is K.W or K.Q;
}

static class TSql
{
    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            int st = i;
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && At(s, i + 1, '-')) { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && At(s, i + 1, '*')) { int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; continue; }
            if (c == '\'' || ((c == 'N' || c == 'n') && At(s, i + 1, '\'')))
            {
                if (c != '\'') i++;
                int j = i + 1;
                while (j < n && !(s[j] == '\'' && !At(s, j + 1, '\''))) j += s[j] == '\'' ? 2 : 1;
                r.Add(new(K.S, s[(i + 1)..Math.Min(j, n)], st)); i = j + 1; continue;
            }
            if (c == '[' || c == '"')
            {
                char e = c == '[' ? ']' : '"';
                var sb = new StringBuilder(); int j = i + 1;
                for (; j < n; j++) { if (s[j] == e) { if (At(s, j + 1, e)) { sb.Append(e); j++; continue; } break; } sb.Append(s[j]); }
                r.Add(new(K.Q, sb.ToString(), st)); i = j + 1; continue;
            }
            if (c == '@')
            {
                bool v = At(s, i + 1, '@'); int j = i + (v ? 2 : 1);
                while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] is '_' or '#' or '$' or '@')) j++;
                r.Add(new(v ? K.V : K.P, s[(i + (v ? 2 : 1))..j], st)); i = j; continue;
            }
            if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
            {
                int j = i + 2; while (j < n && Uri.IsHexDigit(s[j])) j++;
                r.Add(new(K.X, s[(i + 2)..j], st)); i = j; continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                int j = i; while (j < n && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                if (j < n && (s[j] == 'e' || s[j] == 'E') && j + 1 < n && (char.IsDigit(s[j + 1]) || s[j + 1] is '+' or '-'))
                { j += 2; while (j < n && char.IsDigit(s[j])) j++; }
                r.Add(new(K.N, s[i..j], st)); i = j; continue;
            }
            if (char.IsLetter(c) || c == '_' || c == '#')
            {
                int j = i; while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] is '_' or '#' or '$')) j++;
                r.Add(new(K.W, s[i..j], st)); i = j; continue;
            }
            if (c == '(') r.Add(new(K.L, "(", st));
            else if (c == ')') r.Add(new(K.R, ")", st));
            else if (c == ',') r.Add(new(K.C, ",", st));
            else if (c == ';') r.Add(new(K.Semi, ";", st));
            else
            {
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two is "<>" or "!=" or "<=" or ">=" or "!<" or "!>" or "||" or "::") { r.Add(new(K.O, two, st)); i += 2; continue; }
                r.Add(new(K.O, c.ToString(), st));
            }
            i++;
        }
        return r;
    }

    static bool At(string s, int i, char c) => i < s.Length && s[i] == c;

    public static int Match(List<Tok> t, int i) // index of the ')' closing the '(' at i
    {
        for (int d = 0; i < t.Count; i++)
            if (t[i].K == K.L) d++;
            else if (t[i].K == K.R && --d == 0) return i;
        throw new SqlError(102, "Incorrect syntax: unbalanced parentheses.");
    }

    public static List<(int a, int b)> Args(List<Tok> t, int a, int b) // top-level comma-separated ranges
    {
        var r = new List<(int, int)>(); int s = a;
        for (int i = a; i < b; i++)
            if (t[i].K == K.L) i = Match(t, i);
            else if (t[i].K == K.C) { r.Add((s, i)); s = i + 1; }
        if (b > s) r.Add((s, b));
        return r;
    }

    static bool Is(List<Tok> t, int i, string u) => i >= 0 && i < t.Count && t[i].K == K.W && t[i].U == u;

    // Splits a batch into statements (T-SQL needs no ';' between them).
    public static List<List<Tok>> Split(List<Tok> t)
    {
        var res = new List<List<Tok>>(); var cur = new List<Tok>();
        int depth = 0, cases = 0; bool values = false, mainSel = false; string first = null;
        void Flush() { if (cur.Count > 0) res.Add(cur); cur = new(); values = mainSel = false; cases = 0; first = null; }
        for (int i = 0; i < t.Count; i++)
        {
            var k = t[i];
            if (depth == 0 && k.K == K.Semi) { Flush(); continue; }
            if (depth == 0 && k.K == K.W && cur.Count > 0)
            {
                string u = k.U, prev = cur[^1].U;
                bool start = u switch
                {
                    "INSERT" or "CREATE" or "ALTER" or "DROP" or "DECLARE" or "EXEC" or "EXECUTE" or "USE" or "TRUNCATE"
                        or "PRINT" or "BEGIN" or "COMMIT" or "GO" => true,
                    "UPDATE" or "DELETE" => prev is not ("ON" or "FOR"),
                    "SET" => first != "UPDATE",
                    "END" => cases == 0,
                    "WITH" => i + 2 < t.Count && t[i + 1].Id && (Is(t, i + 2, "AS") || t[i + 2].K == K.L) && first != "CREATE",
                    "SELECT" => first switch
                    {
                        "INSERT" => values,
                        "CREATE" or "ALTER" => false,
                        "WITH" when !mainSel => false,
                        "SELECT" or "WITH" => prev is not ("UNION" or "ALL" or "EXCEPT" or "INTERSECT"),
                        _ => true
                    },
                    _ => false
                };
                if (start) Flush();
            }
            if (depth == 0 && k.K == K.W)
            {
                if (k.U == "CASE") cases++;
                else if (k.U == "END" && cases > 0) cases--;
                else if (k.U == "VALUES") values = true;
                else if (k.U == "SELECT") mainSel = true;
            }
            if (k.K == K.L) depth++; else if (k.K == K.R) depth--;
            first ??= k.U;
            cur.Add(k);
        }
        Flush();
        return res;
    }

    // CREATE [OR ALTER] PROC[EDURE] name <params> AS <body>; also ALTER PROC.
    public static bool IsProc(List<Tok> t, string sql, out string name, out string prms, out string body)
    {
        name = prms = body = null;
        int i = 0;
        if (Is(t, 0, "CREATE") && Is(t, 1, "OR") && Is(t, 2, "ALTER")) i = 3;
        else if (Is(t, 0, "CREATE") || Is(t, 0, "ALTER")) i = 1;
        else return false;
        if (!Is(t, i, "PROC") && !Is(t, i, "PROCEDURE")) return false;
        i++;
        while (i + 2 < t.Count && t[i + 1].T == ".") i += 2;
        name = t[i].T;
        int a = i + 1, asAt = a;
        while (asAt < t.Count && !Is(t, asAt, "AS")) asAt = t[asAt].K == K.L ? Match(t, asAt) + 1 : asAt + 1;
        if (asAt >= t.Count) throw new SqlError(102, "Incorrect syntax near the procedure definition: AS expected.");
        prms = a < asAt ? sql[t[a].Pos..t[asAt].Pos] : "";
        body = sql[(t[asAt].Pos + 2)..];
        return true;
    }

    // Procedure parameter declarations: @name type [= default] [OUTPUT]
    public static List<(string name, string type, object def)> Params(string prms)
    {
        var t = Lex(prms); var r = new List<(string, string, object)>();
        if (t.Count > 0 && t[0].K == K.L && Match(t, 0) == t.Count - 1) t = t.GetRange(1, t.Count - 2);
        foreach (var (a, b) in Args(t, 0, t.Count))
        {
            if (t[a].K != K.P) continue;
            int j = a + 1; string ty = PgType(t[j].T, null); j++;
            if (j < b && t[j].K == K.L) { ty = PgType(t[j - 1].T, Join(t, j + 1, Match(t, j))); j = Match(t, j) + 1; }
            object def = null;
            if (j + 1 < b && t[j].T == "=")
            {
                var d = t[j + 1]; bool neg = d.T == "-"; if (neg) d = t[j + 2];
                def = d.K == K.S ? d.T.Replace("''", "'") : d.K == K.N ? decimal.Parse((neg ? "-" : "") + d.T, System.Globalization.CultureInfo.InvariantCulture) : null;
            }
            r.Add((t[a].T, ty, def));
        }
        return r;
    }

    static string Join(List<Tok> t, int a, int b) => string.Join("", t.GetRange(a, b - a).Select(x => x.T));

    /// <summary>
    /// Length arguments of character types are dropped, so nvarchar(50) becomes citext with no
    /// limit and longer values are stored in this stub, unlike SQL Server, which rejects strings
    /// that exceed the declared length.
    /// </summary>
    public static string PgType(string name, string args) => name.ToUpperInvariant() switch
    {
        "UNIQUEIDENTIFIER" => "uuid",
        "NVARCHAR" or "VARCHAR" or "NCHAR" or "CHAR" or "NTEXT" or "TEXT" or "SYSNAME" or "XML" => "citext",
        "BIT" => "boolean",
        "TINYINT" or "SMALLINT" => "smallint",
        "INT" or "INTEGER" => "integer",
        "BIGINT" => "bigint",
        "DECIMAL" or "NUMERIC" => args == null ? "numeric(18,0)" : $"numeric({args})",
        "MONEY" => "numeric(19,4)",
        "SMALLMONEY" => "numeric(10,4)",
        "FLOAT" => "double precision",
        "REAL" => "real",
        "DATETIME" or "DATETIME2" or "SMALLDATETIME" => "timestamp",
        "DATE" => "date",
        "TIME" => "time",
        "DATETIMEOFFSET" => "timestamptz",
        "VARBINARY" or "BINARY" or "IMAGE" or "ROWVERSION" or "TIMESTAMP" => "bytea",
        _ => args == null ? name : $"{name}({args})"
    };

    public static NpgsqlDbType DbType(string pg) => pg switch
    {
        "uuid" => NpgsqlDbType.Uuid, "citext" => NpgsqlDbType.Citext, "boolean" => NpgsqlDbType.Boolean,
        "smallint" => NpgsqlDbType.Smallint, "integer" => NpgsqlDbType.Integer, "bigint" => NpgsqlDbType.Bigint,
        "double precision" => NpgsqlDbType.Double, "real" => NpgsqlDbType.Real, "timestamp" => NpgsqlDbType.Timestamp,
        "date" => NpgsqlDbType.Date, "time" => NpgsqlDbType.Time, "timestamptz" => NpgsqlDbType.TimestampTz,
        "bytea" => NpgsqlDbType.Bytea,
        _ => pg.StartsWith("numeric") ? NpgsqlDbType.Numeric : NpgsqlDbType.Unknown
    };

    public static string Q(string id) => "\"" + id.ToLowerInvariant().Replace("\"", "\"\"") + "\"";

    static readonly Dictionary<string, string> Styles = new()
    {
        ["101"] = "MM/DD/YYYY", ["102"] = "YYYY.MM.DD", ["103"] = "DD/MM/YYYY", ["104"] = "DD.MM.YYYY", ["105"] = "DD-MM-YYYY",
        ["108"] = "HH24:MI:SS", ["111"] = "YYYY/MM/DD", ["112"] = "YYYYMMDD", ["120"] = "YYYY-MM-DD HH24:MI:SS",
        ["121"] = "YYYY-MM-DD HH24:MI:SS.MS", ["23"] = "YYYY-MM-DD", ["126"] = "YYYY-MM-DD\"T\"HH24:MI:SS.MS"
    };

    // One statement rewritten; remembers the aliases and identifiers it saw so result columns get their T-SQL spelling.
    public sealed class Rw(Func<string, string> param, long rowcount)
    {
        public readonly Dictionary<string, string> Alias = new(), Ids = new();
        public readonly List<(string tbl, string col, string orig, bool tiny)> Cols = new();

        public string Stmt(List<Tok> t)
        {
            foreach (var k in t) if (k.Id) Ids.TryAdd(k.T.ToLowerInvariant(), k.T);
            string f = t[0].U;
            // SET, BEGIN and COMMIT statements are dropped here, so SET options have no effect and
            // BEGIN TRANSACTION starts no transaction in this stub, unlike SQL Server, which
            // applies them.
            if (f is "SET" or "USE" or "PRINT" or "BEGIN" or "END" or "COMMIT" or "GO") return null;
            bool ddl = f is "CREATE" or "ALTER" or "DROP";
            if (Is(t, 0, "CREATE") && Is(t, 1, "TABLE")) return Create(t);
            if (Is(t, 0, "ALTER") && Is(t, 1, "TABLE"))
            {
                int d = t.FindIndex(x => x.K == K.W && x.U == "DEFAULT"), fo = t.FindLastIndex(x => x.K == K.W && x.U == "FOR");
                // ALTER TABLE ... CHECK or NOCHECK CONSTRAINT is dropped, so constraints stay as
                // they are in this stub, unlike SQL Server, which enables or disables the named
                // constraints.
                if (!t.Exists(x => x.U == "ADD") && t.Exists(x => x.U is "CHECK" or "NOCHECK")) return null; // [NO]CHECK CONSTRAINT
                if (d > 0 && fo > d)
                {
                    int add = t.FindIndex(x => x.K == K.W && x.U == "ADD");
                    return $"ALTER TABLE {Emit(t, 2, add, false, true)} ALTER COLUMN {Emit(t, fo + 1, t.Count, false, true)} SET DEFAULT {Emit(t, d + 1, fo, false, true)}";
                }
            }
            return Emit(t, 0, t.Count, true, ddl);
        }

        string Create(List<Tok> t)
        {
            int lp = t.FindIndex(x => x.K == K.L), m = Match(t, lp);
            string name = Emit(t, 2, lp, false, true);
            var parts = new List<string>();
            foreach (var (a, b) in Args(t, lp + 1, m))
            {
                if (t[a].U is "CONSTRAINT" or "PRIMARY" or "UNIQUE" or "FOREIGN" or "CHECK" or "INDEX") { parts.Add(Emit(t, a, b, false, true)); continue; }
                int j = a + 1; string ty;
                if (j + 1 < b && t[j + 1].K == K.L) { int e = Match(t, j + 1); ty = PgType(t[j].T, Join(t, j + 2, e)); j = e + 1; }
                else ty = PgType(t[j++].T, null);
                Cols.Add((name, t[a].T.ToLowerInvariant(), t[a].T, t[a + 1].U == "TINYINT"));
                parts.Add($"{Q(t[a].T)} {ty} {Emit(t, j, b, false, true)}");
            }
            return $"CREATE TABLE {name} ({string.Join(", ", parts)})";
        }

        string Type(List<Tok> t, int a, int b) =>
            b > a + 1 && t[a + 1].K == K.L ? PgType(t[a].T, Join(t, a + 2, Match(t, a + 1))) : PgType(t[a].T, null);

        public string Emit(List<Tok> t, int a, int b, bool top = false, bool ddl = false)
        {
            var o = new StringBuilder();
            void Add(string s)
            {
                if (o.Length > 0 && s != "," && s != ")" && s != "." && o[^1] != '(' && o[^1] != '.') o.Append(' ');
                o.Append(s);
            }
            string limit = null, itemAlias = null; bool sel = false, itemStart = false;
            void EndItem() { if (itemAlias != null) { Add("AS " + Q(itemAlias)); Alias.TryAdd(itemAlias.ToLowerInvariant(), itemAlias); itemAlias = null; } }
            for (int i = a; i < b; i++)
            {
                var k = t[i]; string u = k.U;
                bool next(int d, string w) => i + d < b && t[i + d].K == K.W && t[i + d].U == w;
                bool nextL = i + 1 < b && t[i + 1].K == K.L;
                if (sel)
                {
                    if (itemStart)
                    {
                        itemStart = false;
                        if (k.Id && i + 1 < b && t[i + 1].K == K.O && t[i + 1].T == "=") { itemAlias = k.T; i++; continue; }
                    }
                    if (k.K == K.C) { EndItem(); itemStart = true; }
                    else if (k.K == K.W && u is "FROM" or "WHERE" or "GROUP" or "ORDER" or "HAVING" or "UNION" or "EXCEPT" or "INTERSECT" or "INTO" or "OPTION" or "FOR")
                    { EndItem(); sel = false; }
                }
                switch (k.K)
                {
                    case K.L:
                        { int m = Match(t, i); Add("(" + Emit(t, i + 1, m, false, ddl) + ")"); i = m; continue; }
                    case K.Q: Add(Q(k.T)); continue;
                    case K.S: Add("'" + k.T + "'"); continue;
                    case K.P: Add(param(k.T)); continue;
                    case K.X: Add($"'\\x{k.T}'::bytea"); continue;
                    case K.V:
                        Add(u switch
                        {
                            "ROWCOUNT" => rowcount.ToString(),
                            "VERSION" => "version()",
                            "IDENTITY" => "lastval()",
                            _ => throw new SqlError(137, $"Must declare the scalar variable \"@@{k.T}\".")
                        });
                        continue;
                    case K.W: break;
                    default: Add(k.T); continue;
                }
                switch (u)
                {
                    case "SELECT":
                        Add("SELECT"); sel = itemStart = true;
                        if (next(1, "DISTINCT")) { Add("DISTINCT"); i++; }
                        if (next(1, "TOP"))
                        {
                            if (i + 2 < b && t[i + 2].K == K.L) { int m = Match(t, i + 2); limit = Emit(t, i + 3, m); i = m; }
                            else { limit = Emit(t, i + 2, i + 3); i += 2; }
                            // PERCENT and WITH TIES are skipped, so TOP 10 PERCENT yields at most
                            // 10 rows and tied rows are not added in this stub, unlike SQL Server,
                            // which returns that share of the rows and includes ties.
                            if (next(1, "PERCENT")) i++;
                            if (next(1, "WITH") && next(2, "TIES")) i += 2;
                        }
                        continue;
                    case "CAST" or "TRY_CAST" when nextL:
                        {
                            int m = Match(t, i + 1), asAt = -1;
                            for (int j = i + 2; j < m; j++) if (t[j].K == K.L) j = Match(t, j); else if (t[j].K == K.W && t[j].U == "AS") asAt = j;
                            Add($"CAST({Emit(t, i + 2, asAt)} AS {Type(t, asAt + 1, m)})"); i = m; continue;
                        }
                    case "CONVERT" or "TRY_CONVERT" when nextL:
                        {
                            int m = Match(t, i + 1); var ar = Args(t, i + 2, m);
                            string ty = Type(t, ar[0].a, ar[0].b), ex = Emit(t, ar[1].a, ar[1].b);
                            // Only the style codes in Styles are applied; any other style falls
                            // back to a plain CAST in this stub, unlike SQL Server, which formats
                            // by every valid style code.
                            string fmt = ar.Count > 2 && Styles.TryGetValue(t[ar[2].a].T, out var f) ? f : null;
                            Add(fmt == null ? $"CAST({ex} AS {ty})"
                                : ty == "citext" ? $"CAST(to_char(CAST({ex} AS timestamp), '{fmt}') AS citext)"
                                : ty is "timestamp" or "date" ? $"CAST(to_timestamp(CAST({ex} AS text), '{fmt}') AS {ty})"
                                : $"CAST({ex} AS {ty})");
                            i = m; continue;
                        }
                    case "ISNULL" or "SUBSTRING" when nextL: Add($"\"{u.ToLowerInvariant()}\""); continue; // plain function names for PG
                    case "DATEPART" or "DATEADD" or "DATEDIFF" when nextL && i + 2 < b && t[i + 2].K == K.W:
                        { int m = Match(t, i + 1); Add($"{u.ToLowerInvariant()}('{t[i + 2].T}'{Emit(t, i + 3, m)})"); i = m; continue; }
                    case "COUNT_BIG": Add("pg_catalog.count"); continue;
                    // SCOPE_IDENTITY maps to the same lastval as @@IDENTITY, so it is not limited
                    // to the current scope in this stub, unlike SQL Server, which excludes values
                    // generated in other scopes such as triggers.
                    case "SCOPE_IDENTITY": Add("lastval"); continue;
                    case "INSERT": Add(next(1, "INTO") ? "INSERT" : "INSERT INTO"); continue;
                    case "DELETE": Add(next(1, "FROM") || (i > a && t[i - 1].U == "ON") ? "DELETE" : "DELETE FROM"); continue;
                    case "WITH" when top && i == a: Add("WITH RECURSIVE"); continue;
                    // Query hints in OPTION (...) are dropped in this stub, while SQL Server
                    // applies them to the plan.
                    case "OPTION" when nextL && !ddl: i = Match(t, i + 1); continue;
                    case "OUTER" or "CROSS" when next(1, "APPLY"):
                        {
                            Add(u == "OUTER" ? "LEFT JOIN LATERAL" : "CROSS JOIN LATERAL");
                            int m = Match(t, i + 2); Add("(" + Emit(t, i + 3, m) + ")"); i = m;
                            if (next(1, "AS")) { Add("AS"); i++; }
                            if (i + 1 < b && t[i + 1].Id) { Add(Q(t[i + 1].T)); i++; }
                            if (u == "OUTER") Add("ON TRUE");
                            continue;
                        }
                    case "AS":
                        Add("AS");
                        if (i + 1 < b && t[i + 1].Id) Alias.TryAdd(t[i + 1].T.ToLowerInvariant(), t[i + 1].T);
                        continue;
                }
                if (ddl)
                {
                    if (u is "CLUSTERED" or "NONCLUSTERED" or "ASC" or "DESC" or "ROWGUIDCOL") continue;
                    if (u == "WITH" && nextL) { i = Match(t, i + 1); continue; }
                    if (u == "WITH" && (next(1, "CHECK") || next(1, "NOCHECK"))) { i++; continue; }
                    // COLLATE clauses are skipped in DDL, so the column gets no collation of its
                    // own in this stub, unlike SQL Server, which uses the named collation for
                    // comparisons.
                    if ((u == "ON" && i + 1 < b && t[i + 1].U == "PRIMARY") || u is "TEXTIMAGE_ON" or "COLLATE") { i++; continue; }
                    if (u == "NOT" && next(1, "FOR") && next(2, "REPLICATION")) { i += 2; continue; }
                    if (u == "IDENTITY") { if (nextL) i = Match(t, i + 1); Add("GENERATED BY DEFAULT AS IDENTITY"); continue; }
                }
                Add(k.T);
            }
            if (sel) EndItem();
            if (limit != null) Add("LIMIT " + limit);
            return o.ToString();
        }
    }
}

sealed class SqlError(int number, string message) : Exception(message)
{
    public int Number => number;
}
