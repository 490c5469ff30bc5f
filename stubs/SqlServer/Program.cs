// Stand-in for SQL Server (the user's own database server), not a database engine: it runs no SQL.
// It speaks just enough of the TDS 7.4 protocol, without encryption, for System.Data.SqlClient to
// log in, and answers the statements that FrmMain and DBLinkObj send from a catalogue file.
// Usage: SqlServer.exe <catalogue.json> [port]; it listens on 127.0.0.1, port 1433 by default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;

namespace SqlServer
{
    /// <summary>
    /// Program.Main accepts connections with no limit and no shutdown, giving each its own
    /// background thread.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: SqlServer.exe <catalogue.json> [port]");
                return;
            }
            Catalogue catalogue = new JavaScriptSerializer().Deserialize<Catalogue>(File.ReadAllText(args[0]));
            int port = args.Length > 1 ? int.Parse(args[1]) : 1433;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SqlServer stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                Connection connection = new Connection(catalogue, listener.AcceptTcpClient());
                new Thread(connection.Serve) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>A token stream, little-endian, with TDS's string forms.</summary>
    class TokenWriter : BinaryWriter
    {
        public TokenWriter() : base(new MemoryStream()) { }

        public void BVarChar(string s)
        {
            s = s ?? "";
            Write((byte)s.Length);
            Write(Encoding.Unicode.GetBytes(s));
        }

        public void UsVarChar(string s)
        {
            Write((ushort)s.Length);
            Write(Encoding.Unicode.GetBytes(s));
        }

        public byte[] ToArray()
        {
            return ((MemoryStream)BaseStream).ToArray();
        }

        /// <summary>A token whose body follows a 2-byte length.</summary>
        public void Token(byte token, Action<TokenWriter> body)
        {
            using (TokenWriter w = new TokenWriter())
            {
                body(w);
                byte[] data = w.ToArray();
                Write(token);
                Write((ushort)data.Length);
                Write(data);
            }
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Token(0xE3, w => { w.Write(type); w.BVarChar(newValue); w.BVarChar(oldValue); });
        }

        public void Error(int number, byte cls, string message)
        {
            Token(0xAA, w =>
            {
                w.Write(number); w.Write((byte)1); w.Write(cls);
                w.UsVarChar(message); w.BVarChar("SqlServer"); w.BVarChar(""); w.Write(1);
            });
            Done(0x02, 0);
        }

        public void Done(ushort status, long rows)
        {
            Write((byte)0xFD); Write(status); Write((ushort)0); Write(rows);
        }
    }

    /// <summary>
    /// One result set. A column is "name" (nvarchar), "name:M" (nvarchar(max)), "name:I" (int)
    /// or "name:B" (bit).
    /// </summary>
    class ResultSet
    {
        private static readonly byte[] m_Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private readonly string[] m_Names;
        private readonly char[] m_Kinds;
        public readonly List<object[]> Rows = new List<object[]>();

        public ResultSet(string columns)
        {
            string[] cols = columns.Split('|');
            m_Names = cols.Select(c => c.Split(':')[0]).ToArray();
            m_Kinds = cols.Select(c => c.Contains(':') ? c.Split(':')[1][0] : 'N').ToArray();
        }

        public ResultSet Add(params object[] row)
        {
            Rows.Add(row);
            return this;
        }

        public void WriteTo(TokenWriter w, bool last)
        {
            w.Write((byte)0x81);
            w.Write((ushort)m_Names.Length);
            for (int i = 0; i < m_Names.Length; i++)
            {
                w.Write(0); w.Write((ushort)0x0001);
                switch (m_Kinds[i])
                {
                    case 'I': w.Write((byte)0x26); w.Write((byte)4); break;
                    case 'B': w.Write((byte)0x68); w.Write((byte)1); break;
                    default: w.Write((byte)0xE7); w.Write((ushort)(m_Kinds[i] == 'M' ? 0xFFFF : 8000)); w.Write(m_Collation); break;
                }
                w.BVarChar(m_Names[i]);
            }
            foreach (object[] row in Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < m_Names.Length; i++)
                    WriteValue(w, m_Kinds[i], row[i]);
            }
            w.Done((ushort)(last ? 0x10 : 0x11), Rows.Count);
        }

        private static void WriteValue(TokenWriter w, char kind, object value)
        {
            if (kind == 'I' || kind == 'B')
            {
                w.Write((byte)(value == null ? 0 : kind == 'I' ? 4 : 1));
                if (value is int) w.Write((int)value);
                else if (value is bool) w.Write((bool)value);
                return;
            }
            byte[] data = value == null ? null : Encoding.Unicode.GetBytes((string)value);
            if (kind != 'M')
            {
                w.Write(data == null ? (ushort)0xFFFF : (ushort)data.Length);
                if (data != null) w.Write(data);
            }
            else if (data == null)
                w.Write(ulong.MaxValue);
            else
            {
                w.Write((ulong)data.Length);
                if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
                w.Write(0);
            }
        }
    }

    /// <summary>One client connection: PRELOGIN, LOGIN7, then SQL batches.</summary>
    class Connection
    {
        private const string CollationName = "SQL_Latin1_General_CP1_CI_AS";
        private const string Name = @"\s*'((?:[^']|'')*)'\s*";
        private const string Db = @"(?:\S+\.)?";
        private static readonly Regex m_Databases = Statement(@"select\s+name\s+from\s+sys\.databases\s+order\s+by\s+name");
        private static readonly Regex m_Use = Statement(@"use\s+\[?([^\];\s]+)\]?");
        private static readonly Regex m_Objects = Statement(@"select\s+name\s*,\s*type\s+from\s+sys\.objects\s+where\s+type\s+in\s*\(([^)]*)\)\s+order\s+by\s+type\s*,\s*name");
        private static readonly Regex m_SpHelp = Statement(@"exec\s+sp_help\s+'?\[?([^'\]\s]+)\]?'?");
        private static readonly Regex m_IndexColumns = Statement(@"select\s+c\.name\s*,\s*ic\.\*\s+from\s+sys\.indexes\b.*\bwhere\s+i\.name\s*=" + Name);
        private static readonly Regex m_ColumnDescriptions = Statement(@"select\s+a\.name\s*,\s*g\.value\s+from\s+" + Db + @"sys\.columns\b.*\bwhere\s+d\.name\s*=" + Name);
        private static readonly Regex m_TableDescription = Statement(@"select\s+value\s+from\s+" + Db + @"sys\.extended_properties\s+where\s+major_id\s*=\s*object_id\s*\(" + Name + @"\)\s*and\s+minor_id\s*=\s*0");
        private static readonly Regex m_Definition = Statement(@"select\s+definition\s+from\s+" + Db + @"sys\.sql_modules\s+where\s+object_id\s*=\s*object_id\s*\(" + Name + @"\)");

        private readonly Catalogue m_Catalogue;
        private readonly TcpClient m_Client;
        private readonly Stream m_Stream;
        private int m_iPacketSize = 4096;
        private byte m_iPacketId = 0;
        /// <summary>
        /// A connection reset only brings back this login database, whereas SQL Server also resets
        /// the rest of the session state.
        /// </summary>
        private string m_sLoginDatabase = "master";
        private string m_sDatabase = "master";

        public Connection(Catalogue catalogue, TcpClient client)
        {
            m_Catalogue = catalogue;
            m_Client = client;
            m_Stream = client.GetStream();
        }

        private static Regex Statement(string pattern)
        {
            return new Regex(@"^\s*" + pattern + @"\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        private static string Unquote(Match m, int group)
        {
            return m.Groups[group].Value.Replace("''", "'");
        }

        public void Serve()
        {
            try
            {
                byte type, status;
                byte[] message;
                while ((message = ReadMessage(out type, out status)) != null)
                {
                    // A pooled connection, handed out again, asks for a reset with status 0x08.
                    if ((status & 0x08) != 0)
                        m_sDatabase = m_sLoginDatabase;
                    // Message types other than PRELOGIN, LOGIN7 and SQL batch, such as RPC
                    // requests or attention signals, get no reply here, whereas SQL Server answers
                    // them.
                    if (type == 0x12)
                        Send(PreLoginAnswer());
                    else if (type == 0x10 && !Login(message))
                        break;
                    else if (type == 0x01)
                        Batch(message);
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                m_Client.Close();
            }
        }

        private void ReadFully(byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
            {
                n = m_Stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new IOException("connection closed");
            }
        }

        /// <summary>The packets of one message, up to the one with the end-of-message status bit.</summary>
        private byte[] ReadMessage(out byte type, out byte status)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = status = 0;
            for (bool first = true; first || (header[1] & 0x01) == 0; first = false)
            {
                try
                {
                    ReadFully(header, 8);
                }
                catch (IOException)
                {
                    return null;
                }
                type = header[0];
                if (first)
                    status = header[1];
                byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
                ReadFully(data, data.Length);
                message.Write(data, 0, data.Length);
            }
            return message.ToArray();
        }

        private void Send(byte[] payload)
        {
            int offset = 0;
            do
            {
                int length = Math.Min(m_iPacketSize - 8, payload.Length - offset);
                bool last = offset + length >= payload.Length;
                byte[] header = { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0x34, ++m_iPacketId, 0 };
                m_Stream.Write(header, 0, 8);
                m_Stream.Write(payload, offset, length);
                offset += length;
            } while (offset < payload.Length);
        }

        private static byte[] PreLoginAnswer()
        {
            // VERSION (token 0) at 11, 6 bytes; ENCRYPTION (token 1) at 17, 1 byte: not supported.
            return new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 };
        }

        private static string LoginString(byte[] login, int at, bool password = false)
        {
            int offset = BitConverter.ToUInt16(login, at);
            byte[] data = new byte[BitConverter.ToUInt16(login, at + 2) * 2];
            Array.Copy(login, offset, data, 0, data.Length);
            if (password)
            {
                // The client swapped each byte's nibbles and XORed it with 0xA5.
                for (int i = 0; i < data.Length; i++)
                {
                    int b = data[i] ^ 0xA5;
                    data[i] = (byte)((b << 4 | b >> 4) & 0xFF);
                }
            }
            return Encoding.Unicode.GetString(data);
        }

        private bool Login(byte[] login)
        {
            string user = LoginString(login, 40);
            string password = LoginString(login, 44, true);
            string database = LoginString(login, 68);
            int packetSize = BitConverter.ToInt32(login, 8);
            string expected;
            TokenWriter w = new TokenWriter();
            // The password is compared as plain text with the catalogue's Logins map, unlike SQL
            // Server, which checks a stored hash. A Windows (integrated) login has no user name
            // here, so it always fails.
            bool ok = m_Catalogue.Logins != null && m_Catalogue.Logins.TryGetValue(user, out expected) && expected == password;
            Console.WriteLine("login {0}: {1}", user, ok ? "ok" : "failed");
            if (!ok)
            {
                w.Error(18456, 14, string.Format("Login failed for user '{0}'.", user));
                Send(w.ToArray());
                return false;
            }

            if (database.Length > 0)
                m_sLoginDatabase = m_sDatabase = database;
            // The login answer holds only the database and packet-size changes and the LOGINACK.
            // SQL Server also sends language and collation changes and informational messages.
            w.EnvChange(1, m_sDatabase, "master");
            w.Token(0xAD, t =>
            {
                t.Write((byte)1); t.Write(new byte[] { 0x74, 0, 0, 4 });
                t.BVarChar("Microsoft SQL Server"); t.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            });
            if (packetSize >= 512)
                w.EnvChange(4, packetSize.ToString(), m_iPacketSize.ToString());
            w.Done(0, 0);
            Send(w.ToArray());
            if (packetSize >= 512)
                m_iPacketSize = packetSize;
            return true;
        }

        private void Batch(byte[] message)
        {
            // ALL_HEADERS comes first; its first 4 bytes are its total length.
            int headers = BitConverter.ToInt32(message, 0);
            string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
            Console.WriteLine("[{0}] {1}", m_sDatabase, Regex.Replace(sql.Trim(), @"\s+", " "));
            TokenWriter w = new TokenWriter();
            Answer(sql, w);
            Send(w.ToArray());
        }

        private void Answer(string sql, TokenWriter w)
        {
            Database db = Named.Find(m_Catalogue.Databases, m_sDatabase) ?? new Database();
            Match m;
            if (m_Databases.IsMatch(sql))
            {
                ResultSet rs = new ResultSet("name");
                foreach (Database d in Named.All(m_Catalogue.Databases).OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase))
                    rs.Add(d.Name);
                rs.WriteTo(w, true);
            }
            else if ((m = m_Use.Match(sql)).Success)
            {
                Database d = Named.Find(m_Catalogue.Databases, m.Groups[1].Value);
                if (d == null)
                {
                    w.Error(911, 16, string.Format("Database '{0}' does not exist. Make sure that the name is entered correctly.", m.Groups[1].Value));
                    return;
                }
                w.EnvChange(1, d.Name, m_sDatabase);
                m_sDatabase = d.Name;
                // SQL Server also sends an informational message about the changed database
                // context, but this stub sends only the environment change.
                w.Done(0, 0);
            }
            else if ((m = m_Objects.Match(sql)).Success)
            {
                HashSet<string> types = new HashSet<string>(Regex.Matches(m.Groups[1].Value, "'([^']*)'").Cast<Match>()
                    .Select(t => t.Groups[1].Value.Trim().ToUpperInvariant()));
                var objects = Named.All(db.Tables).Select(t => new { t.Name, Type = "U" })
                    .Concat(Named.All(db.Modules).Select(o => new { o.Name, Type = (o.Type ?? "").Trim().ToUpperInvariant() }))
                    .Where(o => types.Contains(o.Type))
                    .OrderBy(o => o.Type.PadRight(2), StringComparer.Ordinal).ThenBy(o => o.Name, StringComparer.OrdinalIgnoreCase);
                ResultSet rs = new ResultSet("name|type");
                foreach (var o in objects)
                    rs.Add(o.Name, o.Type.PadRight(2));
                rs.WriteTo(w, true);
            }
            else if ((m = m_SpHelp.Match(sql)).Success)
            {
                Table t = Named.Find(db.Tables, m.Groups[1].Value);
                if (t == null)
                    w.Error(15009, 16, string.Format("The object '{0}' does not exist in database '{1}' or is invalid for this operation.", m.Groups[1].Value, m_sDatabase));
                else
                    SpHelp(t, w);
            }
            else if ((m = m_IndexColumns.Match(sql)).Success)
            {
                ResultSet rs = new ResultSet("name|is_descending_key:B|is_included_column:B");
                foreach (Index index in Named.All(db.Tables).SelectMany(t => Named.All(t.Indexes)).Where(i => string.Equals(i.Name, Unquote(m, 1), StringComparison.OrdinalIgnoreCase)))
                {
                    foreach (string key in (index.Keys ?? "").Split(',').Select(k => k.Trim()).Where(k => k.Length > 0))
                    {
                        bool descending = key.EndsWith("(-)");
                        rs.Add(descending ? key.Substring(0, key.Length - 3).Trim() : key, descending, false);
                    }
                    foreach (string include in Named.All(index.Include))
                        rs.Add(include, false, true);
                }
                rs.WriteTo(w, true);
            }
            else if ((m = m_ColumnDescriptions.Match(sql)).Success)
            {
                ResultSet rs = new ResultSet("name|value");
                Table t = Named.Find(db.Tables, Unquote(m, 1));
                foreach (Column c in Named.All(t == null ? null : t.Columns))
                    rs.Add(c.Name, string.IsNullOrEmpty(c.Description) ? null : c.Description);
                rs.WriteTo(w, true);
            }
            else if ((m = m_TableDescription.Match(sql)).Success)
            {
                ResultSet rs = new ResultSet("value");
                Table t = Named.Find(db.Tables, Unquote(m, 1));
                if (t != null && !string.IsNullOrEmpty(t.Description))
                    rs.Add(t.Description);
                rs.WriteTo(w, true);
            }
            else if ((m = m_Definition.Match(sql)).Success)
            {
                ResultSet rs = new ResultSet("definition:M");
                Module module = Named.Find(db.Modules, Unquote(m, 1));
                if (module != null)
                    rs.Add(string.IsNullOrEmpty(module.Definition) ? null : module.Definition);
                rs.WriteTo(w, true);
            }
            else
                w.Error(50000, 16, "The SQL Server stand-in does not answer this statement: " + sql.Trim());
        }

        private static string Char5(int n)
        {
            return (n == 0 ? "" : n.ToString()).PadRight(5);
        }

        /// <summary>The result sets that sp_help gives for a table, in its order.</summary>
        private static void SpHelp(Table t, TokenWriter w)
        {
            List<ResultSet> sets = new List<ResultSet>();
            // Owner is always dbo and Created_datetime is null, whereas SQL Server reports the
            // object's owner and creation time.
            sets.Add(new ResultSet("Name|Owner|Type|Created_datetime").Add(t.Name, "dbo", "user table", null));
            ResultSet columns = new ResultSet("Column_name|Type|Computed|Length:I|Prec|Scale|Nullable|TrimTrailingBlanks|FixedLenNullInSource|Collation");
            ResultSet identity = new ResultSet("Identity|Seed:I|Increment:I|Not For Replication:I");
            ResultSet constraints = new ResultSet("constraint_type|constraint_name|delete_action|update_action|status_enabled|status_for_replication|constraint_keys");
            foreach (Column c in Named.All(t.Columns))
            {
                string type = (c.Type ?? "").ToLowerInvariant();
                bool text = type.Contains("char") || type.Contains("text");
                int length = (type == "nchar" || type == "nvarchar") && c.Length > 0 ? c.Length * 2 : c.Length;
                // Computed is always "no", unlike SQL Server, which reports "yes" for a computed
                // column.
                columns.Add(c.Name, c.Type, "no", length, Char5(c.Precision), Char5(c.Scale), c.Nullable ? "yes" : "no",
                    text ? "no" : "(n/a)", text ? "no" : "(n/a)", text ? CollationName : null);
                if (c.Identity != null && c.Identity.Length == 2)
                    identity.Add(c.Name, c.Identity[0], c.Identity[1], 0);
                if (!string.IsNullOrEmpty(c.Default))
                    constraints.Add("DEFAULT on column " + c.Name, "DF_" + t.Name + "_" + c.Name, "(n/a)", "(n/a)", "(n/a)", "(n/a)", c.Default);
                if (!string.IsNullOrEmpty(c.Check))
                    constraints.Add("CHECK on column " + c.Name, "CK_" + t.Name + "_" + c.Name, "(n/a)", "(n/a)", "Enabled", "Is_For_Replication", c.Check);
                if (!string.IsNullOrEmpty(c.References))
                {
                    // A foreign key takes two rows, the second holding only what it refers to.
                    constraints.Add("FOREIGN KEY", "FK_" + t.Name + "_" + c.Name, "No Action", "No Action", "Enabled", "Is_For_Replication", c.Name);
                    constraints.Add(" ", " ", " ", " ", " ", " ", "REFERENCES " + c.References);
                }
            }
            sets.Add(columns);
            if (identity.Rows.Count == 0)
                identity.Add("No identity column defined.", null, null, null);
            sets.Add(identity);
            // These two rows are fixed, while SQL Server reports a real ROWGUIDCOL column and the
            // table's own filegroup.
            sets.Add(new ResultSet("RowGuidCol").Add("No rowguidcol column defined."));
            sets.Add(new ResultSet("Data_located_on_filegroup").Add("PRIMARY"));

            ResultSet indexes = new ResultSet("index_name|index_description|index_keys");
            foreach (Index index in Named.All(t.Indexes))
            {
                indexes.Add(index.Name, index.Description, index.Keys);
                string description = index.Description ?? "";
                if (description.IndexOf("primary key", StringComparison.OrdinalIgnoreCase) >= 0)
                    constraints.Rows.Insert(0, new object[] { "PRIMARY KEY (" + description.Split(',')[0].Trim() + ")", index.Name, "(n/a)", "(n/a)", "(n/a)", "(n/a)", index.Keys });
            }
            if (indexes.Rows.Count > 0)
                sets.Add(indexes);
            if (constraints.Rows.Count > 0)
                sets.Add(constraints);
            for (int i = 0; i < sets.Count; i++)
                sets[i].WriteTo(w, i == sets.Count - 1);
        }
    }
}
