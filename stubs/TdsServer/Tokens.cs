/*
 * Builds the TDS token bytes a session sends and reads the RPC parameter values it receives.
 * TokenWriter appends little-endian fields; ResultSet turns a PostgreSQL reader's columns and its
 * buffered rows into column metadata followed by one row token per row; ParameterValue decodes one
 * parameter per call and throws on a type it does not handle.
 */
using System.Text;
using Npgsql;

namespace TdsServer;

// Little-endian TDS token stream.
class TokenWriter
{
    readonly MemoryStream buffer = new MemoryStream();

    public int Length => (int)buffer.Length;
    public byte[] ToArray() => buffer.ToArray();
    public void Write(byte[] bytes) => buffer.Write(bytes);
    public TokenWriter Bytes(byte[] bytes) { buffer.Write(bytes); return this; }
    public TokenWriter Byte(int value) { buffer.WriteByte((byte)value); return this; }
    public TokenWriter UShort(int value) => Bytes(BitConverter.GetBytes((ushort)value));
    public TokenWriter Int(int value) => Bytes(BitConverter.GetBytes(value));
    public TokenWriter Long(long value) => Bytes(BitConverter.GetBytes(value));
    public TokenWriter BVarChar(string text) => Byte(text.Length).Bytes(Encoding.Unicode.GetBytes(text));
    public TokenWriter USVarChar(string text) => UShort(text.Length).Bytes(Encoding.Unicode.GetBytes(text));

    public void EnvChange(int type, string newValue, string oldValue)
    {
        var change = new TokenWriter().Byte(type).BVarChar(newValue).BVarChar(oldValue);
        Byte(0xE3).UShort(change.Length).Bytes(change.ToArray());
    }

    public void Error(int number, int severity, string message)
    {
        var error = new TokenWriter().Int(number).Byte(1).Byte(severity).USVarChar(message).BVarChar("TdsServer").BVarChar("").Int(1);
        Byte(0xAA).UShort(error.Length).Bytes(error.ToArray());
    }

    // PLP value (nvarchar(max), varbinary(max)): total length, one chunk, terminator.
    public void Plp(byte[] value)
    {
        if (value == null)
        {
            Long(-1);
            return;
        }
        Long(value.Length);
        if (value.Length > 0)
            Int(value.Length).Bytes(value);
        Int(0);
    }
}

// A result set: COLMETADATA and ROW tokens typed from the PostgreSQL columns' .NET types.
static class ResultSet
{
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    public static readonly DateTime Epoch = new DateTime(1900, 1, 1); // day 0 of datetime

