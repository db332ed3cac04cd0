// SQL Server stand-in (not SQL Server): a small loopback server for trying and testing the database
// engine of the code generator. It speaks only the TDS that Mono's System.Data.SqlClient uses
// (PRELOGIN, LOGIN7, SQL batch, RPC sp_executesql) and hands every query on to SQLite. Each
// database is built at start from <database name>.sql beside this file, plus master; the SQL
// Server 2000 system tables (sysdatabases, sysobjects, syscolumns, systypes, sysindexes,
// sysindexkeys) are filled from SQLite's own catalog. Port, user and password: settings.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Microsoft.Data.Sqlite;

class Program
{
    static readonly Dictionary<string, SqliteConnection> Databases = new(StringComparer.OrdinalIgnoreCase);
    static readonly object Gate = new();
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly string[] SystemTables = { "sysdatabases", "sysobjects", "syscolumns", "systypes", "sysindexes", "sysindexkeys" };
    static readonly Dictionary<string, int> FixedLengths = new()
    {
        ["int"] = 4, ["smallint"] = 2, ["tinyint"] = 1, ["bigint"] = 8, ["bit"] = 1,
        ["datetime"] = 8, ["money"] = 8, ["float"] = 8, ["real"] = 4, ["text"] = 16, ["ntext"] = 16,
    };
    static string User, Password;

