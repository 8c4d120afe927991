// Part of the stand-in for SQL Server: one client connection. Pre-login, login (the login's name and password
// open a PostgreSQL connection to the database of the same name), then remote procedure calls, transaction
// requests and the one text batch, each handed on to PostgreSQL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves one TDS client on its own thread. Each message is rebuilt from its packets,
    /// dispatched by type and answered through a TdsWriter that is sent once per message at the
    /// negotiated packet size. All work goes to the PostgreSQL connection opened at login, which
    /// also holds the transaction. Unlike SQL Server, PostgreSQL checks the credentials, procedures
    /// are PostgreSQL functions, and no TLS or general T-SQL is offered.
    /// </summary>
    internal sealed class Session
    {
        private readonly TcpClient _client;
        private readonly Stream _stream;
        private readonly int _pgPort;
        private NpgsqlConnection _pg;
        private int _packetSize = 4096;
        private long _transaction;

        public Session(TcpClient client, int pgPort)
        {
            _client = client;
            _stream = client.GetStream();
            _pgPort = pgPort;
        }

        public void Run()
        {
            try
            {
                while (ReadMessage(out byte type, out byte status, out byte[] payload))
                {
                    var w = new TdsWriter();
                    // Unlike SQL Server, a reset keeps all session state. Only an open transaction
                    // is rolled back, and only under 0x08; 0x10 asks to keep the transaction.
                    if ((status & 0x18) != 0)
                    {
                        Reset((status & 0x08) != 0);
                        w.EnvChange(18, Array.Empty<byte>(), Array.Empty<byte>());
                    }
                    switch (type)
                    {
                        case 0x12: PreLogin(w); break;
                        case 0x10: if (!Login(w, payload)) { w.Send(_stream, _packetSize); return; } break;
                        case 0x01: Batch(w, payload); break;
                        case 0x03: Rpc(w, payload); break;
                        case 0x0E: TransactionRequest(w, payload); break;
                        case 0x06: w.Done(0xFD, TdsWriter.DoneAttention); break;
                        default: return;
                    }
                    w.Send(_stream, _packetSize);
                }
            }
            catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally
            {
                _pg?.Dispose();
                _client.Dispose();
            }
        }

        private bool ReadMessage(out byte type, out byte status, out byte[] payload)
        {
            type = status = 0;
            payload = null;
            var data = new MemoryStream();
            var header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadExactly(header)) return false;
                if (first) { type = header[0]; status = header[1]; first = false; }
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(body)) return false;
                data.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            payload = data.ToArray();
            return true;
        }

        private bool ReadExactly(byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                n = _stream.Read(buffer, read, buffer.Length - read);
                if (n == 0) return false;
            }
            return true;
        }

        private static void PreLogin(TdsWriter w)
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off), terminator; then their data.
            byte[] options = { 0, 1, 2, 3, 4 };
            int[] lengths = { 6, 1, 1, 0, 1 };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Byte(options[i]); w.Byte((byte)(offset >> 8)); w.Byte((byte)offset); w.Byte(0); w.Byte((byte)lengths[i]);
                offset += lengths[i];
            }
            w.Byte(0xFF);
            w.Bytes(new byte[] { 12, 0, 0x07, 0xD0, 0, 0 });
            w.Byte(2);
            w.Byte(0);
            w.Byte(0);
        }

        private bool Login(TdsWriter w, byte[] p)
        {
            string Field(int at, bool password = false)
            {
                int offset = BitConverter.ToUInt16(p, at), length = BitConverter.ToUInt16(p, at + 2);
                var bytes = new byte[length * 2];
                Array.Copy(p, offset, bytes, 0, bytes.Length);
                if (password)
                {
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        int b = bytes[i] ^ 0xA5;
                        bytes[i] = (byte)((b << 4) | (b >> 4));
                    }
                }
                return Encoding.Unicode.GetString(bytes);
            }

            int requestedPacketSize = BitConverter.ToInt32(p, 8);
            // Field unscrambles the password as TDS sends it (nibbles swapped, then XOR 0xA5).
            // PostgreSQL, not this code, then accepts or rejects the user and password.
            string user = Field(40), password = Field(44, true), database = Field(68);
            if (database.Length == 0) database = user;
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = "127.0.0.1", Port = _pgPort, Username = user, Password = password, Database = database,
                SslMode = SslMode.Disable, CommandTimeout = 0
            };
            try
            {
                _pg = new NpgsqlConnection(builder.ConnectionString);
                _pg.Open();
            }
            catch (PostgresException e)
            {
                _pg = null;
                if (e.SqlState == "3D000")
                    w.Error(4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
                else
                    w.Error(18456, 14, "Login failed for user '" + user + "'.");
                w.Done(0xFD, TdsWriter.DoneError);
                return false;
            }

            if (requestedPacketSize >= 512 && requestedPacketSize <= 32767) _packetSize = requestedPacketSize;
            w.EnvChange(1, database, "master");
            w.EnvChange(7, TdsType.Collation, Array.Empty<byte>());
            w.EnvChange(2, "us_english", "");
            w.Token(0xAD, t =>
            {
                t.Byte(1);
                t.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                t.BVarChar("Microsoft SQL Server");
                t.Bytes(new byte[] { 12, 0, 0x07, 0xD0 });
            });
            w.EnvChange(4, _packetSize.ToString(), "4096");
            w.Done(0xFD, 0);
            return true;
        }

        private void Reset(bool endTransaction)
        {
            if (endTransaction && _transaction != 0)
            {
                Execute("ROLLBACK");
                _transaction = 0;
            }
        }

        private static void SkipAllHeaders(TdsReader r) => r.Position += r.Int();

        private void TransactionRequest(TdsWriter w, byte[] payload)
        {
            var r = new TdsReader(payload);
            SkipAllHeaders(r);
            int request = r.UShort();
            byte[] descriptor = BitConverter.GetBytes(_transaction);
            try
            {
                switch (request)
                {
                    case 5: // begin
                        string[] levels = { "", " ISOLATION LEVEL READ UNCOMMITTED", " ISOLATION LEVEL READ COMMITTED", " ISOLATION LEVEL REPEATABLE READ", " ISOLATION LEVEL SERIALIZABLE", " ISOLATION LEVEL REPEATABLE READ" };
                        int level = r.Byte();
                        // Level 5, snapshot, becomes REPEATABLE READ, PostgreSQL's snapshot level.
                        // Level 0 and unknown levels keep PostgreSQL's default.
                        Execute("BEGIN" + (level < levels.Length ? levels[level] : ""));
                        // The descriptor is a tick count, not a server-issued id. It is echoed to
                        // the client but never checked, since commit and rollback act on the one
                        // PostgreSQL transaction.
                        _transaction = DateTime.UtcNow.Ticks;
                        w.EnvChange(8, BitConverter.GetBytes(_transaction), Array.Empty<byte>());
                        break;
                    case 7: // commit
                    case 8: // rollback
                        _transaction = 0;
                        Execute(request == 7 ? "COMMIT" : "ROLLBACK");
                        w.EnvChange((byte)(request == 7 ? 9 : 10), Array.Empty<byte>(), descriptor);
                        break;
                    default:
                        // Unlike SQL Server, savepoint and other transaction requests are refused.
                        w.Error(50000, 16, "The transaction request " + request + " is not supported.");
                        w.Done(0xFD, TdsWriter.DoneError);
                        return;
                }
                w.Done(0xFD, 0);
            }
            catch (PostgresException e)
            {
                w.Error(50000, 16, e.MessageText);
                w.Done(0xFD, TdsWriter.DoneError);
            }
        }

        private void Execute(string sql)
        {
            using var command = new NpgsqlCommand(sql, _pg);
            command.ExecuteNonQuery();
        }

        /// <summary>A PostgreSQL function of the connection's database, found by name as a procedure is.</summary>
        private sealed class Function
        {
            public string Schema, Name, ReturnType;
            public string[] ArgNames, ArgModes, ArgTypes;
        }

        private Function FindFunction(string procedure)
        {
            // For example "[dbo].[GetCase]" and "GetCase" both give schema dbo and name GetCase.
            // In a three-part name the database part is dropped. Both names are compared ignoring
            // case.
            var parts = Regex.Matches(procedure, @"\[([^\]]*)\]|([^.\[\]]+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value.Trim()).ToList();
            string schema = parts.Count > 1 ? parts[parts.Count - 2] : "dbo", name = parts.LastOrDefault() ?? "";
            using var command = new NpgsqlCommand(
                "SELECT n.nspname, p.proname, format_type(p.prorettype, NULL), coalesce(p.proargnames, '{}'), coalesce(p.proargmodes::text[], '{}'), " +
                "ARRAY(SELECT format_type(a.t, NULL) FROM unnest(coalesce(p.proallargtypes, p.proargtypes::oid[])) WITH ORDINALITY AS a(t, i) ORDER BY a.i) " +
                "FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace WHERE lower(n.nspname) = lower($1) AND lower(p.proname) = lower($2)", _pg);
            command.Parameters.Add(new NpgsqlParameter { Value = schema });
            command.Parameters.Add(new NpgsqlParameter { Value = name });
            using var reader = command.ExecuteReader();
            if (!reader.Read()) return null;
            var f = new Function
            {
                Schema = reader.GetString(0), Name = reader.GetString(1), ReturnType = reader.GetString(2),
                ArgNames = reader.GetFieldValue<string[]>(3), ArgModes = reader.GetFieldValue<string[]>(4), ArgTypes = reader.GetFieldValue<string[]>(5)
            };
            if (f.ArgModes.Length == 0) f.ArgModes = f.ArgTypes.Select(_ => "i").ToArray();
            if (f.ArgNames.Length == 0) f.ArgNames = f.ArgTypes.Select(_ => "").ToArray();
            return f;
        }

        private static string Quote(string identifier) => "\"" + identifier.Replace("\"", "\"\"") + "\"";

        /// <summary>A parameter of a remote procedure call.</summary>
        private sealed class Parameter
        {
            public string Name;
            public bool Output;
            public TdsType Type;
            public object Value;
            public int Ordinal;
        }

        private void Rpc(TdsWriter w, byte[] payload)
        {
            var r = new TdsReader(payload);
            SkipAllHeaders(r);
            string procedure = r.UsVarChar();
            r.UShort(); // option flags
            var parameters = new List<Parameter>();
            while (!r.AtEnd && r.Peek() != 0x80 && r.Peek() != 0xFF)
            {
                var p = new Parameter { Ordinal = parameters.Count, Name = r.BVarChar().TrimStart('@') };
                p.Output = (r.Byte() & 0x01) != 0;
                if (r.Peek() == 0xF3) p.Value = ReadTableValue(r);
                else { p.Type = TdsType.Read(r); p.Value = p.Type.ReadValue(r); }
                parameters.Add(p);
            }
            Call(w, procedure, parameters, 0);
        }

        /// <summary>A table-valued parameter of one int column (043's lists of ids and types): its values (null for a null table).</summary>
        private static int[] ReadTableValue(TdsReader r)
        {
            r.Byte();
            r.BVarChar(); r.BVarChar(); r.BVarChar();
            if (r.UShort() == 0xFFFF) { r.Byte(); return null; }
            r.Int(); r.UShort(); // user type, flags
            TdsType type = TdsType.Read(r);
            r.BVarChar();
            r.Byte(); // no order or unique columns
            var values = new List<int>();
            while (r.Byte() == 0x01) values.Add((int)type.ReadValue(r));
            return values.ToArray();
        }

        /// <summary>Runs a procedure (a PostgreSQL function) and writes its result sets, output values and DONEPROC.</summary>
        private void Call(TdsWriter w, string procedure, List<Parameter> parameters, int doneStatus)
        {
            Function f = FindFunction(procedure);
            if (f == null)
            {
                w.Error(2812, 16, "Could not find stored procedure '" + procedure + "'.");
                w.Done(0xFE, doneStatus | TdsWriter.DoneError);
                return;
            }

            var arguments = new List<string>();
            var command = new NpgsqlCommand { Connection = _pg };
            foreach (Parameter p in parameters)
            {
                int i = Enumerable.Range(0, f.ArgNames.Length).FirstOrDefault(a => f.ArgModes[a] != "t" && string.Equals(f.ArgNames[a], p.Name, StringComparison.OrdinalIgnoreCase), -1);
                if (i < 0)
                {
                    w.Error(8145, 16, "@" + p.Name + " is not a parameter for procedure " + f.Name + ".");
                    w.Done(0xFE, doneStatus | TdsWriter.DoneError);
                    return;
                }
                // OUT-only arguments are not passed in a PostgreSQL call; their values come back
                // as columns of the result.
                if (f.ArgModes[i] == "o") continue;
                command.Parameters.Add(new NpgsqlParameter { Value = p.Value ?? DBNull.Value });
                arguments.Add(Quote(f.ArgNames[i]) + " => $" + command.Parameters.Count + "::" + f.ArgTypes[i]);
            }
            command.CommandText = "SELECT * FROM " + Quote(f.Schema) + "." + Quote(f.Name) + "(" + string.Join(", ", arguments) + ")";

            bool outParameters = f.ArgModes.Any(m => m == "o" || m == "b");
            bool cursors = f.ReturnType == "refcursor" || Enumerable.Range(0, f.ArgTypes.Length).Any(i => f.ArgModes[i] is "o" or "b" && f.ArgTypes[i] == "refcursor");
            // Refcursors last only until their transaction ends, so a call that returns them runs
            // in its own transaction when the client has none. Inside a client transaction, a
            // savepoint lets a failing call be undone without leaving the whole PostgreSQL
            // transaction aborted.
            bool ownTransaction = cursors && _transaction == 0;
            var results = new List<ResultSet>();
            var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            try
            {
                if (ownTransaction) Execute("BEGIN");
                else if (_transaction != 0) Execute("SAVEPOINT tds_call");

                ResultSet main = f.ReturnType == "void" && !outParameters ? null : Read(command);
                if (main == null) command.ExecuteNonQuery();
                else if (outParameters)
                {
                    for (int c = 0; c < main.Columns.Count && main.Rows.Count > 0; c++)
                    {
                        int arg = Array.FindIndex(f.ArgNames, n => n == main.Columns[c].Name);
                        if (arg >= 0 && f.ArgTypes[arg] == "refcursor") results.Add(Fetch((string)main.Rows[0][c]));
                        else outputs[main.Columns[c].Name] = main.Rows[0][c];
                    }
                }
                else if (f.ReturnType == "refcursor") results.AddRange(main.Rows.Where(row => row[0] != null).Select(row => Fetch((string)row[0])).ToList());
                else results.Add(main);

                if (ownTransaction) Execute("COMMIT");
                else if (_transaction != 0) Execute("RELEASE SAVEPOINT tds_call");
            }
            catch (Exception e) when (e is PostgresException || e is not NpgsqlException)
            {
                if (_pg.FullState == System.Data.ConnectionState.Open)
                {
                    if (ownTransaction) Execute("ROLLBACK");
                    else if (_transaction != 0) Execute("ROLLBACK TO SAVEPOINT tds_call");
                }
                w.Error(50000, 16, e is PostgresException pe ? pe.MessageText : e.Message);
                w.Done(0xFE, doneStatus | TdsWriter.DoneError);
                return;
            }
            finally
            {
                command.Dispose();
            }

            foreach (ResultSet set in results)
            {
                w.ResultSet(set);
                w.Done(0xFF, TdsWriter.DoneMore | TdsWriter.DoneCount, 0xC1, set.Rows.Count);
            }
            // Unlike SQL Server, the return status is always 0, since a PostgreSQL function has no
            // separate return code.
            w.Byte(0x79);
            w.Int(0);
            foreach (Parameter p in parameters.Where(p => p.Output))
            {
                // An output parameter that the function gives no value for is sent back with the
                // value the client passed, typed as the client declared it.
                object value = outputs.TryGetValue(p.Name, out object v) ? v : p.Value;
                w.Byte(0xAC);
                w.UShort(p.Ordinal);
                w.BVarChar("@" + p.Name);
                w.Byte(1);
                w.Int(0);
                w.UShort(0x0001);
                p.Type.Write(w);
                p.Type.WriteValue(w, value);
            }
            w.Done(0xFE, doneStatus);
        }

        private ResultSet Fetch(string cursor)
        {
            using var fetch = new NpgsqlCommand("FETCH ALL FROM " + Quote(cursor), _pg);
            ResultSet set = Read(fetch);
            Execute("CLOSE " + Quote(cursor));
            return set;
        }

        /// <summary>Reads a whole result of PostgreSQL, each value as the .NET value it is sent back from.</summary>
        private static ResultSet Read(NpgsqlCommand command)
        {
            var set = new ResultSet();
            using var reader = command.ExecuteReader();
            for (int i = 0; i < reader.FieldCount; i++) set.Columns.Add((reader.GetName(i), TdsType.FromPostgres(reader.GetDataTypeName(i))));
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    if (reader.IsDBNull(i)) continue;
                    row[i] = set.Columns[i].Type.Type == 0xE7 ? Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture)
                        : reader.GetValue(i);
                }
                set.Rows.Add(row);
            }
            return set;
        }

        /// <summary>
        /// The text batch of 043's MasterDatabaseHelper, in its statement forms only:
        /// IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'name') AND type in (N'P', N'PC')) stmt ELSE stmt,
        /// EXECUTE name, and SELECT 'text' as [column].
        /// </summary>
        private void Batch(TdsWriter w, byte[] payload)
        {
            var r = new TdsReader(payload);
            SkipAllHeaders(r);
            string text = r.Chars((payload.Length - r.Position) / 2).Trim();
            var ifExists = Regex.Match(text,
                @"^IF\s+EXISTS\s*\(\s*SELECT\s+\*\s+FROM\s+sys\.objects\s+WHERE\s+object_id\s*=\s*OBJECT_ID\s*\(\s*N?'([^']*)'\s*\)\s*AND\s+type\s+in\s*\([^)]*\)\s*\)\s*(.*?)\s*ELSE\s+(.*)$",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (ifExists.Success) text = FindFunction(ifExists.Groups[1].Value) != null ? ifExists.Groups[2].Value : ifExists.Groups[3].Value;
            text = text.Trim().TrimEnd(';').Trim();

            var execute = Regex.Match(text, @"^EXEC(UTE)?\s+([\w.\[\]]+)$", RegexOptions.IgnoreCase);
            var select = Regex.Match(text, @"^SELECT\s+N?'([^']*)'\s+as\s+\[?(\w+)\]?$", RegexOptions.IgnoreCase);
            if (execute.Success)
            {
                Call(w, execute.Groups[2].Value, new List<Parameter>(), TdsWriter.DoneMore);
            }
            else if (select.Success)
            {
                var set = new ResultSet();
                set.Columns.Add((select.Groups[2].Value, new TdsType(0xE7, 0xFFFF)));
                set.Rows.Add(new object[] { select.Groups[1].Value });
                w.ResultSet(set);
                w.Done(0xFD, TdsWriter.DoneMore | TdsWriter.DoneCount, 0xC1, 1);
            }
            else
            {
                w.Error(102, 15, "Incorrect syntax near '" + text.Split(' ')[0] + "': the stand-in takes stored procedure calls only.");
                w.Done(0xFD, TdsWriter.DoneError);
                return;
            }
            w.Done(0xFD, 0);
        }
    }
}
