// Stand-in for Microsoft SQL Server: listens on 127.0.0.1, speaks TDS 7.4 (with MARS) to System.Data.SqlClient
// and runs every statement on PostgreSQL 15 through Npgsql, rewriting T-SQL as far as the site's SQL needs.
//
// Settings, all from the command line (each optional):
//   --pg "<Npgsql connection string>"  default "Host=/tmp/ezpg;Port=5433;Username=postgres;Database=ezticket"
//   --port <n>                         default 1433
//   --script <path>                    T-SQL script (batches split by GO lines) run when the database has no tables
// e.g. dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll --script src/App_Data/ezTicket.sql
// The database is created if missing. Every client connection gets one PostgreSQL connection, shared by its MARS
// sessions (as SQL Server shares one transaction between them). Failing statements are logged to stderr.
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using Npgsql.Schema;
using NpgsqlTypes;

record struct P(object V, NpgsqlDbType T);

static class Program
{
    static int Main(string[] args)
    {
        string pg = "Host=/tmp/ezpg;Port=5433;Username=postgres;Database=ezticket", script = null;
        int port = 1433;
        for (int i = 0; i < args.Length; i += 2)
        {
            string v = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--pg" when v != null: pg = v; break;
                case "--port" when v != null: port = int.Parse(v); break;
                case "--script" when v != null: script = v; break;
                default: Console.Error.WriteLine("usage: SqlServer [--pg <npgsql connection string>] [--port <n>] [--script <file.sql>]"); return 2;
            }
        }
        var csb = new NpgsqlConnectionStringBuilder(pg) { SearchPath = "dbo,ez,public,pg_catalog" };
        Engine.Cs = csb.ConnectionString;
        Setup(csb, script);
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, database {csb.Database}");
        while (true)
        {
            var c = l.AcceptTcpClient();
            c.NoDelay = true;
            new Thread(new Conn(c).Run) { IsBackground = true }.Start();
        }
    }

    static void Setup(NpgsqlConnectionStringBuilder csb, string script)
    {
        var admin = new NpgsqlConnectionStringBuilder(csb.ConnectionString) { Database = "postgres", Pooling = false };
        using (var c = new NpgsqlConnection(admin.ConnectionString))
        {
            for (int i = 0; ; i++) // PostgreSQL may still be starting
                try { c.Open(); break; }
                catch (Exception e) when (i < 60 && e is NpgsqlException or SocketException) { Thread.Sleep(1000); }
            using var q = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = $1", c) { Parameters = { new() { Value = csb.Database } } };
            if (q.ExecuteScalar() == null)
            {
                using var cr = new NpgsqlCommand($"CREATE DATABASE \"{csb.Database.Replace("\"", "\"\"")}\" ENCODING 'UTF8' LC_COLLATE 'C.UTF-8' LC_CTYPE 'C.UTF-8' TEMPLATE template0", c);
                cr.ExecuteNonQuery();
                Console.WriteLine($"created database {csb.Database}");
            }
        }
        var init = new NpgsqlConnectionStringBuilder(csb.ConnectionString) { ApplicationName = "ez-init", Pooling = false };
        using var pg = new NpgsqlConnection(init.ConnectionString);
        pg.Open();
        var eng = new Engine(pg);
        bool empty = eng.Init();
        if (!empty || script == null) return;
        if (!File.Exists(script)) { Console.WriteLine($"no script at {script}: database left empty"); return; }
        int ok = 0, bad = 0;
        foreach (var b in Regex.Split(File.ReadAllText(script), @"^[ \t]*GO[ \t]*;?[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            if (b.Trim() == "") continue;
            var w = new W();
            if (eng.Request(null, w, 0xFD, () => eng.Batch(b, new(StringComparer.OrdinalIgnoreCase), w, false))) ok++; else bad++;
        }
        Console.WriteLine($"ran {script}: {ok} batches ok, {bad} failed");
    }
}

