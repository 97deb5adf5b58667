// TDS 7.4 and MC-SMP (MARS) framing: one Conn per TCP connection, one Sess per MARS session.
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using NpgsqlTypes;

// Token stream writer for one response message.
sealed class W
{
    public readonly MemoryStream M = new();
    int lastDone = -1;
    public static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34]; // SQL_Latin1_General_CP1_CI_AS
    public void B(int v) => M.WriteByte((byte)v);
    public void U16(int v) { B(v); B(v >> 8); }
    public void U32(long v) { U16((int)v); U16((int)(v >> 16)); }
    public void U64(long v) { U32(v); U32(v >> 32); }
    public void Raw(byte[] b) => M.Write(b);
    public void BStr(string s) { B(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
    public void UStr(string s) { U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
    public static byte[] BV(string s) => [(byte)s.Length, .. Encoding.Unicode.GetBytes(s)];
    public static byte[] BB(byte[] b) => [(byte)b.Length, .. b];
    public byte[] Bytes => M.ToArray();

    public void Done(int token, int status, int cmd, long count) { B(token); lastDone = (int)M.Position; U16(status); U16(cmd); U64(count); }
    public void Last() { if (lastDone >= 0) { var b = M.GetBuffer(); b[lastDone] &= 0xFE; } } // clear DONE_MORE on the final DONE
    public void Env(int type, byte[] nv, byte[] ov) { B(0xE3); U16(1 + nv.Length + ov.Length); B(type); Raw(nv); Raw(ov); }
    public void Error(int number, string msg, int cls = 16)
    {
        if (msg.Length > 4000) msg = msg[..4000];
        var e = new W(); e.U32(number); e.B(1); e.B(cls); e.UStr(msg); e.BStr("EZSQL"); e.BStr(""); e.U32(1);
        B(0xAA); U16((int)e.M.Length); Raw(e.Bytes);
    }
}

sealed class Conn(TcpClient tc)
{
    readonly NetworkStream ns = tc.GetStream();
    readonly object wlock = new();
    readonly Dictionary<int, Sess> sessions = new();
    static int spids = 50;
    public readonly int Spid = Interlocked.Increment(ref spids);
    public int PacketSize = 4096;
    public Engine Eng;
    public volatile bool Dead;

    public void Write(byte[] b) { lock (wlock) ns.Write(b); }

    byte[] Read(int n)
    {
        var b = new byte[n];
        for (int o = 0; o < n;) { int r = ns.Read(b, o, n - o); if (r <= 0) throw new EndOfStreamException(); o += r; }
        return b;
    }

    public void Run()
    {
        Sess raw = null;
        try
        {
            var h = Read(8);
            var pre = Read((h[2] << 8 | h[3]) - 8);
            if (h[0] != 0x12) return;
            raw = new Sess(this, 0, false);
            raw.Send(Prelogin(pre), 0x04);
            while (true)
            {
                int first = ns.ReadByte();
                if (first < 0) break;
                if (first == 0x53)
                {
                    var s = Read(15);
                    int flags = s[0], sid = s[1] | s[2] << 8, len = BitConverter.ToInt32(s, 3);
                    uint seq = BitConverter.ToUInt32(s, 7), wnd = BitConverter.ToUInt32(s, 11);
                    var data = Read(len - 16);
                    sessions.TryGetValue(sid, out var ss);
                    if (flags == 0x01) { ss?.Close(); sessions[sid] = ss = new Sess(this, sid, true); ss.Window(wnd); }
                    else if (ss == null) continue;
                    else if (flags == 0x02) ss.Window(wnd);
                    else if (flags == 0x04) { sessions.Remove(sid); ss.Close(); ss.Control(0x04); }
                    else if (flags == 0x08)
                    {
                        ss.Window(wnd); ss.RecvSeq = seq;
                        if (!ss.Feed(data)) ss.Control(0x02); // mid-message: open the window so the client keeps sending
                    }
                }
                else
                {
                    var h2 = Read(7);
                    var pkt = new byte[(h2[1] << 8 | h2[2])];
                    pkt[0] = (byte)first; h2.CopyTo(pkt, 1);
                    Read(pkt.Length - 8).CopyTo(pkt, 8);
                    raw.Feed(pkt);
                }
            }
        }
        catch (Exception e) when (e is IOException or EndOfStreamException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine("connection: " + e); }
        finally
        {
            Dead = true;
            raw?.Close();
            foreach (var s in sessions.Values) s.Close();
            if (Eng != null) lock (Eng) try { Eng.Dispose(); } catch { }
            tc.Close();
        }
    }

    byte[] Prelogin(byte[] p)
    {
        int mars = -1;
        for (int i = 0; i < p.Length && p[i] != 0xFF; i += 5)
            if (p[i] == 4) mars = p[(p[i + 1] << 8) | p[i + 2]];
        // The pre-login reply always reports encryption as not supported and a fixed version of
        // 11.0.2100. SQL Server instead reports its own version and supports TLS, so a client that
        // insists on encryption cannot connect here.
        var opts = new List<(int t, byte[] v)>
        {
            (0, [11, 0, 0x08, 0x34, 0, 0]),                 // VERSION 11.0.2100
            (1, [2]),                                       // ENCRYPT_NOT_SUP
            (2, [0]),                                       // INSTOPT: ok
            (3, BitConverter.GetBytes(Spid)),               // THREADID
        };
        if (mars >= 0) opts.Add((4, [(byte)mars]));
        var w = new W(); int off = opts.Count * 5 + 1;
        foreach (var (t, v) in opts) { w.B(t); w.B(off >> 8); w.B(off); w.B(v.Length >> 8); w.B(v.Length); off += v.Length; }
        w.B(0xFF);
        foreach (var (_, v) in opts) w.Raw(v);
        return w.Bytes;
    }
}

sealed class Sess
{
    readonly Conn c;
    readonly int id;
    readonly bool mars;
    uint sendSeq, sendWnd = 4;
    public uint RecvSeq;
    byte pktId;
    bool closed;
    readonly BlockingCollection<(int type, int status, byte[] data)> q = new();
    readonly MemoryStream inBuf = new(), msg = new();
    int msgType = -1, msgStatus;
    public volatile bool Attn;

    public Sess(Conn c, int id, bool mars)
    {
        this.c = c; this.id = id; this.mars = mars;
        new Thread(Loop) { IsBackground = true, Name = $"tds {c.Spid}/{id}" }.Start();
    }

    public void Close() { lock (this) { closed = true; Monitor.PulseAll(this); } q.CompleteAdding(); }
    public void Window(uint w) { lock (this) { sendWnd = w; Monitor.PulseAll(this); } }

    // Collects TDS packets into messages; returns false while a message is incomplete.
    public bool Feed(byte[] data)
    {
        inBuf.Write(data);
        bool complete = false;
        while (true)
        {
            var b = inBuf.GetBuffer(); int n = (int)inBuf.Length;
            if (n < 8) break;
            int len = b[2] << 8 | b[3];
            if (n < len) break;
            if (msgType < 0) { msgType = b[0]; msgStatus = b[1]; }
            msg.Write(b, 8, len - 8);
            bool eom = (b[1] & 1) != 0;
            var rest = b[len..n]; inBuf.SetLength(0); inBuf.Write(rest);
            if (!eom) continue;
            if (msgType == 0x06) { Attn = true; c.Eng?.Cancel(this); }
            if (!q.IsAddingCompleted) q.Add((msgType, msgStatus, msg.ToArray()));
            msg.SetLength(0); msgType = -1; complete = true;
        }
        return complete;
    }

    byte[] Smp(int flags, int len, uint seq)
    {
        var h = new byte[16 + len];
        h[0] = 0x53; h[1] = (byte)flags; h[2] = (byte)id; h[3] = (byte)(id >> 8);
        BitConverter.GetBytes(16 + len).CopyTo(h, 4);
        BitConverter.GetBytes(seq).CopyTo(h, 8);
        BitConverter.GetBytes(RecvSeq + 4).CopyTo(h, 12);
        return h;
    }

    public void Control(int flags) => c.Write(Smp(flags, 0, sendSeq));

    // Sends one message as TDS packets (each wrapped in SMP DATA under MARS, within the client's window).
    public void Send(byte[] data, int type = 0x04)
    {
        int max = c.PacketSize - 8, off = 0;
        do
        {
            int n = Math.Min(max, data.Length - off);
            bool last = off + n == data.Length;
            int hdr = mars ? 16 : 0;
            byte[] p;
            lock (this)
            {
                if (mars)
                {
                    while (sendSeq + 1 >= sendWnd && !closed && !c.Dead) Monitor.Wait(this, 1000);
                    if (closed || c.Dead) return;
                    p = Smp(0x08, n + 8, ++sendSeq);
                }
                else p = new byte[n + 8];
                p[hdr] = (byte)type; p[hdr + 1] = (byte)(last ? 1 : 0);
                p[hdr + 2] = (byte)((n + 8) >> 8); p[hdr + 3] = (byte)(n + 8);
                p[hdr + 4] = (byte)(c.Spid >> 8); p[hdr + 5] = (byte)c.Spid; p[hdr + 6] = ++pktId;
                Array.Copy(data, off, p, hdr + 8, n);
                c.Write(p);
            }
            off += n;
        } while (off < data.Length);
    }

    void Loop()
    {
        foreach (var (type, status, data) in q.GetConsumingEnumerable())
        {
            var w = new W();
            try
            {
                if ((status & 0x18) != 0 && c.Eng != null) c.Eng.Reset((status & 0x10) != 0);
                switch (type)
                {
                    case 0x10: Login(data); continue;
                    case 0x06: Attn = false; w.Done(0xFD, 0x20, 0, 0); break;
                    case 0x01: Batch(data, w); break;
                    case 0x03: Rpc(data, w); break;
                    case 0x0E: c.Eng.Tm(data, Headers(data), w); break;
                    // Bulk load (message type 0x07) is refused here with error 50000, whereas SQL
                    // Server accepts it.
                    default: throw new SqlError(50000, $"TDS message type {type} not supported.");
                }
            }
            catch (Exception e) when (e is not IOException)
            {
                if (e is not SqlError && e is not Npgsql.PostgresException) Console.Error.WriteLine(e);
                Engine.Fail(w, e, 0xFD);
            }
            w.Last();
            if (Attn && type != 0x06) continue; // cancelled: the attention's own DONE follows
            try { Send(w.Bytes); } catch (IOException) { }
        }
    }

    static int Headers(byte[] d) => d.Length >= 4 ? BitConverter.ToInt32(d, 0) : 0; // ALL_HEADERS total length

    void Login(byte[] d)
    {
        int U(int o) => d[o] | d[o + 1] << 8;
        string Str(int at) => Encoding.Unicode.GetString(d, U(at), U(at + 2) * 2);
        // Only the packet size and database name are read from LOGIN7. The user name and password
        // are never checked, so every login succeeds once Engine is created. SQL Server instead
        // refuses bad credentials with error 18456.
        int size = Math.Clamp(BitConverter.ToInt32(d, 8), 512, 32767);
        // Any database name is echoed back in the ENVCHANGE. SQL Server instead fails the login
        // with error 4060 when the database does not exist.
        string db = Str(68); if (db == "") db = "master";
        var w = new W();
        try { c.Eng = new Engine(); }
        catch (Exception e)
        {
            w.Error(4060, $"Cannot open database \"{db}\" requested by the login. {e.Message}", 11);
            w.Done(0xFD, 0x02, 0, 0); Send(w.Bytes); return;
        }
        w.Env(1, W.BV(db), W.BV("master"));
        w.Env(7, W.BB(W.Collation), [0]);
        w.Env(2, W.BV("us_english"), [0]);
        const string name = "Microsoft SQL Server";
        w.B(0xAD); w.U16(1 + 4 + 1 + name.Length * 2 + 4); w.B(1); w.Raw([0x74, 0, 0, 4]); w.BStr(name); w.Raw([11, 0, 0x08, 0x34]);
        w.Env(4, W.BV(size.ToString()), W.BV(c.PacketSize.ToString()));
        w.Done(0xFD, 0, 0, 0);
        Send(w.Bytes);
        c.PacketSize = size;
    }

    void Batch(byte[] d, W w)
    {
        int o = Headers(d);
        string sql = Encoding.Unicode.GetString(d, o, d.Length - o);
        c.Eng.Request(this, w, 0xFD, () => c.Eng.Batch(sql, new(StringComparer.OrdinalIgnoreCase), w, false));
    }

    void Rpc(byte[] d, W w)
    {
        int o = Headers(d);
        while (o < d.Length)
        {
            int nl = d[o] | d[o + 1] << 8; o += 2;
            string name = null; int procId = 0;
            if (nl == 0xFFFF) { procId = d[o] | d[o + 1] << 8; o += 2; }
            else { name = Encoding.Unicode.GetString(d, o, nl * 2); o += nl * 2; }
            o += 2; // option flags
            var list = new List<(string name, P p)>();
            while (o < d.Length && d[o] is not (0x80 or 0xFE or 0xFF)) list.Add(Param(d, ref o));
            bool more = o < d.Length;
            if (more) o++;
            var ps = new Dictionary<string, P>(StringComparer.OrdinalIgnoreCase);
            // Only sp_executesql, given by name or by proc id 10, and procedures called by name
            // are run. Every other proc id, such as sp_prepexec, is refused with error 2812,
            // whereas SQL Server runs those built-in procedures by id.
            bool exec = procId == 10 || (name != null && name.Trim('[', ']').EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase));
            if (exec && list.Count == 0) throw new SqlError(201, "Procedure sp_executesql expects parameter '@stmt'.");
            foreach (var (n, p) in exec ? list.Skip(2) : list) ps[n] = p;
            bool ok = c.Eng.Request(this, w, 0xFE, () =>
            {
                if (exec) c.Eng.Batch((string)list[0].p.V, ps, w, true);
                else if (procId != 0) throw new SqlError(2812, $"Stored procedure id {procId} is not supported.");
                else c.Eng.Proc(name, ps, w);
            });
            if (ok) { w.B(0x79); w.U32(0); w.Done(0xFE, more ? 1 : 0, 0, 0); }
        }
    }

    static readonly DateTime D0 = new(1, 1, 1), D1900 = new(1900, 1, 1);

    // One RPC parameter: name, status, TYPE_INFO, value.
    static (string, P) Param(byte[] d, ref int o)
    {
        int nl = d[o++];
        string name = Encoding.Unicode.GetString(d, o, nl * 2).TrimStart('@'); o += nl * 2 + 1;
        int t = d[o++], size = 0, scale = 0;
        switch (t)
        {
            case 0x1F: return (name, new P(null, NpgsqlDbType.Text));
            case 0x30 or 0x32 or 0x34 or 0x38 or 0x7F or 0x3B or 0x3E or 0x3A or 0x3D or 0x3C or 0x7A:
                (t, size) = t switch
                {
                    0x30 => (0x26, 1), 0x34 => (0x26, 2), 0x38 => (0x26, 4), 0x7F => (0x26, 8), 0x32 => (0x68, 1), 0x3B => (0x6D, 4),
                    0x3E => (0x6D, 8), 0x3A => (0x6F, 4), 0x3D => (0x6F, 8), 0x3C => (0x6E, 8), _ => (0x6E, 4)
                };
                return (name, Fixed(t, size, size, d, ref o, 0));
            case 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24:
                size = d[o++]; return (name, Fixed(t, size, d[o++], d, ref o, 0));
            case 0x6A or 0x6C or 0x37 or 0x3F:
                o += 2; scale = d[o++]; return (name, Fixed(0x6A, 17, d[o++], d, ref o, scale));
            case 0x28: return (name, Fixed(t, 3, d[o++], d, ref o, 0));
            case 0x29 or 0x2A or 0x2B: scale = d[o++]; return (name, Fixed(t, 0, d[o++], d, ref o, scale));
            case 0xA5 or 0xA7 or 0xAD or 0xAF or 0xE7 or 0xEF:
                {
                    int max = d[o] | d[o + 1] << 8; o += 2;
                    bool chr = t is not (0xA5 or 0xAD);
                    if (chr) o += 5;
                    byte[] v = null;
                    if (max == 0xFFFF)
                    {
                        long total = BitConverter.ToInt64(d, o); o += 8;
                        if (total != -1)
                        {
                            var ms = new MemoryStream();
                            for (int cl; (cl = BitConverter.ToInt32(d, o)) != 0; o += cl) { o += 4; ms.Write(d, o, cl); }
                            o += 4; v = ms.ToArray();
                        }
                    }
                    else
                    {
                        int n = d[o] | d[o + 1] << 8; o += 2;
                        if (n != 0xFFFF) { v = d[o..(o + n)]; o += n; }
                    }
                    if (!chr) return (name, new P(v, NpgsqlDbType.Bytea));
                    string s = v == null ? null : t is 0xE7 or 0xEF ? Encoding.Unicode.GetString(v) : Encoding.Latin1.GetString(v);
                    return (name, new P(s, NpgsqlDbType.Citext));
                }
            case 0x22 or 0x23 or 0x63: // image, text, ntext: 4-byte lengths (SqlClient sends a long @stmt as ntext)
                {
                    o += 4; if (t != 0x22) o += 5;
                    int n = BitConverter.ToInt32(d, o); o += 4;
                    byte[] v = n < 0 ? null : d[o..(o + n)]; if (n > 0) o += n;
                    if (t == 0x22) return (name, new P(v, NpgsqlDbType.Bytea));
                    return (name, new P(v == null ? null : t == 0x63 ? Encoding.Unicode.GetString(v) : Encoding.Latin1.GetString(v), NpgsqlDbType.Citext));
                }
            default: throw new SqlError(8016, $"Parameter @{name}: TDS type 0x{t:X2} is not supported.");
        }
    }

    static P Fixed(int t, int size, int n, byte[] d, ref int o, int scale)
    {
        var b = d[o..(o + n)]; o += n;
        bool nul = n == 0;
        long I(int a, int len) { long v = 0; for (int i = len - 1; i >= 0; i--) v = v << 8 | b[a + i]; return v; }
        TimeSpan Time(int len) => TimeSpan.FromTicks(I(0, len) * (long)Math.Pow(10, 7 - scale));
        switch (t)
        {
            case 0x26:
                return size switch
                {
                    1 or 2 => new P(nul ? null : (short)I(0, n), NpgsqlDbType.Smallint),
                    4 => new P(nul ? null : (int)I(0, 4), NpgsqlDbType.Integer),
                    _ => new P(nul ? null : I(0, 8), NpgsqlDbType.Bigint)
                };
            case 0x68: return new P(nul ? null : b[0] != 0, NpgsqlDbType.Boolean);
            case 0x6D: return size == 4 ? new P(nul ? null : BitConverter.ToSingle(b), NpgsqlDbType.Real) : new P(nul ? null : BitConverter.ToDouble(b), NpgsqlDbType.Double);
            case 0x6E: return new P(nul ? null : (n == 4 ? (int)I(0, 4) : ((long)(int)I(0, 4) << 32 | I(4, 4))) / 10000m, NpgsqlDbType.Numeric);
            case 0x6F:
                return new P(nul ? null : n == 4 ? D1900.AddDays(I(0, 2)).AddMinutes(I(2, 2))
                    : D1900.AddDays((int)I(0, 4)).AddTicks((long)Math.Round((uint)I(4, 4) * (10000000m / 300m))), NpgsqlDbType.Timestamp);
            case 0x24: return new P(nul ? null : new Guid(b), NpgsqlDbType.Uuid);
            case 0x6A:
                if (nul) return new P(null, NpgsqlDbType.Numeric);
                int lo = (int)I(1, 4), mid = n > 5 ? (int)I(5, 4) : 0, hi = n > 9 ? (int)I(9, 4) : 0;
                return new P(new decimal(lo, mid, hi, b[0] == 0, (byte)scale), NpgsqlDbType.Numeric);
            case 0x28: return new P(nul ? null : D0.AddDays(I(0, 3)), NpgsqlDbType.Date);
            case 0x29: return new P(nul ? null : Time(n), NpgsqlDbType.Time);
            case 0x2A: return new P(nul ? null : D0.AddDays(I(n - 3, 3)).Add(Time(n - 3)), NpgsqlDbType.Timestamp);
            default: // 0x2B datetimeoffset: UTC date/time + offset minutes
                if (nul) return new P(null, NpgsqlDbType.TimestampTz);
                return new P(DateTime.SpecifyKind(D0.AddDays(I(n - 5, 3)).Add(Time(n - 5)), DateTimeKind.Utc), NpgsqlDbType.TimestampTz);
        }
    }
}
