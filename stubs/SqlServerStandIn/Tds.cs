// Stand-in for SQL Server, used because SQL Server can't be had on this machine: the TDS 7.4 side
// of one client connection. It answers PRELOGIN (encryption not supported, so no TLS), LOGIN7,
// SQL batches and sp_executesql RPCs, and writes the engine's results back as TDS tokens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    class Tds
    {
        const int PacketSize = 4096;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        static readonly DateTime Day0 = new DateTime(1900, 1, 1);
        readonly Stream s;
        readonly Engine E;

        public Tds(Stream stream, Engine engine)
        {
            s = stream;
            E = engine;
        }

        public void Serve()
        {
            for (byte[] m; (m = Read(out byte type)) != null;)
            {
                var o = new MemoryStream();
                var w = new BinaryWriter(o, Encoding.Unicode);
                if (type == 0x12) Prelogin(w);
                else if (type == 0x10) Login(w, m);
                else if (type == 0x01) // SQL batch: ALL_HEADERS (its length first), then the text
                {
                    int p = BitConverter.ToInt32(m, 0);
                    Reply(w, E.Run(Encoding.Unicode.GetString(m, p, m.Length - p), null), false);
                }
                else if (type == 0x03) Rpc(w, m);
                else if (type == 0x06) Done(w, 0xFD, 0x20, 0, 0); // attention: acknowledged
                else Reply(w, new List<Res> { new Res { Err = "The stand-in does not take TDS messages of type " + type + "." } }, false);
                w.Flush();
                Send(o.ToArray());
            }
        }

        // ---- packets ----

        /// <summary>Reads one message, joining its packets up to the one marked end of message.</summary>
        byte[] Read(out byte type)
        {
            var m = new MemoryStream();
            var h = new byte[8];
            for (type = 0; Fill(h);)
            {
                type = h[0];
                var b = new byte[(h[2] << 8 | h[3]) - 8];
                if (!Fill(b)) break;
                m.Write(b, 0, b.Length);
                if ((h[1] & 1) != 0) return m.ToArray();
            }
            return null;
        }

        bool Fill(byte[] b)
        {
            for (int o = 0, k; o < b.Length; o += k)
                if ((k = s.Read(b, o, b.Length - o)) <= 0) return false;
            return true;
        }

        void Send(byte[] p)
        {
            for (int o = 0, id = 1; ; o += PacketSize - 8, id++)
            {
                int n = Math.Min(PacketSize - 8, p.Length - o);
                bool last = o + n >= p.Length;
                s.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id, 0 }, 0, 8);
                s.Write(p, o, n);
                if (last) break;
            }
            s.Flush();
        }

        // ---- login ----

        void Prelogin(BinaryWriter w)
        {
            // VERSION, ENCRYPTION = NOT_SUP, INSTOPT, MARS off; offsets and lengths are big-endian.
            byte[] ids = { 0, 1, 2, 4 };
            byte[][] data = { new byte[] { 12, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            int off = ids.Length * 5 + 1;
            for (int i = 0; i < ids.Length; off += data[i++].Length)
                w.Write(new byte[] { ids[i], (byte)(off >> 8), (byte)off, 0, (byte)data[i].Length });
            w.Write((byte)0xFF);
            foreach (var d in data) w.Write(d);
        }

        void Login(BinaryWriter w, byte[] m)
        {
            // Only the database name is read from LOGIN7. The user name and password are not
            // checked and any database name is accepted, whereas SQL Server rejects a failed login
            // or an unknown database.
            string db = Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 68), BitConverter.ToUInt16(m, 70) * 2);
            Token(w, 0xAD, b =>
            {
                b.Write((byte)1);
                b.Write(new byte[] { 0x74, 0, 0, 4 });
                BVar(b, "SqlServerStandIn");
                b.Write(new byte[] { 12, 0, 0x07, 0xD0 });
            });
            Env(w, 1, Bv(db == "" ? "master" : db), Bv("master"));
            Env(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
            Env(w, 4, Bv(PacketSize.ToString()), Bv(PacketSize.ToString()));
            Done(w, 0xFD, 0, 0, 0);
        }

        static byte[] Bv(string t) => new[] { (byte)t.Length }.Concat(Encoding.Unicode.GetBytes(t)).ToArray();

        static void BVar(BinaryWriter w, string t) => w.Write(Bv(t));

        static void Env(BinaryWriter w, byte type, byte[] now, byte[] old) =>
            Token(w, 0xE3, b => { b.Write(type); b.Write(now); b.Write(old); });

        /// <summary>Writes a token whose body has a USHORT length in front.</summary>
        static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
        {
            var m = new MemoryStream();
            var b = new BinaryWriter(m);
            body(b);
            b.Flush();
            w.Write(token);
            w.Write((ushort)m.Length);
            w.Write(m.ToArray());
        }

        static void Done(BinaryWriter w, byte token, int status, int cmd, long count)
        {
            w.Write(token);
            w.Write((ushort)status);
            w.Write((ushort)cmd);
            w.Write(count);
        }

        // ---- requests ----

        void Rpc(BinaryWriter w, byte[] m)
        {
            int p = BitConverter.ToInt32(m, 0), n = BitConverter.ToUInt16(m, p);
            p += 2;
            string proc = n == 0xFFFF ? (BitConverter.ToUInt16(m, p) == 10 ? "sp_executesql" : "") : Encoding.Unicode.GetString(m, p, n * 2);
            p += (n == 0xFFFF ? 2 : n * 2) + 2; // the name or id, then the option flags
            var args = new List<KeyValuePair<string, Var>>();
            while (p < m.Length && m[p] != 0xFF)
            {
                n = m[p++];
                string name = Encoding.Unicode.GetString(m, p, n * 2);
                p += n * 2 + 1; // the name, then the status flags
                args.Add(new KeyValuePair<string, Var>(name.StartsWith("@") ? name : "@" + name, Value(m, ref p)));
            }
            if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || args.Count == 0 || !(args[0].Value.V is string sql))
            {
                Reply(w, new List<Res> { new Res { Err = "The stand-in runs only sp_executesql." } }, true);
                return;
            }
            var pars = new Dictionary<string, Var>();
            // The second argument, the parameter declaration string, is skipped, so each parameter
            // keeps the type it was sent with. OUTPUT parameters are never sent back, unlike in
            // SQL Server.
            foreach (var a in args.Skip(2)) pars[a.Key.ToLowerInvariant()] = a.Value;
            Reply(w, E.Run(sql, pars), true);
        }

        /// <summary>Reads one parameter's TYPE_INFO and value.</summary>
        static Var Value(byte[] m, ref int p)
        {
            byte type = m[p++];
            int n;
            switch (type)
            {
                case 0x26: // INTN
                    p++;
                    n = m[p++];
                    p += n;
                    return new Var { Type = "int", V = n == 0 ? null : (object)(n == 1 ? m[p - 1] : n == 2 ? BitConverter.ToInt16(m, p - 2) : n == 4 ? BitConverter.ToInt32(m, p - 4) : BitConverter.ToInt64(m, p - 8)) };
                case 0x68: // BITN
                    p++;
                    n = m[p++];
                    p += n;
                    return new Var { Type = "bit", V = n == 0 ? null : (object)(m[p - 1] != 0) };
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                    {
                        byte scale = m[p + 2];
                        p += 3;
                        n = m[p++];
                        p += n;
                        if (n == 0) return new Var { Type = "decimal" };
                        var b = new byte[16];
                        Array.Copy(m, p - n + 1, b, 0, n - 1);
                        return new Var { Type = "decimal", V = new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), m[p - n] == 0, scale) };
                    }
                case 0x6D: // FLTN
                    p++;
                    n = m[p++];
                    p += n;
                    return new Var { Type = "float", V = n == 0 ? null : n == 4 ? (object)BitConverter.ToSingle(m, p - 4) : BitConverter.ToDouble(m, p - 8) };
                case 0x6F: // DATETIMEN
                    p++;
                    n = m[p++];
                    p += n;
                    return new Var { Type = "datetime", V = n == 0 ? null : n == 4
                        ? (object)Day0.AddDays(BitConverter.ToUInt16(m, p - 4)).AddMinutes(BitConverter.ToUInt16(m, p - 2))
                        : Day0.AddDays(BitConverter.ToInt32(m, p - 8)).AddTicks(BitConverter.ToUInt32(m, p - 4) * 100000L / 3) };
                case 0x2A: // DATETIME2N
                    {
                        int scale = m[p++];
                        n = m[p++];
                        p += n;
                        if (n == 0) return new Var { Type = "datetime" };
                        long time = 0, days = m[p - 3] | m[p - 2] << 8 | m[p - 1] << 16;
                        for (int k = n - 4; k >= 0; k--) time = time << 8 | m[p - n + k];
                        for (; scale < 7; scale++) time *= 10;
                        return new Var { Type = "datetime", V = new DateTime(1, 1, 1).AddDays(days).AddTicks(time) };
                    }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // VARCHAR
                case 0xAF: // CHAR
                    {
                        // Narrow VARCHAR and CHAR values are read as UTF-8 here. SQL Server reads
                        // them in the code page of the collation sent with them.
                        var enc = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.UTF8;
                        int max = BitConverter.ToUInt16(m, p);
                        p += 7; // max length and collation
                        if (max != 0xFFFF)
                        {
                            n = BitConverter.ToUInt16(m, p);
                            p += 2;
                            if (n == 0xFFFF) return new Var { Type = "nvarchar" };
                            p += n;
                            return new Var { Type = "nvarchar", V = enc.GetString(m, p - n, n) };
                        }
                        long total = BitConverter.ToInt64(m, p); // PLP: chunks until a zero length
                        p += 8;
                        if (total == -1) return new Var { Type = "nvarchar" };
                        var text = new MemoryStream();
                        for (; (n = BitConverter.ToInt32(m, p)) != 0; p += n) text.Write(m, p += 4, n);
                        p += 4;
                        return new Var { Type = "nvarchar", V = enc.GetString(text.ToArray()) };
                    }
                case 0x63: // NTEXT
                case 0x23: // TEXT
                    {
                        p += 9; // max length and collation
                        n = BitConverter.ToInt32(m, p);
                        p += 4;
                        if (n == -1) return new Var { Type = "nvarchar" };
                        p += n;
                        return new Var { Type = "nvarchar", V = (type == 0x63 ? Encoding.Unicode : Encoding.UTF8).GetString(m, p - n, n) };
                    }
            }
            throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
        }

        // ---- results ----

        /// <summary>Statement results, each closed by DONE (a batch) or DONEINPROC (an RPC), then the final token.</summary>
        void Reply(BinaryWriter w, List<Res> results, bool rpc)
        {
            bool failed = false;
            foreach (var r in results)
            {
                if (r.Err != null)
                {
                    failed = true;
                    Token(w, 0xAA, b =>
                    {
                        b.Write(50000);
                        b.Write((byte)1);
                        b.Write((byte)16);
                        b.Write((ushort)r.Err.Length);
                        b.Write(Encoding.Unicode.GetBytes(r.Err));
                        BVar(b, "SqlServerStandIn");
                        BVar(b, "");
                        b.Write(1);
                    });
                    continue;
                }
                if (r.Names != null) Rows(w, r);
                Done(w, rpc ? (byte)0xFF : (byte)0xFD, 0x11, r.Cmd, r.Count); // MORE | COUNT
            }
            if (rpc)
            {
                w.Write((byte)0x79); // RETURNSTATUS
                w.Write(failed ? -6 : 0);
            }
            Done(w, rpc ? (byte)0xFE : (byte)0xFD, failed ? 2 : 0, 0, 0);
        }

        /// <summary>How a column goes out. K: b bit, i int of N bytes, d decimal of scale N, r real, f float, t datetime, s nvarchar, m nvarchar(max).</summary>
        struct Col
        {
            public char K;
            public int N;
        }

        /// <summary>A column's type from all its values: one .NET type gives its own SQL type; numbers mixed
        /// give decimal, or float when one is floating; anything else mixed, or nothing but NULL, gives nvarchar.</summary>
        static Col Kind(Res r, int c)
        {
            // Column types come from the values in the rows, not from the declared columns as in
            // SQL Server. So a result with no rows, or only NULLs, sends every column as nvarchar,
            // and the same query can give different types on different runs.
            int mask = 0, width = 1, scale = 0;
            foreach (var row in r.Rows)
                switch (row[c])
                {
                    case null: break;
                    case bool _: mask |= 1; break;
                    case byte _: mask |= 2; break;
                    case short _: mask |= 2; width = Math.Max(width, 2); break;
                    case int _: mask |= 2; width = Math.Max(width, 4); break;
                    case long l: mask |= 2; width = Math.Max(width, l >= int.MinValue && l <= int.MaxValue ? 4 : 8); break;
                    case decimal d: mask |= 4; scale = Math.Max(scale, decimal.GetBits(d)[3] >> 16 & 0xFF); break;
                    case float _: mask |= 8; break;
                    case double _: mask |= 16; break;
                    case DateTime _: mask |= 32; break;
                    default: mask |= 64; break;
                }
            var decl = Regex.Match(r.Decl[c] ?? "", @"^(decimal|numeric)\(\s*\d+\s*,\s*(\d+)\s*\)", RegexOptions.IgnoreCase);
            if (decl.Success) scale = int.Parse(decl.Groups[2].Value);
            switch (mask)
            {
                case 1: return new Col { K = 'b' };
                case 2: return new Col { K = 'i', N = width };
                case 8: return new Col { K = 'r' };
                case 16: return new Col { K = 'f' };
                case 32: return new Col { K = 't' };
            }
            if (mask != 0 && (mask & ~30) == 0) return new Col { K = (mask & 24) != 0 ? 'f' : 'd', N = scale };
            bool max = r.Rows.Any(row => row[c] != null && Engine.Str(row[c]).Length > 4000);
            return new Col { K = max ? 'm' : 's' };
        }

        static void Rows(BinaryWriter w, Res r)
        {
            var cols = Enumerable.Range(0, r.Names.Length).Select(c => Kind(r, c)).ToArray();
            w.Write((byte)0x81); // COLMETADATA
            w.Write((ushort)cols.Length);
            for (int c = 0; c < cols.Length; c++)
            {
                w.Write(0); // user type
                // Every column is sent as nullable. SQL Server sends each column's declared
                // nullability.
                w.Write((ushort)1); // nullable
                switch (cols[c].K)
                {
                    case 'b': w.Write(new byte[] { 0x68, 1 }); break;
                    case 'i': w.Write(new byte[] { 0x26, (byte)cols[c].N }); break;
                    case 'd': w.Write(new byte[] { 0x6A, 17, 38, (byte)cols[c].N }); break;
                    case 'r': w.Write(new byte[] { 0x6D, 4 }); break;
                    case 'f': w.Write(new byte[] { 0x6D, 8 }); break;
                    case 't': w.Write(new byte[] { 0x6F, 8 }); break;
                    default:
                        w.Write((byte)0xE7);
                        w.Write((ushort)(cols[c].K == 'm' ? 0xFFFF : 8000));
                        w.Write(Collation);
                        break;
                }
                // SQLite names an expression without alias by its text; SQL Server leaves it unnamed.
                string name = r.Names[c];
                BVar(w, name.Length <= 128 && Regex.IsMatch(name, @"^[\p{L}_@#][\p{L}\p{N}_@#$]*$") ? name : "");
            }
            foreach (var row in r.Rows)
            {
                w.Write((byte)0xD1); // ROW
                for (int c = 0; c < cols.Length; c++) Cell(w, cols[c], row[c]);
            }
        }

        static void Cell(BinaryWriter w, Col col, object v)
        {
            if (v == null)
            {
                if (col.K == 'm') w.Write(ulong.MaxValue);
                else if (col.K == 's') w.Write((ushort)0xFFFF);
                else w.Write((byte)0);
                return;
            }
            switch (col.K)
            {
                case 'b':
                    w.Write((byte)1);
                    w.Write((byte)(Convert.ToBoolean(v) ? 1 : 0));
                    break;
                case 'i':
                    long l = Convert.ToInt64(v);
                    w.Write((byte)col.N);
                    if (col.N == 1) w.Write((byte)l);
                    else if (col.N == 2) w.Write((short)l);
                    else if (col.N == 4) w.Write((int)l);
                    else w.Write(l);
                    break;
                case 'd':
                    decimal d = Convert.ToDecimal(v, CultureInfo.InvariantCulture), scaled = Math.Abs(d);
                    for (int k = 0; k < col.N; k++) scaled *= 10;
                    int[] bits = decimal.GetBits(decimal.Truncate(scaled + 0.5m));
                    w.Write((byte)17);
                    w.Write((byte)(d < 0 ? 0 : 1));
                    w.Write(bits[0]);
                    w.Write(bits[1]);
                    w.Write(bits[2]);
                    w.Write(0);
                    break;
                case 'r':
                    w.Write((byte)4);
                    w.Write(Convert.ToSingle(v));
                    break;
                case 'f':
                    w.Write((byte)8);
                    w.Write(Convert.ToDouble(v));
                    break;
                case 't':
                    var t = (DateTime)v;
                    w.Write((byte)8);
                    w.Write((t.Date - Day0).Days);
                    w.Write((uint)(t.TimeOfDay.Ticks * 3 / 100000));
                    break;
                default:
                    byte[] text = Encoding.Unicode.GetBytes(Engine.Str(v));
                    if (col.K == 's') w.Write((ushort)text.Length);
                    else
                    {
                        w.Write((long)text.Length);
                        if (text.Length > 0) w.Write(text.Length);
                    }
                    w.Write(text);
                    if (col.K == 'm') w.Write(0);
                    break;
            }
        }
    }
}