// Runs T-SQL batches and procedures on one PostgreSQL connection and writes the TDS tokens of their results.
sealed class Engine : IDisposable
{
    public static string Cs;
    static readonly ConcurrentDictionary<(uint, short), (string name, bool tiny)> Names = new(); // (table oid, attnum) -> column as CREATE TABLE spelled it
    static long txSeq;
    readonly NpgsqlConnection pg;
    long tx, rowcount;
    Sess owner;
    NpgsqlCommand running;

    public Engine() { pg = new NpgsqlConnection(Cs); pg.Open(); }
    public Engine(NpgsqlConnection c) => pg = c;
    public void Dispose() => pg.Dispose();

    /// <summary>
    /// GETDATE, SYSDATETIME and SYSUTCDATETIME return PostgreSQL's transaction start time here, so
    /// they stay fixed while a transaction is open, whereas SQL Server reads the clock again for
    /// each call. SERVERPROPERTY returns fixed text for three names and null for the rest, rather
    /// than the running instance's own values.
    /// </summary>
    static readonly string[] Helpers =
    [
        "CREATE EXTENSION IF NOT EXISTS citext SCHEMA public",
        "CREATE SCHEMA IF NOT EXISTS dbo",
        "CREATE SCHEMA IF NOT EXISTS ez",
        "CREATE TABLE IF NOT EXISTS ez.procs(name citext PRIMARY KEY, params text NOT NULL, body text NOT NULL)",
        "CREATE TABLE IF NOT EXISTS ez.names(rel oid, attnum smallint, name text NOT NULL, tiny boolean NOT NULL, PRIMARY KEY (rel, attnum))",
        // 1/0 go into bit (boolean) columns as in SQL Server
        "UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype",
        "CREATE OR REPLACE FUNCTION ez.isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)'",
        "CREATE OR REPLACE FUNCTION ez.isnull(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2 <> 0)'",
        "CREATE OR REPLACE FUNCTION ez.getdate() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT localtimestamp'",
        "CREATE OR REPLACE FUNCTION ez.sysdatetime() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT localtimestamp'",
        "CREATE OR REPLACE FUNCTION ez.sysutcdatetime() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT timezone(''utc'', now())'",
        "CREATE OR REPLACE FUNCTION ez.charindex(citext, citext) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT strpos($2, $1)'",
        "CREATE OR REPLACE FUNCTION ez.newid() RETURNS uuid LANGUAGE sql VOLATILE AS 'SELECT gen_random_uuid()'",
        "CREATE OR REPLACE FUNCTION ez.len(text) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))'",
        "CREATE OR REPLACE FUNCTION ez.eq(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 = ($2 <> 0)'",
        "CREATE OR REPLACE FUNCTION ez.eq(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT ($1 <> 0) = $2'",
        "CREATE OR REPLACE FUNCTION ez.ne(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> ($2 <> 0)'",
        "CREATE OR REPLACE FUNCTION ez.ne(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT ($1 <> 0) <> $2'",
        "CREATE OR REPLACE FUNCTION ez.cat(citext, citext) RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT ($1::text || $2::text)::citext'",
        "CREATE OR REPLACE FUNCTION ez.cat(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1 || $2'",
        .. new[] { "ltrim(citext)|pg_catalog.ltrim($1::text)", "rtrim(citext)|pg_catalog.rtrim($1::text)", "upper(citext)|pg_catalog.upper($1::text)",
            "lower(citext)|pg_catalog.lower($1::text)", "left(citext, integer)|pg_catalog.left($1::text, $2)", "right(citext, integer)|pg_catalog.right($1::text, $2)",
            "substring(citext, integer, integer)|pg_catalog.substring($1::text, $2, $3)", "replace(citext, citext, citext)|public.replace($1, $2, $3)" }
            .Select(f => $"CREATE OR REPLACE FUNCTION ez.{f.Split('|')[0]} RETURNS citext LANGUAGE sql IMMUTABLE AS 'SELECT {f.Split('|')[1]}::citext'"),
        "CREATE OR REPLACE FUNCTION ez.serverproperty(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$SELECT CASE lower($1) " +
            "WHEN 'engineedition' THEN '3' WHEN 'productversion' THEN '11.0.2100.60' WHEN 'edition' THEN 'Developer Edition' END$$",
        // DATEPART/DATEADD/DATEDIFF(part, ...): the rewrite passes the part as a string
        "CREATE OR REPLACE FUNCTION ez.part(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$SELECT CASE lower($1) WHEN 'yy' THEN 'year' " +
            "WHEN 'yyyy' THEN 'year' WHEN 'qq' THEN 'quarter' WHEN 'q' THEN 'quarter' WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month' WHEN 'dayofyear' THEN 'doy' " +
            "WHEN 'dy' THEN 'doy' WHEN 'y' THEN 'doy' WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day' WHEN 'wk' THEN 'week' WHEN 'ww' THEN 'week' WHEN 'weekday' THEN 'dow' " +
            "WHEN 'dw' THEN 'dow' WHEN 'hh' THEN 'hour' WHEN 'mi' THEN 'minute' WHEN 'n' THEN 'minute' WHEN 'ss' THEN 'second' WHEN 's' THEN 'second' " +
            "WHEN 'ms' THEN 'millisecond' ELSE lower($1) END$$",
        "CREATE OR REPLACE FUNCTION ez.datepart(text, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$SELECT CASE ez.part($1) " +
            "WHEN 'dow' THEN date_part('dow', $2)::int + 1 WHEN 'millisecond' THEN date_part('milliseconds', $2)::int % 1000 " +
            "ELSE floor(date_part(ez.part($1), $2))::int END$$",
        "CREATE OR REPLACE FUNCTION ez.dateadd(text, double precision, timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$SELECT $3 + trunc($2) * " +
            "CASE ez.part($1) WHEN 'quarter' THEN interval '3 months' WHEN 'week' THEN interval '7 days' WHEN 'doy' THEN interval '1 day' " +
            "WHEN 'dow' THEN interval '1 day' ELSE ('1 ' || ez.part($1))::interval END$$",
        "CREATE OR REPLACE FUNCTION ez.datediff(text, timestamp, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$SELECT CASE ez.part($1) " +
            "WHEN 'year' THEN date_part('year', $3) - date_part('year', $2) " +
            "WHEN 'quarter' THEN (date_part('year', $3) - date_part('year', $2)) * 4 + date_part('quarter', $3) - date_part('quarter', $2) " +
            "WHEN 'month' THEN (date_part('year', $3) - date_part('year', $2)) * 12 + date_part('month', $3) - date_part('month', $2) " +
            "WHEN 'week' THEN (date_trunc('week', $3 + interval '1 day')::date - date_trunc('week', $2 + interval '1 day')::date) / 7 " +
            "WHEN 'hour' THEN date_part('epoch', date_trunc('hour', $3) - date_trunc('hour', $2)) / 3600 " +
            "WHEN 'minute' THEN date_part('epoch', date_trunc('minute', $3) - date_trunc('minute', $2)) / 60 " +
            "WHEN 'second' THEN date_part('epoch', date_trunc('second', $3) - date_trunc('second', $2)) " +
            "WHEN 'millisecond' THEN floor(date_part('epoch', $3 - $2) * 1000) ELSE $3::date - $2::date END::int$$",
        "CREATE OR REPLACE FUNCTION ez.cnt(integer, anyelement) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 + 1'",
        // operators and aggregates (skipped when they exist): bit = int, string + string, and COUNT/SUM typed as in SQL Server
        "CREATE OPERATOR ez.= (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = ez.eq)",
        "CREATE OPERATOR ez.= (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = ez.eq)",
        "CREATE OPERATOR ez.<> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = ez.ne)",
        "CREATE OPERATOR ez.<> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = ez.ne)",
        "CREATE OPERATOR ez.+ (LEFTARG = citext, RIGHTARG = citext, FUNCTION = ez.cat)",
        "CREATE OPERATOR ez.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = ez.cat)",
        "CREATE AGGREGATE ez.count(*) (SFUNC = int4inc, STYPE = integer, INITCOND = '0')",
        .. "smallint integer bigint numeric real float8 boolean uuid text citext varchar timestamp timestamptz date time bytea".Split(' ')
            .Select(t => $"CREATE AGGREGATE ez.count({t}) (SFUNC = ez.cnt, STYPE = integer, INITCOND = '0')"),
        "CREATE AGGREGATE ez.sum(integer) (SFUNC = int4pl, STYPE = integer)",
        "CREATE AGGREGATE ez.sum(bigint) (SFUNC = int8pl, STYPE = bigint)",
    ];