    public static long Write(TokenWriter tokens, NpgsqlDataReader reader, List<object[]> rows)
    {
        int columns = reader.FieldCount;
        var types = new Type[columns];
        var scales = new byte[columns];
        tokens.Byte(0x81).UShort(columns);
        for (int i = 0; i < columns; i++)
        {
            Type type = types[i] = reader.GetFieldType(i);
            // Every column is declared nullable, and any .NET type not handled below goes out as
            // nvarchar(max) text in the invariant culture, where SQL Server would send the
            // column's own type.
            tokens.Int(0).UShort(0x0001); // user type, nullable
            if (type == typeof(int) || type == typeof(long) || type == typeof(short))
                tokens.Byte(0x26).Byte(type == typeof(int) ? 4 : type == typeof(long) ? 8 : 2);
            else if (type == typeof(bool))
                tokens.Byte(0x68).Byte(1);
            else if (type == typeof(double) || type == typeof(float))
                tokens.Byte(0x6D).Byte(type == typeof(double) ? 8 : 4);
            else if (type == typeof(DateTime))
                tokens.Byte(0x6F).Byte(8);
            else if (type == typeof(decimal))
            {
                // A decimal column always claims precision 38 and takes the largest scale found in
                // its rows: values 1.5 and 2.25 give scale 2, and with no rows the scale is 0.
                scales[i] = (byte)rows.Select(r => r[i] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max();
                tokens.Byte(0x6C).Byte(17).Byte(38).Byte(scales[i]);
            }
            else if (type == typeof(byte[]))
                tokens.Byte(0xA5).UShort(0xFFFF);
            else
                tokens.Byte(0xE7).UShort(0xFFFF).Bytes(Collation);
            tokens.BVarChar(reader.GetName(i));
        }
        foreach (object[] row in rows)
        {
            tokens.Byte(0xD1);
            for (int i = 0; i < columns; i++)
                WriteValue(tokens, types[i], scales[i], row[i] is DBNull ? null : row[i]);
        }
        return rows.Count;
    }

    /// <summary>
    /// A DateTime's time of day is sent in 1/300 second units, so 12:00:00, which is 43,200,000 ms,
    /// becomes 12,960,000.
    /// </summary>
    static void WriteValue(TokenWriter tokens, Type type, byte scale, object value)
    {
        if (type == typeof(byte[]))
            tokens.Plp((byte[])value);
        else if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(bool) || type == typeof(double) || type == typeof(float) || type == typeof(DateTime) || type == typeof(decimal))
        {
            if (value == null)
                tokens.Byte(0);
            else if (value is int n) tokens.Byte(4).Int(n);
            else if (value is long l) tokens.Byte(8).Long(l);
            else if (value is short s) tokens.Byte(2).UShort(s);
            else if (value is bool b) tokens.Byte(1).Byte(b ? 1 : 0);
            else if (value is double d) tokens.Byte(8).Bytes(BitConverter.GetBytes(d));
            else if (value is float f) tokens.Byte(4).Bytes(BitConverter.GetBytes(f));
            else if (value is DateTime t)
                tokens.Byte(8).Int((t.Date - Epoch).Days).Int((int)Math.Round(t.TimeOfDay.TotalMilliseconds * 0.3));
            else
            {
                decimal m = Math.Round((decimal)value * (decimal)Math.Pow(10, scale));
                int[] bits = decimal.GetBits(Math.Abs(m));
                tokens.Byte(17).Byte(m < 0 ? 0 : 1).Int(bits[0]).Int(bits[1]).Int(bits[2]).Int(0);
            }
        }
        else
            tokens.Plp(value == null ? null : Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
    }
}

// RPC parameter values as SqlClient sends them.
static class ParameterValue
{
    public static object Read(BinaryReader reader)
    {
        byte type = reader.ReadByte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:
            {
                reader.ReadByte();
                int length = reader.ReadByte();
                if (length == 0) return null;
                byte[] data = reader.ReadBytes(length);
                if (type == 0x68) return data[0] != 0;
                if (type == 0x6D) return length == 8 ? BitConverter.ToDouble(data) : BitConverter.ToSingle(data);
                if (type == 0x6F) return ResultSet.Epoch.AddDays(BitConverter.ToInt32(data)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(data, 4) / 0.3));
                long integer = length == 1 ? data[0] : length == 2 ? BitConverter.ToInt16(data) : length == 4 ? BitConverter.ToInt32(data) : BitConverter.ToInt64(data);
                return integer >= int.MinValue && integer <= int.MaxValue ? (object)(int)integer : integer; // int widens in PostgreSQL, bigint doesn't narrow
            }
            case 0x6A: case 0x6C:
            {
                reader.ReadBytes(2);
                int scale = reader.ReadByte(), length = reader.ReadByte();
                if (length == 0) return null;
                bool positive = reader.ReadByte() == 1;
                var magnitude = new int[4];
                for (int i = 0; i < (length - 1) / 4; i++) magnitude[i] = reader.ReadInt32();
                return new decimal(magnitude[0], magnitude[1], magnitude[2], !positive, (byte)scale);
            }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
            {
                int maxLength = reader.ReadUInt16();
                bool text = type != 0xA5 && type != 0xAD;
                if (text) reader.ReadBytes(5);
                byte[] data;
                if (maxLength == 0xFFFF)
                {
                    if (reader.ReadUInt64() == ulong.MaxValue) return null;
                    var plp = new MemoryStream();
                    for (int chunk; (chunk = reader.ReadInt32()) != 0;) plp.Write(reader.ReadBytes(chunk));
                    data = plp.ToArray();
                }
                else
                {
                    int length = reader.ReadUInt16();
                    if (length == 0xFFFF) return null;
                    data = reader.ReadBytes(length);
                }
                if (!text) return data;
                return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
            }
            default:
                throw new TdsException("Parameter type 0x" + type.ToString("X2") + " is not supported by the SQL Server stand-in.");
        }
    }
}
