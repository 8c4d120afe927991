// Part of the stand-in for SQL Server: the TDS packets, tokens, type infos and values it reads and writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// A TDS TYPE_INFO: the type byte and what follows it. The types are those SqlClient sends for 043's parameters
    /// and those the PostgreSQL results are sent back as.
    /// </summary>
    internal sealed class TdsType
    {
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

        public byte Type;
        public int MaxLength;
        public byte Scale;
        public byte[] TypeCollation;

        public TdsType(byte type, int maxLength = 0, byte scale = 0)
        {
            Type = type;
            MaxLength = maxLength;
            Scale = scale;
            if (Type == 0xE7) TypeCollation = Collation;
        }

        public bool IsPlp => Type == 0xF1 || (Type is 0xA5 or 0xE7 && MaxLength == 0xFFFF);

        /// <summary>The type a PostgreSQL column or value is sent back as (by its type name).</summary>
        public static TdsType FromPostgres(string pgType)
        {
            switch (pgType)
            {
                case "integer": return new TdsType(0x26, 4);
                case "bigint": return new TdsType(0x26, 8);
                case "smallint": return new TdsType(0x26, 2);
                case "boolean": return new TdsType(0x68, 1);
                case "double precision": return new TdsType(0x6D, 8);
                case "bytea": return new TdsType(0xA5, 0xFFFF);
                case "timestamp without time zone": return new TdsType(0x2A, 0, 7);
                case "uuid": return new TdsType(0x24, 16);
                default: return new TdsType(0xE7, 0xFFFF);
            }
        }

        /// <summary>Reads a TYPE_INFO (not a table-valued one).</summary>
        public static TdsType Read(TdsReader r)
        {
            byte type = r.Byte();
            var t = new TdsType(type);
            switch (type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x24: t.MaxLength = r.Byte(); break;
                case 0x2A: t.Scale = r.Byte(); break;
                case 0xA5: case 0xAD: t.MaxLength = r.UShort(); break;
                case 0xE7: t.MaxLength = r.UShort(); t.TypeCollation = r.Bytes(5); break;
                case 0xF1: r.Byte(); break; // no schema
                // Only these type bytes are read and any other throws NotSupportedException, where
                // SQL Server accepts every TDS data type in a parameter's TYPE_INFO.
                default: throw new NotSupportedException("TDS type 0x" + type.ToString("X2") + " is not supported");
            }
            return t;
        }

        public void Write(TdsWriter w)
        {
            w.Byte(Type);
            switch (Type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x24: w.Byte((byte)MaxLength); break;
                case 0x2A: w.Byte(Scale); break;
                case 0xA5: case 0xAD: w.UShort(MaxLength); break;
                case 0xE7: w.UShort(MaxLength); w.Bytes(TypeCollation); break;
            }
        }

        /// <summary>Reads a value of this type (TYPE_VARBYTE) as a .NET value, null for NULL.</summary>
        public object ReadValue(TdsReader r)
        {
            if (IsPlp)
            {
                byte[] data = r.Plp();
                return data == null ? null : Type == 0xA5 ? data : Text(data);
            }
            int length;
            switch (Type)
            {
                case 0xA5: case 0xAD: case 0xE7:
                    length = r.UShort();
                    if (length == 0xFFFF) return null;
                    break;
                default:
                    length = r.Byte();
                    if (length == 0) return null;
                    break;
            }
            byte[] b = r.Bytes(length);
            switch (Type)
            {
                case 0x26: return length == 2 ? (object)BitConverter.ToInt16(b) : length == 4 ? (object)BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
                case 0x68: return b[0] != 0;
                case 0x6D: return BitConverter.ToDouble(b);
                case 0x6F: return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * 100000m / 3m));
                case 0x24: return new Guid(b);
                case 0x2A: return Date(b, length - 3).AddTicks(Time(b, 0, length - 3));
                case 0xA5: case 0xAD: return b;
                default: return Text(b);
            }
        }

        private static string Text(byte[] data)
        {
            string s = Encoding.Unicode.GetString(data);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }

        private static DateTime Date(byte[] b, int at) => new DateTime(1, 1, 1).AddDays(b[at] | (b[at + 1] << 8) | (b[at + 2] << 16));

        private long Time(byte[] b, int at, int length)
        {
            long units = 0;
            for (int i = length - 1; i >= 0; i--) units = (units << 8) | b[at + i];
            for (int s = Scale; s < 7; s++) units *= 10;
            return units;
        }

        /// <summary>Writes a value (a .NET value from PostgreSQL or the client, null for NULL) as this type.</summary>
        public void WriteValue(TdsWriter w, object value)
        {
            if (value is DBNull) value = null;
            if (IsPlp)
            {
                w.Plp(value == null ? null : Type == 0xA5 ? (byte[])value : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture)));
                return;
            }
            var inv = CultureInfo.InvariantCulture;
            switch (Type)
            {
                case 0x26:
                    if (value == null) { w.Byte(0); return; }
                    w.Byte((byte)MaxLength);
                    switch (MaxLength)
                    {
                        case 2: w.Bytes(BitConverter.GetBytes(Convert.ToInt16(value, inv))); break;
                        case 4: w.Int(Convert.ToInt32(value, inv)); break;
                        default: w.Long(Convert.ToInt64(value, inv)); break;
                    }
                    return;
                case 0x68:
                    if (value == null) { w.Byte(0); return; }
                    w.Byte(1);
                    w.Byte(Convert.ToBoolean(value, inv) ? (byte)1 : (byte)0);
                    return;
                case 0x6D:
                    if (value == null) { w.Byte(0); return; }
                    w.Byte((byte)MaxLength);
                    w.Bytes(BitConverter.GetBytes(Convert.ToDouble(value, inv)));
                    return;
                case 0x24:
                    if (value == null) { w.Byte(0); return; }
                    w.Byte(16);
                    w.Bytes(((Guid)value).ToByteArray());
                    return;
                case 0x2A:
                    if (value == null) { w.Byte(0); return; }
                    var dt = (DateTime)value;
                    int timeBytes = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
                    w.Byte((byte)(timeBytes + 3));
                    WriteTime(w, dt.TimeOfDay.Ticks, timeBytes);
                    WriteDate(w, dt);
                    return;
                case 0xAD:
                    if (value == null) { w.UShort(0xFFFF); return; }
                    byte[] data = (byte[])value;
                    Array.Resize(ref data, Math.Max(data.Length, MaxLength));
                    w.UShort(data.Length);
                    w.Bytes(data);
                    return;
                default: throw new NotSupportedException("TDS type 0x" + Type.ToString("X2") + " is not supported");
            }
        }

        private void WriteTime(TdsWriter w, long ticks, int bytes)
        {
            for (int s = Scale; s < 7; s++) ticks /= 10;
            for (int i = 0; i < bytes; i++, ticks >>= 8) w.Byte((byte)ticks);
        }

        private static void WriteDate(TdsWriter w, DateTime d)
        {
            int days = (d.Date - new DateTime(1, 1, 1)).Days;
            w.Byte((byte)days); w.Byte((byte)(days >> 8)); w.Byte((byte)(days >> 16));
        }
    }

    /// <summary>Reads the payload of one TDS message.</summary>
    internal sealed class TdsReader
    {
        private readonly byte[] _data;
        public int Position;

        public TdsReader(byte[] data, int position = 0) { _data = data; Position = position; }

        public bool AtEnd => Position >= _data.Length;
        public byte Peek() => _data[Position];
        public byte Byte() => _data[Position++];
        public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(_data, Position, b, 0, n); Position += n; return b; }
        public int UShort() { int v = BitConverter.ToUInt16(_data, Position); Position += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(_data, Position); Position += 4; return v; }
        public long Long() { long v = BitConverter.ToInt64(_data, Position); Position += 8; return v; }
        public string Chars(int count) { string s = Encoding.Unicode.GetString(_data, Position, count * 2); Position += count * 2; return s; }
        public string BVarChar() => Chars(Byte());
        public string UsVarChar() => Chars(UShort());

        /// <summary>A partially length-prefixed value: null for PLP NULL.</summary>
        public byte[] Plp()
        {
            if (Long() == -1) return null;
            var result = new MemoryStream();
            for (int chunk = Int(); chunk != 0; chunk = Int())
            {
                result.Write(_data, Position, chunk);
                Position += chunk;
            }
            return result.ToArray();
        }
    }

    /// <summary>Builds a TDS response and sends it in packets.</summary>
    internal sealed class TdsWriter
    {
        private readonly MemoryStream _data = new MemoryStream();

        public void Byte(byte b) => _data.WriteByte(b);
        public void Bytes(byte[] b) => _data.Write(b, 0, b.Length);
        public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
        public void Int(int v) => Bytes(BitConverter.GetBytes(v));
        public void Long(long v) => Bytes(BitConverter.GetBytes(v));
        public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public void Plp(byte[] data)
        {
            if (data == null) { Long(-1); return; }
            Long(data.Length);
            if (data.Length > 0) { Int(data.Length); Bytes(data); }
            Int(0);
        }

        /// <summary>A token with a two-byte length before its body.</summary>
        public void Token(byte token, Action<TdsWriter> body)
        {
            var inner = new TdsWriter();
            body(inner);
            Byte(token);
            UShort((int)inner._data.Length);
            inner._data.WriteTo(_data);
        }

        public void EnvChange(byte type, string newValue, string oldValue) =>
            Token(0xE3, t => { t.Byte(type); t.BVarChar(newValue); t.BVarChar(oldValue); });

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue) =>
            Token(0xE3, t => { t.Byte(type); t.Byte((byte)newValue.Length); t.Bytes(newValue); t.Byte((byte)oldValue.Length); t.Bytes(oldValue); });

        public void Error(int number, byte severity, string message) =>
            Token(0xAA, t =>
            {
                // The state byte is always 1 here, where SQL Server sends the state the error was
                // raised with.
                t.Int(number); t.Byte(1); t.Byte(severity);
                // The server name is fixed, the procedure name is empty and the line number is
                // always 1, where SQL Server sends its instance name and, for an error inside a
                // procedure or batch, the procedure and line it came from.
                t.UsVarChar(message); t.BVarChar("SqlServerStandIn"); t.BVarChar(""); t.Int(1);
            });

        public const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        public void Done(byte token, int status, int command = 0, long rows = 0)
        {
            Byte(token); UShort(status); UShort(command); Long(rows);
        }

        public void ResultSet(ResultSet set)
        {
            Byte(0x81);
            UShort(set.Columns.Count);
            foreach (var (name, type) in set.Columns)
            {
                // Every column gets user type 0 and flags 0x0001, so it is marked nullable with no
                // other flag set, where SQL Server sets these flags from the column's real
                // definition.
                Int(0); UShort(0x0001);
                type.Write(this);
                BVarChar(name);
            }
            foreach (object[] row in set.Rows)
            {
                Byte(0xD1);
                for (int i = 0; i < row.Length; i++) set.Columns[i].Type.WriteValue(this, row[i]);
            }
        }

        /// <summary>Sends everything written as one message of the given packet size.</summary>
        public void Send(Stream stream, int packetSize)
        {
            byte[] all = _data.ToArray();
            int offset = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(packetSize - 8, all.Length - offset);
                bool last = offset + n >= all.Length;
                // The two SPID bytes stay 0, where SQL Server puts the session's process id in
                // every packet header.
                var header = new byte[] { 0x04, last ? (byte)1 : (byte)0, (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, packetId++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(all, offset, n);
                offset += n;
            } while (offset < all.Length);
            stream.Flush();
        }
    }

    /// <summary>A result set: its columns and rows, as sent to the client.</summary>
    internal sealed class ResultSet
    {
        public readonly List<(string Name, TdsType Type)> Columns = new List<(string, TdsType)>();
        public readonly List<object[]> Rows = new List<object[]>();
    }
}