    // Creates the helpers; returns true when schema dbo has no tables yet.
    public bool Init()
    {
        foreach (var h in Helpers)
            try { Exec(h); }
            catch (PostgresException e) { if (e.SqlState is not ("42723" or "42710")) Console.Error.WriteLine($"setup: {e.MessageText}\n  {h}"); }
        pg.ReloadTypes();
        using (var c = Cmd("SELECT rel, attnum, name, tiny FROM ez.names"))
        using (var r = c.ExecuteReader())
            while (r.Read()) Names[(r.GetFieldValue<uint>(0), r.GetInt16(1))] = (r.GetString(2), r.GetBoolean(3));
        return Convert.ToInt64(Cmd("SELECT count(*) FROM pg_tables WHERE schemaname = 'dbo'").ExecuteScalar()) == 0;
    }

    NpgsqlCommand Cmd(string sql, params object[] vals)
    {
        var c = new NpgsqlCommand(sql, pg);
        foreach (var v in vals) c.Parameters.Add(new NpgsqlParameter { Value = v });
        return c;
    }

    void Exec(string sql, params object[] vals) { using var c = Cmd(sql, vals); c.ExecuteNonQuery(); }

    public void Cancel(Sess s)
    {
        var c = running;
        if (owner == s && c != null) try { c.Cancel(); } catch { }
    }