    static void Main()
    {
        string home = AppContext.BaseDirectory;
        JsonElement settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(home, "settings.json"))).RootElement;
        User = settings.GetProperty("User").GetString();
        Password = settings.GetProperty("Password").GetString();

        List<string> names = Directory.GetFiles(home, "*.sql").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToList();
        SqliteConnection master = Open("master");
        Run(master, "create table sysdatabases (name nvarchar(128), dbid smallint)");
        Run(master, "insert into sysdatabases values ('master', 1)");
        for (int i = 0; i < names.Count; i++)
        {
            SqliteConnection db = Open(names[i]);
            Run(db, File.ReadAllText(Path.Combine(home, names[i] + ".sql")));
            FillCatalog(db);
            Run(master, "insert into sysdatabases values ($name, $dbid)", ("$name", names[i]), ("$dbid", i + 5));
        }
        FillCatalog(master);

        TcpListener listener = new(IPAddress.Loopback, settings.GetProperty("Port").GetInt32());
        listener.Start();
        Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + settings.GetProperty("Port").GetInt32() + ", databases: master " + string.Join(" ", names));
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static SqliteConnection Open(string name)
    {
        SqliteConnection conn = new("Data Source=" + name + ";Mode=Memory;Cache=Shared");
        conn.Open();
        Databases.TryAdd(name, conn);
        return conn;
    }

    static void Run(SqliteConnection conn, string sql, params (string, object)[] values)
    {
        using SqliteCommand cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in values)
            cmd.Parameters.AddWithValue(name, value);
        cmd.ExecuteNonQuery();
    }

    static List<object[]> Rows(SqliteConnection conn, string sql)
    {
        using SqliteCommand cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        using SqliteDataReader reader = cmd.ExecuteReader();
        List<object[]> rows = new();
        while (reader.Read())
        {
            object[] row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        return rows;
    }

    // Fills the SQL Server 2000 system tables of one database from sqlite_master and table_info.
    static void FillCatalog(SqliteConnection db)
    {
        Run(db, "create table sysobjects (id int, name nvarchar(128), xtype char(2));"
            + "create table syscolumns (id int, name nvarchar(128), colid smallint, xusertype smallint, length smallint, status tinyint);"
            + "create table systypes (name nvarchar(128), xusertype smallint);"
            + "create table sysindexes (id int, indid smallint, name nvarchar(128), status int);"
            + "create table sysindexkeys (id int, indid smallint, colid smallint, keyno smallint)");
        List<object[]> objects = Rows(db, "select name, type from sqlite_master where type in ('table', 'view') and name not like 'sqlite_%' order by rowid");
        Dictionary<string, int> types = new();
        for (int id = 1; id <= objects.Count; id++)
        {
            string name = (string)objects[id - 1][0];
            string xtype = (string)objects[id - 1][1] == "view" ? "V" : SystemTables.Contains(name) ? "S" : "U";
            Run(db, "insert into sysobjects values ($id, $name, $xtype)", ("$id", id), ("$name", name), ("$xtype", xtype));
            // table_info: cid, name, type, notnull, dflt_value, pk
            foreach (object[] col in Rows(db, "select * from pragma_table_info('" + name.Replace("'", "''") + "')"))
            {
                string declared = ((string)col[2]).Trim();
                string type = new string(declared.TakeWhile(ch => char.IsLetterOrDigit(ch) || ch == '_').ToArray()).ToLowerInvariant();
                if (type == "") type = "sql_variant";
                string rest = declared.Substring(type.Length).TrimStart();
                int length = FixedLengths.GetValueOrDefault(type, 0);
                if (rest.StartsWith("("))
                    length = int.Parse(new string(rest.Skip(1).TakeWhile(char.IsDigit).ToArray()));
                if (type == "nchar" || type == "nvarchar") length *= 2;
                if (!types.ContainsKey(type)) types[type] = types.Count + 1;
                bool identity = declared.Contains("identity", StringComparison.OrdinalIgnoreCase);
                int colid = Convert.ToInt32(col[0]) + 1, keyno = Convert.ToInt32(col[5]);
                Run(db, "insert into syscolumns values ($id, $name, $colid, $xusertype, $length, $status)", ("$id", id), ("$name", (string)col[1]),
                    ("$colid", colid), ("$xusertype", types[type]), ("$length", length), ("$status", identity ? 128 : 0));
                if (keyno > 0 && xtype == "U")
                    Run(db, "insert into sysindexkeys values ($id, 1, $colid, $keyno)", ("$id", id), ("$colid", colid), ("$keyno", keyno));
            }
            // Only the primary key gets a sysindexes row, so other SQLite indexes are not listed,
            // unlike SQL Server, which lists every index.
            Run(db, "insert into sysindexes select $id, 1, $pk, 2048 where exists (select 1 from sysindexkeys where id = $id)", ("$id", id), ("$pk", "PK_" + name));
        }
        foreach (var type in types)
            Run(db, "insert into systypes values ($name, $xusertype)", ("$name", type.Key), ("$xusertype", type.Value));
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            SqliteConnection conn = null;
            try
            {
                while (true)
                {
                    (byte type, byte[] body) = ReadMessage(stream);
                    MemoryStream reply = new();
                    BinaryWriter w = new(reply, Encoding.Unicode);
                    if (type == 0x12)
                        PreLogin(w);
                    else if (type == 0x10)
                        conn = Login(w, body);
                    else if (conn == null)
                        return;
                    else if (type == 0x01)
                        Execute(w, conn, Encoding.Unicode.GetString(body, HeadersLength(body), body.Length - HeadersLength(body)), new List<(string, object)>());
                    else if (type == 0x03)
                        ExecuteRpc(w, conn, body);
                    else
                        return;
                    WriteMessage(stream, reply.ToArray());
                }
            }
            catch (EndOfStreamException)
            {
            }
            catch (IOException)
            {
            }
        }
    }

    static (byte, byte[]) ReadMessage(Stream stream)
    {
        MemoryStream body = new();
        byte[] header = new byte[8];
        do
        {
            stream.ReadExactly(header);
            byte[] part = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(part);
            body.Write(part);
        } while ((header[1] & 1) == 0);
        return (header[0], body.ToArray());
    }

    static void WriteMessage(Stream stream, byte[] body)
    {
        const int size = 4096 - 8;
        byte id = 1;
        for (int at = 0; at == 0 || at < body.Length; at += size, id++)
        {
            int n = Math.Min(size, body.Length - at);
            bool last = at + n >= body.Length;
            byte[] header = { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id, 0 };
            stream.Write(header);
            stream.Write(body, at, n);
        }
        stream.Flush();
    }

    static int HeadersLength(byte[] body) => BitConverter.ToInt32(body, 0);

    static void PreLogin(BinaryWriter w)
    {
        // Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS, then the terminator.
        (byte token, byte[] data)[] options = { (0, new byte[] { 8, 0, 0, 0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }) };
        int offset = options.Length * 5 + 1;
        foreach (var (token, data) in options)
        {
            w.Write(token);
            BigEndian(w, (ushort)offset);
            BigEndian(w, (ushort)data.Length);
            offset += data.Length;
        }
        w.Write((byte)0xFF);
        foreach (var (_, data) in options)
            w.Write(data);
    }

    static SqliteConnection Login(BinaryWriter w, byte[] body)
    {
        string LoginString(int at, bool password)
        {
            int offset = BitConverter.ToUInt16(body, at), length = BitConverter.ToUInt16(body, at + 2) * 2;
            byte[] bytes = body.Skip(offset).Take(length).ToArray();
            if (password)
                for (int i = 0; i < bytes.Length; i++)
                {
                    int b = bytes[i] ^ 0xA5;
                    bytes[i] = (byte)(b << 4 | b >> 4);
                }
            return Encoding.Unicode.GetString(bytes);
        }
        string user = LoginString(40, false), password = LoginString(44, true), database = LoginString(68, false);
        if (database == "") database = "master";
        // One user and password from settings.json opens every database, unlike SQL Server, which
        // checks its own logins and database users.
        if (user != User || password != Password)
            return Refuse(w, 18456, "Login failed for user '" + user + "'.");
        if (!Databases.ContainsKey(database))
            return Refuse(w, 4060, "Cannot open database \"" + database + "\" requested by the login. The login failed.");

        EnvChange(w, 1, BVarChar(database), BVarChar("master"));
        EnvChange(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
        EnvChange(w, 4, BVarChar("8000"), BVarChar("4096"));
        byte[] program = BVarChar("Microsoft SQL Server");
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + program.Length + 4));
        w.Write((byte)1);
        BigEndian(w, 0x7400);
        BigEndian(w, 0x0004);
        w.Write(program);
        w.Write(new byte[] { 8, 0, 0, 0 });
        Done(w, 0, 0, 0);
        SqliteConnection conn = new(Databases[database].ConnectionString);
        conn.Open();
        return conn;
    }

    static SqliteConnection Refuse(BinaryWriter w, int number, string message)
    {
        Error(w, number, 14, message);
        Done(w, 0x02, 0, 0);
        return null;
    }

    static void ExecuteRpc(BinaryWriter w, SqliteConnection conn, byte[] body)
    {
        BinaryReader r = new(new MemoryStream(body, HeadersLength(body), body.Length - HeadersLength(body)));
        if (r.ReadUInt16() != 0xFFFF || r.ReadUInt16() != 10)
        {
            Error(w, 2812, 16, "Only sp_executesql is served.");
            Done(w, 0x02, 0, 0);
            return;
        }
        r.ReadUInt16();
        List<(string, object)> values = new();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            r.ReadByte();
            byte type = r.ReadByte();
            object value;
            // Only nvarchar parameters are read. SQL Server also accepts int, datetime and other
            // types, which this stub refuses with error 8016.
            if (type == 0xE7)
            {
                r.ReadUInt16();
                r.ReadBytes(5);
                ushort length = r.ReadUInt16();
                value = length == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(r.ReadBytes(length));
            }
            else
            {
                Error(w, 8016, 16, "Parameter type 0x" + type.ToString("X2") + " is not served.");
                Done(w, 0x02, 0, 0);
                return;
            }
            values.Add((name, value));
        }
        // values[0] is @stmt, values[1] @params (the declarations, which SQLite does not need).
        Execute(w, conn, (string)values[0].Item2, values.Skip(2).ToList());
    }

    static void Execute(BinaryWriter w, SqliteConnection conn, string sql, List<(string, object)> values)
    {
        // All queries from all connections run one at a time under this lock, whereas SQL Server
        // runs sessions in parallel.
        lock (Gate)
        {
            try
            {
                using SqliteCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                foreach (var (name, value) in values)
                    cmd.Parameters.AddWithValue(name, value);
                using SqliteDataReader reader = cmd.ExecuteReader();
                do
                {
                    if (reader.FieldCount == 0)
                        continue;
                    w.Write((byte)0x81);
                    w.Write((ushort)reader.FieldCount);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        w.Write(0);
                        w.Write((ushort)1);
                        // Every column is sent as nvarchar(8000) text whatever its SQLite type,
                        // unlike SQL Server, which sends each column's own type.
                        w.Write((byte)0xE7);
                        w.Write((ushort)8000);
                        w.Write(Collation);
                        w.Write(BVarChar(reader.GetName(i)));
                    }
                    long count = 0;
                    for (; reader.Read(); count++)
                    {
                        w.Write((byte)0xD1);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            if (reader.IsDBNull(i))
                            {
                                w.Write((ushort)0xFFFF);
                                continue;
                            }
                            byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                            w.Write((ushort)text.Length);
                            w.Write(text);
                        }
                    }
                    Done(w, 0x11, 0xC1, count);
                } while (reader.NextResult());
                Done(w, 0x10, 0, reader.RecordsAffected < 0 ? 0 : reader.RecordsAffected);
            }
            catch (SqliteException e)
            {
                // Every SQLite error becomes error 50000, severity 16, with SQLite's own text, not
                // the number SQL Server would raise.
                Error(w, 50000, 16, e.Message);
                Done(w, 0x02, 0, 0);
            }
        }
    }

    static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + newValue.Length + oldValue.Length));
        w.Write(type);
        w.Write(newValue);
        w.Write(oldValue);
    }

    static void Error(BinaryWriter w, int number, byte severity, string message)
    {
        byte[] text = Encoding.Unicode.GetBytes(message), server = BVarChar("stand-in"), proc = BVarChar("");
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + proc.Length + 4));
        w.Write(number);
        w.Write((byte)1);
        w.Write(severity);
        w.Write((ushort)message.Length);
        w.Write(text);
        w.Write(server);
        w.Write(proc);
        w.Write(0);
    }

    static void Done(BinaryWriter w, ushort status, ushort command, long count)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write(command);
        w.Write(count);
    }

    static byte[] BVarChar(string value) => new[] { (byte)value.Length }.Concat(Encoding.Unicode.GetBytes(value)).ToArray();

    static void BigEndian(BinaryWriter w, ushort value)
    {
        w.Write((byte)(value >> 8));
        w.Write((byte)value);
    }
}
