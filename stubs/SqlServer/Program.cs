// Stand-in for the club's SQL Server (not the database). It speaks just enough TDS 7.4 for System.Data.SqlClient
// (checked with Mono 6.8's, CoreFX's managed client) and holds no procedure logic: every answer comes from a file
// in the answers folder, read fresh on every call, and every call received is appended to <answers-folder>/journal.txt.
//
//   mono stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe <port> <answers-folder>
//   prints "listening on 127.0.0.1:<port>" when ready; runs until killed. SQLSTANDIN_TRACE=1 dumps requests to stderr.
//
// Connection string confirmed with Mono 6.8's System.Data.SqlClient (no encryption is offered, so none is used):
//   Data Source=127.0.0.1,<port>;Initial Catalog=memberdb;User ID=sa;Password=x;Pooling=false
// (Pooling=true works as well; any user/password is accepted.)
//
// Answers: stored procedure N (schema/brackets stripped) -> <answers-folder>/N.xml (any letter case); a statement
// (SQL batch or sp_executesql) -> the last dotted part of the first name after FROM/INTO/UPDATE/JOIN, e.g.
// template_mapping.xml (a statement "EXEC p ..." -> p.xml). The file is a DataSet XML (best written with
// XmlWriteMode.WriteSchema): each table is a result set, except "Output" (one row, a column per output parameter
// name without '@') and "RowsAffected" (one int: the count ExecuteNonQuery returns; without it no count is sent and
// ExecuteNonQuery returns -1). No file: error 2812 "Could not find stored procedure 'N'." (statements: 208
// "Invalid object name 'T'."); a statement naming no table succeeds with no result.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>One RPC parameter as the client sent it.</summary>
    internal sealed class Param
    {
        public int Ordinal;
        public string Name;
        public byte Status;
        public TypeInfo Type;
        public object Value;
        public bool IsOutput { get { return (Status & 0x01) != 0; } }
    }

    internal static class Program
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly object JournalLock = new object();
        private static readonly string[] ProcIds = { "", "sp_cursor", "sp_cursoropen", "sp_cursorprepare", "sp_cursorexecute",
            "sp_cursorprepexec", "sp_cursorunprepare", "sp_cursorfetch", "sp_cursoroption", "sp_cursorclose", "sp_executesql",
            "sp_prepare", "sp_execute", "sp_prepexec", "sp_prepexecrpc", "sp_unprepare" };
        private static string answers;
        private static bool trace;

        private static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono SqlServerStandIn.exe <port> <answers-folder>");
                return 2;
            }
            answers = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(answers);
            trace = Environment.GetEnvironmentVariable("SQLSTANDIN_TRACE") == "1";
            var listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                return 1;
            }
            Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>One connection: answers messages in order until the client leaves or sends something malformed.</summary>
        private static void Serve(TcpClient client)
        {
            int packetSize = 4096;
            try
            {
                using (client)
                using (NetworkStream s = client.GetStream())
                {
                    client.NoDelay = true;
                    for (TdsMessage msg = TdsMessage.Read(s); msg != null; msg = TdsMessage.Read(s))
                    {
                        if (trace)
                            Console.Error.WriteLine("<- type 0x{0:X2}, {1} bytes: {2}", msg.Type, msg.Payload.Length,
                                BitConverter.ToString(msg.Payload, 0, Math.Min(msg.Payload.Length, 4096)));
                        switch (msg.Type)
                        {
                            case 0x12: TdsMessage.Write(s, 0x04, PreLogin(), packetSize); break;
                            case 0x10:
                                int negotiated;
                                TdsMessage.Write(s, 0x04, Login(msg.Payload, out negotiated), packetSize);
                                packetSize = negotiated;
                                break;
                            case 0x01: TdsMessage.Write(s, 0x04, Batch(msg.Payload), packetSize); break;
                            case 0x03: TdsMessage.Write(s, 0x04, Rpc(msg.Payload), packetSize); break;
                            case 0x06:
                                var attn = new TdsWriter();
                                Done(attn, 0xFD, 0x20, 0, 0);
                                TdsMessage.Write(s, 0x04, attn.ToArray(), packetSize);
                                break;
                            case 0x0E:
                                var tm = new TdsWriter();
                                // Every transaction request is answered with an error here, so a
                                // client's BeginTransaction fails; SQL Server would begin, commit
                                // or roll back the transaction.
                                Error(tm, 50000, 1, 16, "Transactions are not supported by the SQL Server stand-in.");
                                Done(tm, 0xFD, 0x02, 0, 0);
                                TdsMessage.Write(s, 0x04, tm.ToArray(), packetSize);
                                break;
                            default: throw new InvalidDataException("unknown message type 0x" + msg.Type.ToString("X2"));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("connection closed: " + e.Message);
            }
        }

        private static byte[] PreLogin()
        {
            // VERSION 15.0.2000, ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT "", THREADID (empty), MARS off.
            var options = new[] { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            var w = new TdsWriter();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Byte(i); w.Byte(offset >> 8); w.Byte(offset); w.Byte(options[i].Length >> 8); w.Byte(options[i].Length);
                offset += options[i].Length;
            }
            w.Byte(0xFF);
            foreach (var o in options) w.Bytes(o);
            return w.ToArray();
        }

        /// <summary>Accepts any LOGIN7: database, collation, language and packet size changes, LOGINACK, DONE.</summary>
        private static byte[] Login(byte[] p, out int packetSize)
        {
            var r = new TdsReader(p) { Pos = 8 };
            int requested = r.Int();
            packetSize = requested >= 512 && requested <= 32767 ? requested : 4096;
            r.Pos = 68;
            int dbOffset = r.UShort(), dbLength = r.UShort();
            string db = "master";
            if (dbLength > 0) { r.Pos = dbOffset; db = r.Unicode(dbLength); }
            var w = new TdsWriter();
            // The database named in the login is reported as current without any check, and any
            // user and password are accepted; SQL Server refuses a login with a wrong password or
            // a database that does not exist.
            EnvChange(w, 1, db, "master");
            w.Byte(0xE3); w.UShort(8); w.Byte(7); w.Byte(5); w.Bytes(TypeInfo.DefaultCollation); w.Byte(0);
            EnvChange(w, 2, "us_english", "");
            EnvChange(w, 4, packetSize.ToString(Inv), "4096");
            const string prog = "Microsoft SQL Server";
            w.Byte(0xAD); w.UShort(1 + 4 + 1 + prog.Length * 2 + 4);
            w.Byte(1); w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); w.BVarChar(prog); w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            Done(w, 0xFD, 0, 0, 0);
            return w.ToArray();
        }

        private static void SkipAllHeaders(TdsReader r)
        {
            int total = r.Int();
            if (total < 4) throw new InvalidDataException("bad ALL_HEADERS length");
            r.Bytes(total - 4);
        }

        private static byte[] Batch(byte[] p)
        {
            var r = new TdsReader(p);
            SkipAllHeaders(r);
            string sql = r.Unicode((p.Length - r.Pos) / 2);
            var w = new TdsWriter();
            Statement(w, sql, new List<Param>(), false, false);
            return w.ToArray();
        }

        private static byte[] Rpc(byte[] p)
        {
            var r = new TdsReader(p);
            SkipAllHeaders(r);
            var w = new TdsWriter();
            while (true)
            {
                int nameLength = r.UShort();
                string name;
                if (nameLength == 0xFFFF)
                {
                    int id = r.UShort();
                    name = id < ProcIds.Length ? ProcIds[id] : "procid" + id;
                }
                else name = r.Unicode(nameLength);
                r.UShort(); // option flags
                var ps = new List<Param>();
                while (!r.AtEnd && r.Peek() != 0xFF && r.Peek() != 0xFE)
                {
                    var prm = new Param { Ordinal = ps.Count, Name = r.BVarChar(), Status = r.Byte() };
                    prm.Type = TypeInfo.Read(r);
                    prm.Value = prm.Type.ReadValue(r);
                    ps.Add(prm);
                    if (trace)
                        Console.Error.WriteLine("   {0} {1}: type 0x{2:X2} maxlen {3} prec {4} scale {5} status {6}", name, prm.Name,
                            prm.Type.Type, prm.Type.MaxLen, prm.Type.Precision, prm.Type.Scale, prm.Status);
                }
                if (!r.AtEnd) r.Byte(); // batch separator
                bool more = !r.AtEnd;
                string proc = LastPart(name);
                if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && ps.Count > 0)
                    Statement(w, Text(ps[0].Value, false), ps.GetRange(Math.Min(2, ps.Count), ps.Count - Math.Min(2, ps.Count)), true, more);
                else
                {
                    Journal("EXEC " + proc, ps);
                    Answer(w, proc, false, true, ps, more);
                }
                if (!more) return w.ToArray();
            }
        }

        /// <summary>A statement: journaled, then answered from the file of the first table it names.</summary>
        private static void Statement(TdsWriter w, string sql, List<Param> ps, bool inProc, bool more)
        {
            Journal("SQL " + Regex.Replace(sql.Trim(), @"\s*[\r\n]+\s*", " "), ps);
            Match exec = Regex.Match(sql, @"^\s*exec(?:ute)?\s+(?:@\w+\s*=\s*)?((?:\[[^\]]*\]|[\w#$]+)(?:\.(?:\[[^\]]*\]|[\w#$]*))*)", RegexOptions.IgnoreCase);
            // No statement is run. An EXEC is answered from the file of the procedure it names,
            // and any other statement from the file of its first table, so a SELECT and an UPDATE
            // on the same table get the same answer, unlike on SQL Server.
            if (exec.Success) { Answer(w, LastPart(exec.Groups[1].Value), false, inProc, ps, more); return; }
            Match table = Regex.Match(sql, @"\b(?:from|into|update|join)\s+((?:\[[^\]]*\]|[\w#@$]+)(?:\s*\.\s*(?:\[[^\]]*\]|[\w#@$]*))*)", RegexOptions.IgnoreCase);
            if (table.Success) Answer(w, LastPart(table.Groups[1].Value), true, inProc, ps, more);
            else Done(w, inProc ? 0xFE : 0xFD, more ? 0x01 : 0x00, 0, 0); // names no table: succeeds with nothing
        }

        private static string LastPart(string name)
        {
            string last = "";
            foreach (string part in name.Split('.'))
                if (part.Trim().Length > 0) last = part;
            last = last.Trim().Trim('[', ']', '"').Trim();
            int semi = last.IndexOf(';');
            return semi >= 0 ? last.Substring(0, semi) : last;
        }

        /// <summary>Answers one call from key.xml: result sets, output values, return status, final DONE/DONEPROC.</summary>
        private static void Answer(TdsWriter w, string key, bool isStatement, bool inProc, List<Param> ps, bool more)
        {
            int doneToken = inProc ? 0xFE : 0xFD, moreBit = more ? 0x01 : 0x00;
            string file = Path.Combine(answers, key + ".xml");
            if (!File.Exists(file)) // SQL Server's names are case-insensitive; file names here are not
                foreach (string f in Directory.GetFiles(answers, "*.xml"))
                    if (Path.GetFileName(f).Equals(key + ".xml", StringComparison.OrdinalIgnoreCase)) file = f;
            if (!File.Exists(file))
            {
                if (isStatement) Error(w, 208, 1, 16, "Invalid object name '" + key + "'.");
                else Error(w, 2812, 62, 16, "Could not find stored procedure '" + key + "'.");
                Done(w, doneToken, 0x02 | moreBit, 0, 0);
                return;
            }
            var a = new TdsWriter();
            try
            {
                var ds = new DataSet();
                ds.ReadXml(file);
                DataTable output = null;
                long? count = null;
                foreach (DataTable t in ds.Tables)
                {
                    if (t.TableName.Equals("Output", StringComparison.OrdinalIgnoreCase)) output = t;
                    else if (t.TableName.Equals("RowsAffected", StringComparison.OrdinalIgnoreCase))
                    {
                        if (t.Rows.Count > 0 && t.Columns.Count > 0 && !(t.Rows[0][0] is DBNull)) count = Convert.ToInt64(t.Rows[0][0], Inv);
                    }
                    else if (t.Columns.Count > 0) ResultSet(a, t, inProc);
                }
                if (inProc)
                {
                    // Every procedure reports return status 0 here; on SQL Server the status is
                    // the value the procedure's RETURN gives.
                    a.Byte(0x79); a.Int(0); // RETURNSTATUS 0
                    foreach (Param p in ps)
                        if (p.IsOutput) ReturnValue(a, p, output);
                }
                Done(a, doneToken, (count.HasValue ? 0x10 : 0x00) | moreBit, count.HasValue ? 0xC5 : 0, count ?? 0);
                w.Bytes(a.ToArray());
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot answer from " + file + ": " + e.GetType().Name + ": " + e.Message);
                Error(w, 50000, 1, 16, "SQL Server stand-in cannot answer from " + file + ": " + e.Message);
                Done(w, doneToken, 0x02 | moreBit, 0, 0);
            }
        }

        private static void ResultSet(TdsWriter w, DataTable t, bool inProc)
        {
            var types = new TypeInfo[t.Columns.Count];
            w.Byte(0x81); w.UShort(types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = ColumnType(t, t.Columns[i]);
                w.Int(0); w.UShort(0x0001); // user type, flags: nullable
                types[i].Write(w);
                w.BVarChar(t.Columns[i].ColumnName);
            }
            foreach (DataRow row in t.Rows)
            {
                w.Byte(0xD1);
                for (int i = 0; i < types.Length; i++) types[i].WriteValue(w, row[i]);
            }
            Done(w, inProc ? 0xFF : 0xFD, 0x11, 0xC1, t.Rows.Count); // MORE | COUNT, SELECT
        }

        private static TypeInfo ColumnType(DataTable t, DataColumn c)
        {
            Type ty = c.DataType;
            if (ty == typeof(int) || ty == typeof(ushort)) return new TypeInfo(TypeInfo.IntN, 4);
            if (ty == typeof(long) || ty == typeof(uint)) return new TypeInfo(TypeInfo.IntN, 8);
            if (ty == typeof(short) || ty == typeof(sbyte)) return new TypeInfo(TypeInfo.IntN, 2);
            if (ty == typeof(byte)) return new TypeInfo(TypeInfo.IntN, 1);
            if (ty == typeof(bool)) return new TypeInfo(TypeInfo.BitN, 1);
            if (ty == typeof(double)) return new TypeInfo(TypeInfo.FltN, 8);
            if (ty == typeof(float)) return new TypeInfo(TypeInfo.FltN, 4);
            if (ty == typeof(DateTime)) return new TypeInfo(TypeInfo.DateTimeN, 8);
            if (ty == typeof(Guid)) return new TypeInfo(TypeInfo.Guid, 16);
            if (ty == typeof(TimeSpan)) return new TypeInfo { Type = TypeInfo.TimeN, Scale = 7 };
            if (ty == typeof(DateTimeOffset)) return new TypeInfo { Type = TypeInfo.DateTimeOffsetN, Scale = 7 };
            if (ty == typeof(decimal) || ty == typeof(ulong))
            {
                int scale = 0;
                foreach (DataRow row in t.Rows)
                    if (row[c] is decimal) scale = Math.Max(scale, (decimal.GetBits((decimal)row[c])[3] >> 16) & 0xFF);
                return new TypeInfo { Type = TypeInfo.DecimalN, MaxLen = 17, Precision = 38, Scale = (byte)scale };
            }
            int longest = 0;
            foreach (DataRow row in t.Rows)
                if (!(row[c] is DBNull)) longest = Math.Max(longest, row[c] is byte[] ? ((byte[])row[c]).Length : Text(row[c], false).Length * 2);
            return new TypeInfo(ty == typeof(byte[]) ? TypeInfo.BigVarBinary : TypeInfo.NVarChar, longest <= 8000 ? 8000 : 0xFFFF);
        }

        /// <summary>RETURNVALUE for an output parameter, in the type the client declared, from the Output table's column.</summary>
        private static void ReturnValue(TdsWriter w, Param p, DataTable output)
        {
            object value = DBNull.Value;
            string column = p.Name.TrimStart('@');
            // An output parameter with no matching column, or an Output table with no row, comes
            // back NULL; on SQL Server it carries the value the procedure assigns.
            if (output != null && output.Rows.Count > 0 && output.Columns.Contains(column)) value = output.Rows[0][column];
            TypeInfo type = p.Type.ForSending();
            w.Byte(0xAC); w.UShort(p.Ordinal); w.BVarChar(p.Name); w.Byte(0x01);
            w.Int(0); w.UShort(0x0001); // user type, flags
            type.Write(w);
            type.WriteValue(w, value);
        }

        private static void EnvChange(TdsWriter w, int type, string newValue, string oldValue)
        {
            w.Byte(0xE3); w.UShort(3 + 2 * (newValue.Length + oldValue.Length)); w.Byte(type);
            w.BVarChar(newValue); w.BVarChar(oldValue);
        }

        private static void Done(TdsWriter w, int token, int status, int curCmd, long count)
        {
            w.Byte(token); w.UShort(status); w.UShort(curCmd); w.Long(count);
        }

        private static void Error(TdsWriter w, int number, int state, int severity, string message)
        {
            const string server = "SQLSTANDIN";
            w.Byte(0xAA); w.UShort(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4);
            w.Int(number); w.Byte(state); w.Byte(severity); w.USVarChar(message); w.BVarChar(server); w.BVarChar(""); w.Int(1);
        }

        /// <summary>Appends one journal record: the first line, "@name=value" per parameter, a blank line.</summary>
        private static void Journal(string first, List<Param> ps)
        {
            var sb = new StringBuilder(first).Append('\n');
            foreach (Param p in ps) sb.Append(p.Name).Append('=').Append(Text(p.Value, true)).Append('\n');
            sb.Append('\n');
            lock (JournalLock) File.AppendAllText(Path.Combine(answers, "journal.txt"), sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>A value as text: invariant numbers, yyyy-MM-dd HH:mm:ss dates, bits 1/0, binary 0x..., NULL;
        /// for the journal newlines become "\n".</summary>
        internal static string Text(object v, bool forJournal)
        {
            string s;
            if (v == null || v is DBNull) s = "NULL";
            else if (v is DateTime) s = ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", Inv);
            else if (v is DateTimeOffset) s = ((DateTimeOffset)v).ToString("yyyy-MM-dd HH:mm:ss zzz", Inv);
            else if (v is TimeSpan) s = ((TimeSpan)v).ToString("c", Inv);
            else if (v is bool) s = (bool)v ? "1" : "0";
            else if (v is byte[]) s = "0x" + BitConverter.ToString((byte[])v).Replace("-", "");
            else if (v is double) s = ((double)v).ToString("R", Inv);
            else if (v is float) s = ((float)v).ToString("R", Inv);
            else s = Convert.ToString(v, Inv);
            return forJournal ? s.Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n") : s;
        }
    }
}