    public void Reset(bool keepTx)
    {
        lock (this) if (tx != 0 && !keepTx) { Exec("ROLLBACK"); tx = 0; }
    }

    // Runs one client request under the connection lock; inside a transaction, a failed request is undone alone.
    public bool Request(Sess s, W w, int doneToken, Action body)
    {
        lock (this)
        {
            owner = s;
            bool sp = tx != 0;
            try
            {
                if (sp) Exec("SAVEPOINT ez_req");
                body();
                if (sp) Exec("RELEASE SAVEPOINT ez_req");
                return true;
            }
            catch (Exception e)
            {
                // A failing statement stops the rest of the batch here, and inside a transaction
                // it also undoes the request's earlier statements. SQL Server by default rolls
                // back only the failing statement, for errors such as a duplicate key, and then
                // continues with the batch.
                if (sp) try { Exec("ROLLBACK TO SAVEPOINT ez_req"); Exec("RELEASE SAVEPOINT ez_req"); } catch { }
                if (e is not (SqlError or PostgresException or OperationCanceledException)) Console.Error.WriteLine(e);
                Fail(w, e, doneToken);
                return false;
            }
            finally { owner = null; }
        }
    }

    public static void Fail(W w, Exception e, int doneToken)
    {
        // Only the listed PostgreSQL states are given their SQL Server numbers; every other error
        // is reported here as 50000, where SQL Server would raise its own specific number.
        int num = e switch
        {
            SqlError s => s.Number,
            PostgresException p => p.SqlState switch
            {
                "23505" => 2627, "23503" => 547, "23502" => 515, "42P01" => 208, "42703" => 207, "22001" => 8152,
                "57014" => 3621, "42601" => 102, "42883" => 8116, _ => 50000
            },
            OperationCanceledException => 3621,
            _ => 50000
        };
        string msg = e is PostgresException pe ? pe.MessageText + (pe.Detail != null ? " " + pe.Detail : "") : e.Message;
        w.Error(num, msg);
        w.Done(doneToken, 0x02, 0, 0);
    }

