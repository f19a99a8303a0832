// Stand-in for SQL Server, used because SQL Server can't be had on this machine: the T-SQL side.
// A batch is cut into tokens; control flow (IF/ELSE, BEGIN...END, TRY/CATCH, DECLARE, SET,
// transactions, EXEC of stored procedures) runs here, and each query, translated token by token
// into SQLite's dialect, runs on one SQLite database through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>A token. K: 'w' word, 'q' [quoted] name, 'v' @variable, 's' string, 'n' number, 'o' operator.</summary>
    class Tok
    {
        public char K;
        public string T;
        public int Pos;
        public string L => T.ToLowerInvariant();
    }

    /// <summary>A variable or parameter: its value and its T-SQL type name (lower case, no size).</summary>
    class Var
    {
        public object V;
        public string Type;
    }

    /// <summary>What a statement gives back: a result set (Names set), a row count (Cmd set), or an error.</summary>
    class Res
    {
        public string[] Names, Decl;
        public List<object[]> Rows;
        public int Cmd;
        public long Count;
        public string Err;
    }

    class SqlFail : Exception
    {
        public SqlFail(string message) : base(message) { }
    }

    /// <summary>The database: one SQLite connection, used by one batch at a time.</summary>
    class Engine
    {
        public const string Fmt = "yyyy-MM-dd HH:mm:ss";
        public readonly SqliteConnection Db;
        public int Tran;

        public Engine(string file)
        {
            Db = new SqliteConnection("Data Source=" + file);
            Db.Open();
        }

        /// <summary>Runs the schema and seed scripts, split on GO lines, when the database has no table yet.</summary>
        public void Init(params string[] scripts)
        {
            bool empty = Raw("select count(*) from sqlite_master where type='table'").Equals(0L);
            Raw("create table if not exists __procs(name text primary key collate nocase, body text)");
            if (!empty) return;
            foreach (string file in scripts.Where(f => f != null))
                foreach (string part in Regex.Split(File.ReadAllText(file), @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    var err = part.Trim() == "" ? null : Run(part, null).FirstOrDefault(r => r.Err != null);
                    if (err != null) throw new Exception(file + ": " + err.Err);
                }
        }

        /// <summary>Runs one batch with the given parameters; an error ends it and comes last in the list.</summary>
        public List<Res> Run(string sql, Dictionary<string, Var> pars)
        {
            var output = new List<Res>();
            lock (this)
            {
                // Any failure ends the whole batch, and the statements after it do not run. SQL
                // Server, for many errors such as a constraint violation, ends only the failing
                // statement and goes on with the batch.
                try
                {
                    var b = new Batch(this, sql, pars ?? new Dictionary<string, Var>(), output);
                    b.Range(0, b.T.Count);
                }
                catch (Exception ex)
                {
                    output.Add(new Res { Err = Message(ex) });
                }
                // A transaction still open when the batch ends is rolled back here. SQL Server
                // leaves it open on the connection for the next batch.
                if (Tran > 0) EndTran("rollback");
            }
            return output;
        }

        object Raw(string sql)
        {
            using (var c = new SqliteCommand(sql, Db)) return c.ExecuteScalar();
        }

        public void EndTran(string how)
        {
            Tran = 0;
            try { Raw(how); }
            catch (SqliteException) { } // SQLite may have ended it already
        }

        public static string Message(Exception ex) =>
            string.Join(" ", ex.Message.Split('\r', '\n').Where(s => s != "" && s != "SQLite error"));

        public static string Str(object v) =>
            v is DateTime d ? d.ToString(Fmt, CultureInfo.InvariantCulture)
            : v is bool b ? (b ? "1" : "0")
            : Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    /// <summary>One batch (or one procedure body) being run: its tokens, variables and error state.</summary>
    class Batch
    {
        static readonly HashSet<string> Starts = new HashSet<string> {
            "select", "insert", "update", "delete", "declare", "set", "if", "begin", "commit", "rollback",
            "print", "exec", "execute", "create", "end", "else" };
        static readonly HashSet<string> ChainEnds = new HashSet<string> {
            "and", "or", "not", "when", "then", "else", "end", "from", "where", "like", "as", "between", "in", "is",
            "on", "by", ",", "=", "<", ">", "<=", ">=", "<>", "!=", ";" };

        readonly Engine E;
        readonly string Src;
        public readonly List<Tok> T;
        readonly Dictionary<string, Var> V;
        readonly List<Res> Out;
        readonly HashSet<string> used = new HashSet<string>();
        int lastError, errNum;
        string errMsg = "";
        long rowCount;

        public Batch(Engine e, string src, Dictionary<string, Var> vars, List<Res> output)
        {
            E = e; Src = src; V = vars; Out = output;
            T = Lex(src);
        }

        static List<Tok> Lex(string s)
        {
            var r = new List<Tok>();
            char At(int k) => k < s.Length ? s[k] : '\0';
            for (int i = 0; i < s.Length;)
            {
                char c = s[i];
                int st = i;
                char kind = 'o';
                string text = null;
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && At(i + 1) == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
                if (c == '/' && At(i + 1) == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? s.Length : e + 2; continue; }
                if (c == '\'' || ((c == 'N' || c == 'n') && At(i + 1) == '\''))
                {
                    var sb = new StringBuilder();
                    for (i += c == '\'' ? 1 : 2; i < s.Length; i++)
                    {
                        if (s[i] != '\'') sb.Append(s[i]);
                        else if (At(i + 1) == '\'') sb.Append(s[i++]);
                        else { i++; break; }
                    }
                    kind = 's'; text = sb.ToString();
                }
                else if (c == '[' || c == '"')
                {
                    int e = s.IndexOf(c == '[' ? ']' : '"', i + 1);
                    if (e < 0) e = s.Length;
                    kind = 'q'; text = s.Substring(i + 1, e - i - 1); i = e + 1;
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(i + 1))))
                {
                    while (char.IsDigit(At(i)) || At(i) == '.') i++;
                    kind = 'n';
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    for (i++; char.IsLetterOrDigit(At(i)) || "_@#$".IndexOf(At(i)) >= 0; i++) { }
                    kind = c == '@' ? 'v' : 'w';
                }
                else i += Array.IndexOf(new[] { "<=", ">=", "<>", "!=" }, s.Substring(i, Math.Min(2, s.Length - i))) >= 0 ? 2 : 1;
                r.Add(new Tok { K = kind, T = text ?? s.Substring(st, i - st), Pos = st });
            }
            return r;
        }

        // ---- token helpers ----

        public bool Is(int i, string s) => i < T.Count && (T[i].K == 'w' || T[i].K == 'o') && string.Equals(T[i].T, s, StringComparison.OrdinalIgnoreCase);

        string L(int i) => i < T.Count ? T[i].L : throw new SqlFail("Incorrect syntax near the end of the batch.");

        int Close(int i)
        {
            for (int d = 0; i < T.Count; i++)
                if (Is(i, "(")) d++;
                else if (Is(i, ")") && --d == 0) return i;
            throw new SqlFail("Incorrect syntax: ')' expected.");
        }

        /// <summary>The [start, end) ranges of the comma-separated items of a range, at paren depth 0.</summary>
        List<int[]> Split(int a, int b)
        {
            var r = new List<int[]>();
            for (int i = a, d = 0; i <= b; i++)
            {
                if (i == b || (d == 0 && Is(i, ","))) { r.Add(new[] { a, i }); a = i + 1; }
                else if (Is(i, "(")) d++;
                else if (Is(i, ")")) d--;
            }
            return r;
        }

        // ---- statement boundaries ----

        /// <summary>Where a simple statement that began with keyword kw ends: the next statement keyword at depth 0.</summary>
        int End(int j, string kw)
        {
            int depth = 0, cases = 0;
            bool set = kw != "update", select = kw == "insert";
            for (; j < T.Count; j++)
            {
                var t = T[j];
                if (t.K == 'o')
                {
                    if (t.T == "(") depth++;
                    else if (t.T == ")") depth--;
                    else if (t.T == ";" && depth == 0) return j;
                    continue;
                }
                if (t.K != 'w' || depth > 0) continue;
                string w = t.L;
                if (w == "case") cases++;
                else if (w == "end" && cases > 0) cases--;
                else if (w == "else" && cases > 0) { }
                else if (w == "set" && !set) set = true;
                else if (w == "values") select = false;
                else if (w == "select" && (select || Is(j - 1, "union") || Is(j - 1, "all") || Is(j - 1, "except") || Is(j - 1, "intersect"))) select = false;
                else if (Starts.Contains(w)) return j;
            }
            return j;
        }

        int TranName(int j) => j < T.Count && (T[j].K == 'w' || T[j].K == 'q') && !Starts.Contains(T[j].L) ? j + 1 : j;

        /// <summary>The index just past the statement at i, compound statements included.</summary>
        int Skip(int i)
        {
            string w = L(i);
            if (w == ";") return i + 1;
            if (w == "begin")
            {
                if (Is(i + 1, "tran") || Is(i + 1, "transaction")) return TranName(i + 2);
                string kind = Is(i + 1, "try") || Is(i + 1, "catch") ? L(i + 1) : null;
                int j = kind == null ? i + 1 : i + 2;
                while (!(Is(j, "end") && (kind == null || Is(j + 1, kind)))) j = Skip(j);
                return kind == null ? j + 1 : j + 2;
            }
            if (w == "if")
            {
                int j = Skip(End(i + 1, "if")), k = j;
                while (Is(k, ";")) k++;
                return Is(k, "else") ? Skip(k + 1) : j;
            }
            if (w == "commit" || w == "rollback") return TranName(Is(i + 1, "tran") || Is(i + 1, "transaction") ? i + 2 : i + 1);
            if (w == "create" && (Is(i + 1, "procedure") || Is(i + 1, "proc"))) return T.Count;
            if (w == "end" || w == "else") throw new SqlFail("Incorrect syntax near '" + T[i].T + "'.");
            return End(i + 1, w);
        }

        // ---- running statements ----

        public void Range(int a, int b)
        {
            while (a < b) a = Stmt(a);
        }

        int Stmt(int i)
        {
            int e = Skip(i);
            switch (L(i))
            {
                case "begin":
                    if (Is(i + 1, "tran") || Is(i + 1, "transaction"))
                    {
                        if (E.Tran++ == 0) NonQuery("begin");
                    }
                    else if (Is(i + 1, "try"))
                    {
                        if (!(Is(e, "begin") && Is(e + 1, "catch"))) throw new SqlFail("Incorrect syntax: BEGIN CATCH expected after END TRY.");
                        int ce = Skip(e);
                        try { Range(i + 2, e - 2); }
                        catch (Exception ex)
                        {
                            // ERROR_NUMBER() and @@ERROR give 50000 for every caught error here.
                            // SQL Server gives the number of the error that was actually raised.
                            errNum = lastError = 50000;
                            errMsg = Engine.Message(ex);
                            Range(e + 2, ce - 2);
                        }
                        e = ce;
                    }
                    else if (!Is(i + 1, "catch")) Range(i + 1, e - 1);
                    break;
                case "if":
                    {
                        int c = End(i + 1, "if"), j = Skip(c), k = j;
                        while (Is(k, ";")) k++;
                        if (Convert.ToInt64(Scalar("case when " + Expr(i + 1, c) + " then 1 else 0 end")) == 1) Range(c, j);
                        else if (Is(k, "else")) Range(k + 1, e);
                        break;
                    }
                // COMMIT or ROLLBACK with no open transaction does nothing here. SQL Server raises
                // an error in that case.
                case "commit":
                    if (E.Tran > 0 && --E.Tran == 0) E.EndTran("commit");
                    break;
                case "rollback":
                    if (E.Tran > 0) E.EndTran("rollback");
                    break;
                case "declare":
                    foreach (var r in Split(i + 1, e))
                    {
                        string type = L(r[0] + 1);
                        int k = Is(r[0] + 2, "(") ? Close(r[0] + 2) + 1 : r[0] + 2;
                        V[T[r[0]].L] = new Var { Type = type, V = Is(k, "=") ? Coerce(Scalar(Expr(k + 1, r[1])), type) : null };
                    }
                    break;
                case "set":
                    if (T[i + 1].K == 'v') Get(T[i + 1]).V = Coerce(Scalar(Expr(i + 3, e)), Get(T[i + 1]).Type);
                    break; // SET options (NOCOUNT and the like) change nothing here
                case "select":
                    if (T[i + 1].K == 'v' && Is(i + 2, "=")) Assign(i + 1, e);
                    else
                    {
                        var r = Query(Expr(i, e));
                        Out.Add(r);
                        rowCount = r.Count;
                    }
                    break;
                case "exec":
                case "execute":
                    Call(i + 1, e);
                    break;
                case "create":
                    if (Is(i + 1, "table")) NonQuery(CreateTable(i + 2));
                    else if (Is(i + 1, "procedure") || Is(i + 1, "proc"))
                        Direct("insert or replace into __procs(name, body) values(@n, @b)", T[i + 2].T, Src.Substring(T[i].Pos));
                    else NonQuery(Expr(i, e));
                    break;
                case ";":
                // PRINT sends nothing to the client here. SQL Server returns the printed text as
                // an informational message.
                case "print":
                    break;
                default:
                    {
                        string w = L(i);
                        rowCount = NonQuery(Expr(i, e));
                        int cmd = w == "insert" ? 0xC3 : w == "delete" ? 0xC4 : w == "update" ? 0xC5 : 0;
                        if (cmd != 0) Out.Add(new Res { Cmd = cmd, Count = rowCount });
                        break;
                    }
            }
            lastError = 0;
            return e;
        }

        Var Get(Tok t) => V.TryGetValue(t.L, out var v) ? v : throw new SqlFail("Must declare the scalar variable \"" + t.T + "\".");

        /// <summary>SELECT @a = x, @b = y FROM ...: the last row's values go to the variables.</summary>
        void Assign(int i, int e)
        {
            int from = i;
            for (int d = 0; from < e && !(d == 0 && Is(from, "from")); from++)
                d += Is(from, "(") ? 1 : Is(from, ")") ? -1 : 0;
            var items = Split(i, from);
            var r = Query("select " + string.Join(", ", items.Select(x => Expr(x[0] + 2, x[1]))) + " " + Expr(from, e));
            foreach (var row in r.Rows)
                for (int k = 0; k < items.Count; k++)
                {
                    var v = Get(T[items[k][0]]);
                    v.V = Coerce(row[k], v.Type);
                }
            rowCount = r.Count;
        }

        /// <summary>EXEC proc a, b, ...: the arguments go by position to the procedure's parameters.</summary>
        void Call(int i, int e)
        {
            var body = Direct("select body from __procs where name = @n", T[i].T) as string;
            if (body == null) throw new SqlFail("Could not find stored procedure '" + T[i].T + "'.");
            var p = new Batch(E, body, new Dictionary<string, Var>(), Out);
            var args = i + 1 < e ? Split(i + 1, e) : new List<int[]>();
            int k = 3;
            // Parameters are filled by position only, and any declared default is skipped over, so
            // a parameter without an argument gets null. SQL Server also takes @name = value
            // arguments, and it raises an error for a missing parameter that has no default.
            for (int n = 0; !p.Is(k, "as"); n++)
            {
                var name = p.T[k];
                string type = p.L(k + 1);
                for (k += 2; !p.Is(k, ",") && !p.Is(k, "as"); k++)
                    if (p.Is(k, "(")) k = p.Close(k);
                if (p.Is(k, ",")) k++;
                object v = null;
                if (n < args.Count)
                    v = args[n][1] - args[n][0] == 1 && T[args[n][0]].K == 'v' ? Get(T[args[n][0]]).V : Scalar(Expr(args[n][0], args[n][1]));
                p.V[name.L] = new Var { Type = type, V = Coerce(v, type) };
            }
            p.Range(k + 1, p.T.Count);
        }

        static bool IsChar(string t) => t.Contains("char") || t.Contains("text");
        static bool IsInt(string t) => t.EndsWith("int") || t == "bit";
        static string SqliteType(string t) => IsChar(t) || t.StartsWith("date") ? "text" : IsInt(t) ? "integer" : "real";

        static object Coerce(object v, string t)
        {
            if (v == null || v is DBNull) return null;
            if (v is DateTime) v = Engine.Str(v);
            // A string is not cut to the declared length here. SQL Server truncates a value
            // assigned to a varchar(n) variable to n characters.
            if (IsChar(t)) return Engine.Str(v);
            if (IsInt(t)) return v is bool b ? (b ? 1L : 0L) : Convert.ToInt64(v, CultureInfo.InvariantCulture);
            // Decimal, numeric and money values are held as double here, so they can lose digits
            // that SQL Server keeps exact.
            if (SqliteType(t) == "real") return Convert.ToDouble(v, CultureInfo.InvariantCulture);
            return v;
        }

        // ---- talking to SQLite ----

        SqliteCommand Command(string sql)
        {
            var c = new SqliteCommand(sql, E.Db);
            foreach (string n in used)
            {
                object v = V[n].V;
                c.Parameters.Add(new SqliteParameter(n, v == null ? DBNull.Value
                    : v is bool b ? (b ? 1L : 0L) : v is DateTime ? Engine.Str(v) : v is decimal || v is float ? Convert.ToDouble(v) : v));
            }
            used.Clear();
            return c;
        }

        /// <summary>A statement of the stand-in's own, with its values as @n and @b.</summary>
        object Direct(string sql, object n, object b = null)
        {
            using (var c = new SqliteCommand(sql, E.Db))
            {
                c.Parameters.Add(new SqliteParameter("@n", n));
                if (b != null) c.Parameters.Add(new SqliteParameter("@b", b));
                return c.ExecuteScalar();
            }
        }

        long NonQuery(string sql)
        {
            using (var c = Command(sql)) return c.ExecuteNonQuery();
        }

        Res Query(string sql) => Read(Command(sql));

        static Res Read(SqliteCommand c)
        {
            using (c)
            using (var r = c.ExecuteReader())
            {
                int n = r.FieldCount;
                var res = new Res { Names = new string[n], Decl = new string[n], Rows = new List<object[]>(), Cmd = 0xC1 };
                for (int k = 0; k < n; k++) { res.Names[k] = r.GetName(k); res.Decl[k] = r.GetDataTypeName(k); }
                while (r.Read())
                {
                    var row = new object[n];
                    for (int k = 0; k < n; k++) row[k] = r.IsDBNull(k) ? null : r.GetValue(k);
                    res.Rows.Add(row);
                }
                res.Count = res.Rows.Count;
                return res;
            }
        }

        object Scalar(string expr)
        {
            var r = Query("select " + expr);
            return r.Rows.Count > 0 ? r.Rows[0][0] : null;
        }

        // ---- translation to SQLite ----

        static string Quote(string s) => "'" + s.Replace("'", "''") + "'";

        /// <summary>CREATE TABLE name (...): IDENTITY becomes AUTOINCREMENT, text columns compare case-insensitively.</summary>
        string CreateTable(int i)
        {
            var cols = new List<string>();
            foreach (var r in Split(i + 2, Close(i + 1)))
            {
                int a = r[0], k = a + 2;
                string type = L(a + 1), size = "";
                if (Is(a, "primary") || Is(a, "constraint") || Is(a, "unique")) { cols.Add(Expr(a, r[1])); continue; }
                if (Is(k, "(")) { int c = Close(k); size = string.Concat(T.Skip(k).Take(c - k + 1).Select(t => t.T)); k = c + 1; }
                string name = "\"" + T[a].T + "\" ";
                // IDENTITY's seed and step, and anything after them in the column definition, are
                // dropped, so SQLite numbers rows from 1. SQL Server starts at the given seed and
                // steps by the given increment.
                if (Is(k, "identity")) cols.Add(name + "integer primary key autoincrement");
                else cols.Add(name + type + (size.ToLowerInvariant() == "(max)" ? "" : size) + (IsChar(type) ? " collate nocase " : " ") + Expr(k, r[1]));
            }
            return "create table \"" + T[i].T + "\" (" + string.Join(", ", cols) + ")";
        }

        /// <summary>True when the operand starting at i is of a string type.</summary>
        bool StrAt(int i)
        {
            if (i >= T.Count) return false;
            var t = T[i];
            if (t.K == 's') return true;
            if (t.K == 'v') return !t.T.StartsWith("@@") && IsChar(Get(t).Type);
            if (t.K != 'w' || !Is(i + 1, "(")) return false;
            if (t.L == "convert") return IsChar(L(i + 2));
            if (t.L == "cast") { int j = Close(i + 1); while (!Is(j, "as") && j > i) j--; return IsChar(L(j + 1)); }
            return t.L == "left" || t.L == "replace" || t.L == "error_message";
        }

        /// <summary>Translates tokens [a, b) of an expression or statement into SQLite's dialect.</summary>
        string Expr(int a, int b)
        {
            var sb = new StringBuilder();
            string limit = null;
            bool lastStr = false, chain = false;
            void Add(string s)
            {
                if (sb.Length > 0 && s != "." && sb[sb.Length - 1] != '.') sb.Append(' ');
                sb.Append(s);
            }
            for (int i = a; i < b; i++)
            {
                var t = T[i];
                string w = t.L;
                bool str = false;
                if ((t.K == 'w' || t.K == 'o') && ChainEnds.Contains(w)) chain = false;
                if (t.K == 's') { Add(Quote(t.T)); str = true; }
                else if (t.K == 'q') Add("\"" + t.T + "\"");
                else if (t.K == 'n') Add(t.T);
                else if (t.K == 'v')
                {
                    // Any @@ variable other than @@ERROR and @@ROWCOUNT reads as null here. SQL
                    // Server gives its real value, for example for @@IDENTITY or @@TRANCOUNT.
                    if (w == "@@error") Add(lastError.ToString());
                    else if (w == "@@rowcount") Add(rowCount.ToString());
                    else if (w.StartsWith("@@")) Add("null");
                    else { str = IsChar(Get(t).Type); used.Add(w); Add(w); }
                }
                else if (w == "(") { int j = Close(i); Add("(" + Expr(i + 1, j) + ")"); i = j; }
                else if (w == "+")
                {
                    chain |= lastStr || StrAt(i + 1);
                    Add(chain ? "||" : "+");
                }
                else if (t.K == 'o') Add(t.T);
                else if (w == "select" && Is(i + 1, "top"))
                {
                    Add(t.T);
                    if (Is(i + 2, "(")) { int j = Close(i + 2); limit = Expr(i + 3, j); i = j; }
                    else { limit = T[i + 2].T; i += 2; }
                }
                else if (w == "delete" && !Is(i + 1, "from")) Add("delete from");
                else if (w == "insert" && Is(i + 1, "into") && (Is(i + 3, "values") || Is(i + 3, "select")))
                {
                    var cols = Read(new SqliteCommand("pragma table_info(" + Quote(T[i + 2].T) + ")", E.Db)).Rows
                        .Where(c => !(Convert.ToInt64(c[5]) > 0 && Engine.Str(c[2]).ToLowerInvariant() == "integer"))
                        .Select(c => "\"" + c[1] + "\"");
                    Add("insert into \"" + T[i + 2].T + "\"(" + string.Join(", ", cols) + ")");
                    i += 2;
                }
                else if (Is(i + 1, "("))
                {
                    int j = Close(i + 1);
                    int from = i + 2, to = j;
                    List<string> x = null;
                    if ("isnull len left charindex".Split(' ').Contains(w)) x = Split(from, to).Select(r => Expr(r[0], r[1])).ToList();
                    else if (w == "convert") x = Split(from, to).Select(r => r[0] == from ? "" : Expr(r[0], r[1])).ToList();
                    string f = null;
                    switch (w)
                    {
                        case "isnull": f = "ifnull(" + string.Join(", ", x) + ")"; break;
                        case "len": f = "length(" + x[0] + ")"; break;
                        case "left": f = "substr(" + x[0] + ", 1, " + x[1] + ")"; str = true; break;
                        case "replace": str = true; break;
                        // GETDATE() becomes SQLite local time as text with whole seconds. SQL
                        // Server's GETDATE() carries fractions of a second.
                        case "getdate": f = "(datetime('now', 'localtime'))"; break;
                        case "error_number": f = errNum.ToString(); break;
                        case "error_message": f = Quote(errMsg); str = true; break;
                        case "charindex":
                            string hay = x.Count > 2 ? "substr(" + x[1] + ", " + x[2] + ")" : x[1], at = "instr(" + hay + ", " + x[0] + ")";
                            f = x.Count > 2 ? "(case when " + at + " > 0 then " + at + " + " + x[2] + " - 1 else 0 end)" : at;
                            break;
                        case "convert":
                            f = "cast(" + x[1] + " as " + SqliteType(L(i + 2)) + ")";
                            str = IsChar(L(i + 2));
                            break;
                        case "cast":
                            int k = j;
                            while (!Is(k, "as")) k--;
                            f = "cast(" + Expr(i + 2, k) + " as " + SqliteType(L(k + 1)) + ")";
                            str = IsChar(L(k + 1));
                            break;
                    }
                    // Other calls and keyword-led groups (in, from, values, over ...) keep their text whole.
                    Add(f ?? t.T + "(" + Expr(i + 2, j) + ")");
                    i = j;
                }
                else Add(t.T);
                lastStr = str;
            }
            if (limit != null) Add("limit " + limit);
            return sb.ToString();
        }
    }
}
