/*
 * Serves one client connection: Run reads whole TDS messages, answers prelogin and login, and
 * hands each SQL batch to Execute and each RPC through Rpc to Execute. Execute translates the SQL,
 * and Run deals with USE and BACKUP/RESTORE itself before sending the rest through Query, whose
 * rows ResultSet turns into tokens. The session holds one PostgreSQL connection, which Use
 * replaces at login, on USE and on reconnecting after a broken backend. Each reply is built whole
 * in a TokenWriter, then Send splits it into packets of the size the login asked for.
 */
using System.Data;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace TdsServer;

// One client connection: TDS packets in, PostgreSQL work, TDS tokens out.
class Session
{
    const byte Tabular = 0x04, Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;
    static readonly Encoding Unicode = Encoding.Unicode;

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly string postgres;
    string user, password, loginDatabase, database;
    NpgsqlConnection connection;
    int packetSize = 4096;

    public Session(TcpClient client, string postgres)
    {
        this.client = client;
        this.postgres = postgres;
        stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            using (client)
            {
                while (true)
                {
                    var (type, status, data) = ReadMessage();
                    if (type == 0x12)
                        Send(PreloginResponse());
                    else if (type == 0x10 && !Login(data))
                        return;
                    else if (type == 0x01 || type == 0x03)
                    {
                        // On a reset request only the database is switched back; SQL Server also
                        // resets the rest of the session's state, such as temporary tables and SET
                        // options.
                        if ((status & 0x08) != 0 && database != loginDatabase)
                            Use(loginDatabase);
                        var reader = new BinaryReader(new MemoryStream(data));
                        reader.ReadBytes(reader.ReadInt32() - 4); // ALL_HEADERS
                        Send(type == 0x01 ? Execute(Unicode.GetString(data, (int)reader.BaseStream.Position, data.Length - (int)reader.BaseStream.Position), null, false)
                                          : Rpc(reader));
                    }
                    else if (type == 0x06)
                        Send(DoneToken(Done, 0x20, 0));
                    else if (type == 0x0E)
                        Send(DoneToken(Done, 0, 0));
                }
            }
        }
        catch (Exception ex) when (!(ex is EndOfStreamException || ex is IOException))
        {
            Console.WriteLine("Session closed: " + ex.Message);
        }
        catch (Exception) { } // the client went away
        finally
        {
            connection?.Dispose();
        }
    }

    (byte type, byte status, byte[] data) ReadMessage()
    {
        var data = new MemoryStream();
        byte type, status, first = 0;
        do
        {
            byte[] header = ReadExactly(8);
            type = header[0];
            status = header[1];
            if (data.Length == 0)
                first = status;
            data.Write(ReadExactly(((header[2] << 8) | header[3]) - 8));
        } while ((status & 0x01) == 0);
        return (type, first, data.ToArray());
    }

    byte[] ReadExactly(int count)
    {
        var buffer = new byte[count];
        for (int read = 0, n; read < count; read += n)
            if ((n = stream.Read(buffer, read, count - read)) == 0)
                throw new EndOfStreamException();
        return buffer;
    }

    void Send(byte[] message)
    {
        int chunk = packetSize - 8;
        byte packetId = 1;
        for (int offset = 0; offset == 0 || offset < message.Length; offset += chunk)
        {
            int length = Math.Min(chunk, message.Length - offset);
            bool last = offset + length >= message.Length;
            stream.Write(new byte[] { Tabular, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 });
            stream.Write(message, offset, length);
        }
    }

    static byte[] PreloginResponse()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off), terminator.
        return new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
                            15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0 };
    }

    bool Login(byte[] data)
    {
        Func<int, string> text = at => Unicode.GetString(data, BitConverter.ToUInt16(data, at), BitConverter.ToUInt16(data, at + 2) * 2);
        packetSize = BitConverter.ToInt32(data, 8);
        user = text(40);
        int passwordAt = BitConverter.ToUInt16(data, 44);
        var bytes = new byte[BitConverter.ToUInt16(data, 46) * 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            byte b = (byte)(data[passwordAt + i] ^ 0xA5);
            bytes[i] = (byte)((b << 4) | (b >> 4));
        }
        password = Unicode.GetString(bytes);
        loginDatabase = text(68);
        var tokens = new TokenWriter();
        try
        {
            Use(loginDatabase);
        }
        catch (Exception ex)
        {
            tokens.Error(18456, 14, "Login failed for user '" + user + "'. " + ((ex as PostgresException)?.MessageText ?? ex.Message));
            tokens.Write(DoneToken(Done, DoneError, 0));
            Send(tokens.ToArray());
            return false;
        }
        tokens.EnvChange(1, database, "master");
        tokens.Byte(0xE3).UShort(8).Byte(7).Byte(5).Bytes(ResultSet.Collation).Byte(0);
        tokens.EnvChange(4, packetSize.ToString(), "4096");
        var ack = new TokenWriter().Byte(1).Bytes(new byte[] { 0x74, 0, 0, 4 }).BVarChar("Microsoft SQL Server").Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        tokens.Byte(0xAD).UShort(ack.Length).Bytes(ack.ToArray());
        tokens.Write(DoneToken(Done, 0, 0));
        Send(tokens.ToArray());
        return true;
    }

    void Use(string name)
    {
        // There is no master database here, so master or no name maps to PostgreSQL's postgres
        // database; names are lower-cased for PostgreSQL.
        if (string.IsNullOrEmpty(name) || name.Equals("master", StringComparison.OrdinalIgnoreCase))
            name = "postgres";
        var next = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(postgres)
        {
            Username = user, Password = password, Database = name.ToLowerInvariant(), Pooling = false, CommandTimeout = 0
        }.ConnectionString);
        next.Open();
        connection?.Dispose();
        connection = next;
        database = name;
    }

    byte[] Rpc(BinaryReader reader)
    {
        int nameLength = reader.ReadUInt16();
        string procedure = nameLength == 0xFFFF ? "#" + reader.ReadUInt16() : Unicode.GetString(reader.ReadBytes(nameLength * 2));
        reader.ReadUInt16(); // option flags
        var parameters = new List<NpgsqlParameter>();
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            string name = Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
            reader.ReadByte(); // status flags
            parameters.Add(new NpgsqlParameter(name, ParameterValue.Read(reader) ?? DBNull.Value));
        }
        if (procedure == "#10" || procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            return Execute((string)parameters[0].Value, parameters.Skip(2).ToList(), true);
        // Any other procedure runs as a PostgreSQL CALL with its arguments in the order sent, and
        // no output parameter values are sent back.
        string call = "CALL " + procedure + "(" + string.Join(", ", parameters.Select(p => p.ParameterName)) + ")";
        return Execute(call, parameters, true);
    }

    byte[] Execute(string sql, List<NpgsqlParameter> parameters, bool rpc)
    {
        var tokens = new TokenWriter();
        byte done = rpc ? DoneInProc : Done;
        try
        {
            long affected = Run(Translator.ToPostgreSql(sql), parameters, tokens, done);
            tokens.Write(DoneToken(done, (ushort)(affected >= 0 ? DoneCount : 0), affected));
        }
        catch (Exception ex) when (ex is NpgsqlException || ex is InvalidOperationException || ex is TdsException)
        {
            tokens = new TokenWriter();
            var pg = ex as PostgresException;
            // Only PostgreSQL's undefined-table state gets SQL Server's number 208; every other
            // failure is reported as error 50000 with severity 16.
            tokens.Error(pg?.SqlState == "42P01" ? 208 : 50000, 16, pg?.MessageText ?? ex.Message);
            tokens.Write(DoneToken(done, DoneError, 0));
        }
        if (rpc)
        {
            tokens.Byte(0x79).Int(0);
            tokens.Write(DoneToken(DoneProc, 0, 0));
        }
        return tokens.ToArray();
    }

    long Run(string sql, List<NpgsqlParameter> parameters, TokenWriter tokens, byte done)
    {
        Func<string, object> value = text => text.StartsWith("@") ? parameters.First(p => p.ParameterName.Equals(text, StringComparison.OrdinalIgnoreCase)).Value
                                                                   : text.Trim('\'', '[', ']');
        // USE is handled only at the start of a batch, after any comment lines; a USE anywhere
        // else goes on to PostgreSQL as written.
        Match use = Regex.Match(sql, @"^(\s*--[^\n]*)*\s*USE\s+(\w+)\s*;?\s*", RegexOptions.IgnoreCase);
        if (use.Success)
        {
            Use(use.Groups[2].Value);
            tokens.EnvChange(1, database, database);
            sql = sql.Substring(use.Length);
            if (sql.Trim().Length == 0)
                return -1;
        }
        Match backup = Regex.Match(sql, @"^\s*(BACKUP|RESTORE)\s+DATABASE\s+(@\w+|\w+)\s+(TO|FROM)\s+DISK\s*=\s*(@\w+|'[^']*')", RegexOptions.IgnoreCase);
        if (backup.Success)
        {
            bool isBackup = backup.Groups[1].Value.Equals("BACKUP", StringComparison.OrdinalIgnoreCase);
            string db = Convert.ToString(value(backup.Groups[2].Value)).ToLowerInvariant(), file = Convert.ToString(value(backup.Groups[4].Value));
            PgTool(isBackup ? "pg_dump" : "pg_restore", isBackup ? new[] { "-Fc", "-d", db, "-f", file } : new[] { "--clean", "--if-exists", "--no-owner", "-d", db, file });
            return -1;
        }
        try
        {
            return Query(sql, parameters, tokens, done);
        }
        catch (NpgsqlException) when (connection.FullState.HasFlag(ConnectionState.Broken))
        {
            Use(database); // the backend was ended (a database dropped or its sessions killed): connect again
            return Query(sql, parameters, tokens, done);
        }
    }

    long Query(string sql, List<NpgsqlParameter> parameters, TokenWriter tokens, byte done)
    {
        using var command = new NpgsqlCommand(sql, connection);
        foreach (var parameter in parameters ?? new List<NpgsqlParameter>())
            command.Parameters.Add(parameter.Clone());
        using var reader = command.ExecuteReader();
        do
        {
            if (reader.FieldCount == 0)
                continue;
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            long count = ResultSet.Write(tokens, reader, rows);
            tokens.Write(DoneToken(done, DoneMore | DoneCount, count, 0xC1));
        } while (reader.NextResult());
        return reader.RecordsAffected;
    }

    void PgTool(string tool, string[] arguments)
    {
        var builder = new NpgsqlConnectionStringBuilder(postgres);
        var start = new ProcessStartInfo(tool) { RedirectStandardError = true };
        foreach (string argument in new[] { "-h", builder.Host, "-p", builder.Port.ToString(), "-U", user }.Concat(arguments))
            start.ArgumentList.Add(argument);
        start.Environment["PGPASSWORD"] = password;
        using var process = Process.Start(start);
        string errors = process.StandardError.ReadToEnd();
        process.WaitForExit();
        if (process.ExitCode != 0)
            throw new TdsException(tool + " failed: " + errors.Trim());
    }

    // curCommand 0xC1 (SELECT): SqlClient leaves its rows out of the rows affected.
    static byte[] DoneToken(byte token, ushort status, long count, int curCommand = 0)
    {
        return new TokenWriter().Byte(token).UShort(status).UShort(curCommand).Long(Math.Max(count, 0)).ToArray();
    }
}

class TdsException(string message) : Exception(message);