    // A batch (SQL_BATCH, the @stmt of sp_executesql, or a procedure body): each statement's results and DONE.
    public void Batch(string sql, Dictionary<string, P> ps, W w, bool inProc)
    {
        int done = inProc ? 0xFF : 0xFD;
        var toks = TSql.Lex(sql);
        if (TSql.IsProc(toks, sql, out var name, out var prms, out var body))
        {
            // An existing procedure with the same name is silently replaced here, whereas SQL
            // Server's CREATE PROCEDURE fails when the name is already taken. The body is also
            // stored without being parsed, so syntax errors appear only when the procedure is
            // called.
            Exec("INSERT INTO ez.procs(name, params, body) VALUES ($1, $2, $3) ON CONFLICT (name) DO UPDATE SET params = EXCLUDED.params, body = EXCLUDED.body",
                name, prms, body);
            w.Done(done, 1, 0, 0);
            return;
        }
        bool any = false;
        foreach (var st in TSql.Split(toks))
        {
            var args = new List<NpgsqlParameter>();
            var idx = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var rw = new TSql.Rw(n =>
            {
                if (idx.TryGetValue(n, out var r)) return r;
                if (!ps.TryGetValue(n, out var p)) throw new SqlError(137, $"Must declare the scalar variable \"@{n}\".");
                args.Add(new NpgsqlParameter { NpgsqlDbType = p.T, Value = p.V ?? DBNull.Value });
                return idx[n] = "$" + args.Count;
            }, rowcount);
            string q = null;
            try
            {
                q = rw.Stmt(st);
                if (q == null) continue;
                Run(q, args, rw, w, done);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"[sql] {e.Message}\n  T-SQL: {sql[st[0].Pos..].Trim()}\n  PG:    {q}");
                throw;
            }
            any = true;
            foreach (var (tbl, col, orig, tiny) in rw.Cols)
            {
                using var c = Cmd("INSERT INTO ez.names SELECT attrelid, attnum, $3, $4 FROM pg_attribute WHERE attrelid = $1::regclass AND attname = $2 " +
                    "ON CONFLICT (rel, attnum) DO UPDATE SET name = EXCLUDED.name, tiny = EXCLUDED.tiny RETURNING rel, attnum", tbl, col, orig, tiny);
                using var r = c.ExecuteReader();
                if (r.Read()) Names[(r.GetFieldValue<uint>(0), r.GetInt16(1))] = (orig, tiny);
            }
        }
        if (!any) w.Done(done, 1, 0, 0);
    }

    enum CT { I1, I2, I4, I8, Bit, F4, F8, Guid, Dec, DT2, Date, Time, Str, Bin }

    void Run(string q, List<NpgsqlParameter> args, TSql.Rw rw, W w, int done)
    {
        using var cmd = new NpgsqlCommand(q, pg);
        cmd.Parameters.AddRange(args.ToArray());
        running = cmd;
        try
        {
            using var r = cmd.ExecuteReader();
            int rows = 0, fields = r.FieldCount;
            if (fields > 0)
            {
                var schema = r.GetColumnSchema();
                var data = new List<object[]>();
                while (r.Read())
                {
                    var v = new object[r.FieldCount];
                    for (int i = 0; i < v.Length; i++) v[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                    data.Add(v);
                }
                rows = data.Count;
                Rows(w, r, schema, data, rw);
            }
            r.Close();
            string verb = q[..Math.Max(0, q.IndexOf(' '))];
            (int cmdType, long count) = fields > 0 ? (0xC1, rows) : r.RecordsAffected < 0 ? (0, -1L)
                : (verb switch { "INSERT" => 0xC3, "DELETE" => 0xC4, _ => 0xC5 }, r.RecordsAffected);
            rowcount = Math.Max(count, 0);
            w.Done(done, count >= 0 ? 0x11 : 0x01, cmdType, rowcount);
        }
        finally { running = null; }
    }

    static (string name, bool tiny) Source(NpgsqlDbColumn c) =>
        c.TableOID != 0 && c.ColumnAttributeNumber is short at && Names.TryGetValue((c.TableOID, at), out var o) ? o : (null, false);

    static string Name(NpgsqlDbColumn c, TSql.Rw rw)
    {
        string n = c.ColumnName;
        if (rw.Alias.TryGetValue(n, out var a)) return a;
        if (Source(c).name is string o) return o;
        if (rw.Ids.TryGetValue(n, out var s)) return s;
        return n == "?column?" ? "" : n;
    }

    static readonly DateTime D0 = new(1, 1, 1);

    // COLMETADATA with SQL Server types, then one ROW token per row.
    static void Rows(W w, NpgsqlDataReader r, IReadOnlyList<NpgsqlDbColumn> schema, List<object[]> data, TSql.Rw rw)
    {
        int n = schema.Count;
        var ct = new CT[n]; var big = new bool[n]; var scale = new int[n];
        for (int i = 0; i < n; i++)
        {
            var t = r.GetFieldType(i); string dn = schema[i].DataTypeName ?? "";
            ct[i] = t == typeof(short) ? (Source(schema[i]).tiny ? CT.I1 : CT.I2) : t == typeof(int) ? CT.I4 : t == typeof(long) ? CT.I8 : t == typeof(bool) ? CT.Bit
                : t == typeof(float) ? CT.F4 : t == typeof(double) ? CT.F8 : t == typeof(Guid) ? CT.Guid : t == typeof(decimal) ? CT.Dec
                : t == typeof(DateTime) ? (dn == "date" ? CT.Date : CT.DT2) : t == typeof(TimeSpan) && dn.StartsWith("time") ? CT.Time
                : t == typeof(byte[]) ? CT.Bin : CT.Str;
            scale[i] = schema[i].NumericScale ?? 0;
            foreach (var row in data)
            {
                var v = row[i];
                if (v == null) continue;
                if (ct[i] == CT.Dec) scale[i] = Math.Max(scale[i], (decimal.GetBits((decimal)v)[3] >> 16) & 0xFF);
                else if (ct[i] == CT.Str && (v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture)).Length > 4000) big[i] = true;
                else if (ct[i] == CT.Bin && ((byte[])v).Length > 8000) big[i] = true;
            }
        }
        w.B(0x81); w.U16(n);
        for (int i = 0; i < n; i++)
        {
            // Every column is flagged as nullable here, while SQL Server sends each column's real
            // nullability.
            w.U32(0); w.U16(0x0001); // user type, flags: nullable
            switch (ct[i])
            {
                case CT.I1: w.B(0x26); w.B(1); break;
                case CT.I2: w.B(0x26); w.B(2); break;
                case CT.I4: w.B(0x26); w.B(4); break;
                case CT.I8: w.B(0x26); w.B(8); break;
                case CT.Bit: w.B(0x68); w.B(1); break;
                case CT.F4: w.B(0x6D); w.B(4); break;
                case CT.F8: w.B(0x6D); w.B(8); break;
                case CT.Guid: w.B(0x24); w.B(16); break;
                // Decimal columns always go out with precision 38 and the greatest of the column's
                // scale and the scales found in the rows, not the declared precision and scale
                // that SQL Server sends.
                case CT.Dec: w.B(0x6A); w.B(17); w.B(38); w.B(scale[i]); break;
                // Every timestamp is sent here as datetime2(7), even for columns that SQL Server
                // would report as datetime or smalldatetime with their own type codes.
                case CT.DT2: w.B(0x2A); w.B(7); break;
                case CT.Date: w.B(0x28); break;
                case CT.Time: w.B(0x29); w.B(7); break;
                // Text of every kind, and any other unmapped value, goes out as nvarchar(4000), or
                // as nvarchar(max) once a value exceeds 4000 characters. SQL Server instead keeps
                // declared types such as varchar, nchar or text.
                case CT.Str: w.B(0xE7); w.U16(big[i] ? 0xFFFF : 8000); w.Raw(W.Collation); break;
                case CT.Bin: w.B(0xA5); w.U16(big[i] ? 0xFFFF : 8000); break;
            }
            w.BStr(Name(schema[i], rw));
        }
        foreach (var row in data)
        {
            w.B(0xD1);
            for (int i = 0; i < n; i++)
            {
                var v = row[i];
                if (v == null)
                {
                    if (ct[i] is CT.Str or CT.Bin) { if (big[i]) w.U64(-1); else w.U16(0xFFFF); }
                    else w.B(0);
                    continue;
                }
                switch (ct[i])
                {
                    case CT.I1: w.B(1); w.B(Convert.ToInt16(v)); break;
                    case CT.I2: w.B(2); w.U16(Convert.ToInt16(v)); break;
                    case CT.I4: w.B(4); w.U32(Convert.ToInt32(v)); break;
                    case CT.I8: w.B(8); w.U64(Convert.ToInt64(v)); break;
                    case CT.Bit: w.B(1); w.B((bool)v ? 1 : 0); break;
                    case CT.F4: w.B(4); w.Raw(BitConverter.GetBytes((float)v)); break;
                    case CT.F8: w.B(8); w.Raw(BitConverter.GetBytes((double)v)); break;
                    case CT.Guid: w.B(16); w.Raw(((Guid)v).ToByteArray()); break;
                    case CT.Dec:
                        {
                            var bits = decimal.GetBits((decimal)v);
                            var mag = ((BigInteger)(uint)bits[2] << 64 | (BigInteger)(uint)bits[1] << 32 | (uint)bits[0])
                                * BigInteger.Pow(10, scale[i] - ((bits[3] >> 16) & 0xFF));
                            var mb = mag.ToByteArray(isUnsigned: true);
                            w.B(17); w.B(bits[3] < 0 ? 0 : 1); w.Raw(mb); w.Raw(new byte[16 - mb.Length]);
                            break;
                        }
                    case CT.DT2:
                        {
                            var d = (DateTime)v; if (d.Kind == DateTimeKind.Utc) d = d.ToLocalTime();
                            w.B(8); Int(w, d.TimeOfDay.Ticks, 5); Int(w, (d.Date - D0).Days, 3); break;
                        }
                    case CT.Date: w.B(3); Int(w, (((DateTime)v).Date - D0).Days, 3); break;
                    case CT.Time: w.B(5); Int(w, ((TimeSpan)v).Ticks, 5); break;
                    case CT.Str: Var(w, Encoding.Unicode.GetBytes(v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture)), big[i]); break;
                    case CT.Bin: Var(w, (byte[])v, big[i]); break;
                }
            }
        }
    }

    static void Int(W w, long v, int bytes) { for (int i = 0; i < bytes; i++, v >>= 8) w.B((int)(v & 0xFF)); }

    static void Var(W w, byte[] b, bool plp)
    {
        if (!plp) { w.U16(b.Length); w.Raw(b); return; }
        w.U64(b.Length);
        if (b.Length > 0) { w.U32(b.Length); w.Raw(b); }
        w.U32(0);
    }

    // A stored procedure kept from CREATE PROCEDURE, called by RPC with named parameters.
    public void Proc(string name, Dictionary<string, P> given, W w)
    {
        // Only the last dotted part of the name is looked up, so a schema prefix such as dbo. is
        // ignored here, unlike in SQL Server.
        string n = name.Split('.')[^1].Trim('[', ']', '"'), prms, body;
        using (var c = Cmd("SELECT params, body FROM ez.procs WHERE name = $1", n))
        using (var r = c.ExecuteReader())
        {
            if (!r.Read()) throw new SqlError(2812, $"Could not find stored procedure '{n}'.");
            prms = r.GetString(0); body = r.GetString(1);
        }
        var ps = new Dictionary<string, P>(StringComparer.OrdinalIgnoreCase);
        foreach (var (pn, ty, def) in TSql.Params(prms))
        {
            var t = TSql.DbType(ty);
            ps[pn] = Coerce(given.TryGetValue(pn, out var g) ? g : new P(def, t), t);
        }
        Batch(body, ps, w, true);
    }

    static P Coerce(P p, NpgsqlDbType t)
    {
        if (t == NpgsqlDbType.Unknown) return p;
        if (p.V == null || p.T == t) return new P(p.V, t);
        var ci = CultureInfo.InvariantCulture; var v = p.V;
        try
        {
            // A value that fails to convert is passed on unchanged here, where SQL Server fails
            // the call with a conversion error. For a bit parameter, any string other than "1" or
            // "true" becomes false instead of being rejected.
            return new P(t switch
            {
                NpgsqlDbType.Uuid => v is Guid ? v : Guid.Parse(v.ToString()),
                NpgsqlDbType.Citext => Convert.ToString(v, ci),
                NpgsqlDbType.Boolean => v is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToBoolean(v, ci),
                NpgsqlDbType.Smallint => Convert.ToInt16(v, ci),
                NpgsqlDbType.Integer => Convert.ToInt32(v, ci),
                NpgsqlDbType.Bigint => Convert.ToInt64(v, ci),
                NpgsqlDbType.Numeric => Convert.ToDecimal(v, ci),
                NpgsqlDbType.Double => Convert.ToDouble(v, ci),
                NpgsqlDbType.Real => Convert.ToSingle(v, ci),
                NpgsqlDbType.Timestamp or NpgsqlDbType.Date => v is DateTime d ? DateTime.SpecifyKind(d.Kind == DateTimeKind.Utc ? d.ToLocalTime() : d, DateTimeKind.Unspecified) : Convert.ToDateTime(v, ci),
                _ => v
            }, t);
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException) { return p; }
    }

    // TRANSACTION MANAGER request: begin, commit, rollback, save.
    public void Tm(byte[] d, int o, W w)
    {
        lock (this)
        {
            int type = d[o] | d[o + 1] << 8; o += 2;
            string Name() { int n = d[o++]; var s = Encoding.Unicode.GetString(d, o, n * 2); o += n * 2; return s; }
            switch (type)
            {
                case 5: { int iso = d[o++]; Name(); Begin(iso, w); break; }
                case 7 or 8:
                    {
                        string name = Name(); int flags = o < d.Length ? d[o++] : 0;
                        if (type == 8 && name != "" && tx != 0) { Exec($"ROLLBACK TO SAVEPOINT {TSql.Q(name)}"); break; }
                        long old = tx; tx = 0;
                        if (old != 0) { Exec(type == 7 ? "COMMIT" : "ROLLBACK"); w.Env(type == 7 ? 9 : 10, [0], W.BB(BitConverter.GetBytes(old))); }
                        if ((flags & 1) != 0) { int iso = d[o++]; Name(); Begin(iso, w); }
                        break;
                    }
                case 9: if (tx != 0) Exec($"SAVEPOINT {TSql.Q(Name())}"); break;
                // Every other request type is refused here, including the distributed-transaction
                // requests that SQL Server handles.
                default: throw new SqlError(50000, $"Transaction manager request {type} is not supported.");
            }
            w.Done(0xFD, 0, 0, 0);
        }
    }

    void Begin(int iso, W w)
    {
        if (tx != 0) return;
        // Read uncommitted (1) runs here as read committed, because PostgreSQL never reads
        // uncommitted rows, and snapshot (5) runs as PostgreSQL's repeatable read. SQL Server
        // honours both levels as requested.
        Exec("BEGIN ISOLATION LEVEL " + (iso switch { 3 or 5 => "REPEATABLE READ", 4 => "SERIALIZABLE", _ => "READ COMMITTED" }));
        tx = Interlocked.Increment(ref txSeq);
        w.Env(8, W.BB(BitConverter.GetBytes(tx)), [0]);
    }
}
