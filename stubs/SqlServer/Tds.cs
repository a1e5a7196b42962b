// Stand-in for the club's SQL Server (not the database): the TDS wire-format pieces it needs —
// packets, a byte reader/writer, and TYPE_INFO with value decoding/encoding. No procedure logic lives here.
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>One TDS message (one or more packets up to the end-of-message bit).</summary>
    internal sealed class TdsMessage
    {
        public byte Type;
        public byte[] Payload;

        /// <summary>Reads the next message; null when the client closed the connection between messages.</summary>
        public static TdsMessage Read(Stream s)
        {
            var body = new MemoryStream();
            var header = new byte[8];
            byte type = 0;
            for (int n = 0; ; n++)
            {
                if (!ReadExactly(s, header, 8))
                {
                    if (n == 0) return null;
                    throw new InvalidDataException("connection closed inside a message");
                }
                int len = header[2] << 8 | header[3];
                if (len < 8) throw new InvalidDataException("bad packet length " + len);
                if (n > 0 && header[0] != type) throw new InvalidDataException("packet type changed inside a message");
                type = header[0];
                var data = new byte[len - 8];
                if (!ReadExactly(s, data, data.Length)) throw new InvalidDataException("connection closed inside a packet");
                body.Write(data, 0, data.Length);
                if (body.Length > 256 * 1024 * 1024) throw new InvalidDataException("message too large");
                if ((header[1] & 0x01) != 0) break;
            }
            return new TdsMessage { Type = type, Payload = body.ToArray() };
        }

        /// <summary>Sends a message split into packets of at most packetSize bytes.</summary>
        public static void Write(Stream s, byte type, byte[] payload, int packetSize)
        {
            int chunk = packetSize - 8, pos = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(chunk, payload.Length - pos);
                bool last = pos + n >= payload.Length;
                var p = new byte[n + 8];
                p[0] = type;
                p[1] = (byte)(last ? 0x01 : 0x00);
                p[2] = (byte)((n + 8) >> 8);
                p[3] = (byte)(n + 8);
                // Bytes 4 and 5 (the SPID) and byte 7 stay zero in this stub. SQL Server puts the
                // session's process id into bytes 4 and 5 of the packets it sends.
                p[6] = id++;
                Buffer.BlockCopy(payload, pos, p, 8, n);
                s.Write(p, 0, p.Length);
                pos += n;
            } while (pos < payload.Length);
            s.Flush();
        }

        private static bool ReadExactly(Stream s, byte[] buf, int count)
        {
            int got = 0;
            while (got < count)
            {
                int n = s.Read(buf, got, count - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }
    }

    /// <summary>Little-endian reader over a message payload; any overrun is malformed input.</summary>
    internal sealed class TdsReader
    {
        private readonly byte[] b;
        public int Pos;

        public TdsReader(byte[] data) { b = data; }
        public bool AtEnd { get { return Pos >= b.Length; } }
        public byte Peek() { Need(1); return b[Pos]; }
        public byte Byte() { Need(1); return b[Pos++]; }
        public ushort UShort() { Need(2); Pos += 2; return BitConverter.ToUInt16(b, Pos - 2); }
        public int Int() { Need(4); Pos += 4; return BitConverter.ToInt32(b, Pos - 4); }
        public long Long() { Need(8); Pos += 8; return BitConverter.ToInt64(b, Pos - 8); }
        public string Unicode(int chars) { return Encoding.Unicode.GetString(Bytes(chars * 2)); }
        public string BVarChar() { return Unicode(Byte()); }
        public string USVarChar() { return Unicode(UShort()); }

        public byte[] Bytes(int n)
        {
            Need(n);
            var r = new byte[n];
            Buffer.BlockCopy(b, Pos, r, 0, n);
            Pos += n;
            return r;
        }

        private void Need(int n)
        {
            if (n < 0 || Pos + n > b.Length) throw new InvalidDataException("message ends too early");
        }
    }

    /// <summary>Little-endian writer for a response payload.</summary>
    internal sealed class TdsWriter
    {
        private readonly MemoryStream m = new MemoryStream();
        public void Byte(int v) { m.WriteByte((byte)v); }
        public void UShort(int v) { Byte(v); Byte(v >> 8); }
        public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
        public void Long(long v) { Bytes(BitConverter.GetBytes(v)); }
        public void Bytes(byte[] v) { m.Write(v, 0, v.Length); }
        public void Write(byte[] v, int count) { m.Write(v, 0, count); }
        public void BVarChar(string v) { Byte(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }
        public void USVarChar(string v) { UShort(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }
        public byte[] ToArray() { return m.ToArray(); }
    }

    /// <summary>A TDS TYPE_INFO: the type byte and its length/precision/scale/collation, with its value codec.</summary>
    internal sealed class TypeInfo
    {
        public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, MoneyN = 0x6E, DateTimeN = 0x6F, DecimalN = 0x6A, NumericN = 0x6C,
            Guid = 0x24, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, DateTimeOffsetN = 0x2B,
            BigVarBinary = 0xA5, BigVarChar = 0xA7, BigBinary = 0xAD, BigChar = 0xAF, NVarChar = 0xE7, NChar = 0xEF,
            Image = 0x22, Text = 0x23, NText = 0x63, Variant = 0x62, Xml = 0xF1;

        /// <summary>SQL_Latin1_General_CP1_CI_AS, the server's default collation.</summary>
        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public byte Type;
        public int MaxLen;
        public byte Precision, Scale;
        public byte[] Collation;

        private enum Kind { Fixed, ByteLen, Date, Scaled, UShortLen, LongLen, Xml }

        private Kind LenKind
        {
            get
            {
                switch (Type)
                {
                    case 0x1F: case 0x30: case 0x32: case 0x34: case 0x38: case 0x3A: case 0x3B: case 0x3C: case 0x3D: case 0x3E: case 0x7A: case 0x7F:
                        return Kind.Fixed;
                    case Guid: case IntN: case 0x37: case 0x3F: case BitN: case DecimalN: case NumericN: case FltN: case MoneyN: case DateTimeN:
                        return Kind.ByteLen;
                    case DateN: return Kind.Date;
                    case TimeN: case DateTime2N: case DateTimeOffsetN: return Kind.Scaled;
                    case BigVarBinary: case BigVarChar: case BigBinary: case BigChar: case NVarChar: case NChar: return Kind.UShortLen;
                    case Image: case Text: case NText: case Variant: return Kind.LongLen;
                    case Xml: return Kind.Xml;
                    default: throw new NotSupportedException("unsupported TDS type 0x" + Type.ToString("X2"));
                }
            }
        }

        private bool IsChar { get { return Type == BigVarChar || Type == BigChar || Type == NVarChar || Type == NChar || Type == Text || Type == NText; } }
        private bool IsUnicode { get { return Type == NVarChar || Type == NChar || Type == NText || Type == Xml; } }
        private bool IsDecimal { get { return Type == DecimalN || Type == NumericN || Type == 0x37 || Type == 0x3F; } }
        public bool IsPlp { get { return (LenKind == Kind.UShortLen && MaxLen == 0xFFFF) || Type == Xml; } }

        public TypeInfo() { }
        public TypeInfo(byte type, int maxLen) { Type = type; MaxLen = maxLen; if (IsChar) Collation = DefaultCollation; }

        public static TypeInfo Read(TdsReader r)
        {
            var t = new TypeInfo { Type = r.Byte() };
            switch (t.LenKind)
            {
                case Kind.Fixed: t.MaxLen = FixedLen(t.Type); break;
                case Kind.ByteLen:
                    t.MaxLen = r.Byte();
                    if (t.IsDecimal) { t.Precision = r.Byte(); t.Scale = r.Byte(); }
                    break;
                case Kind.Date: t.MaxLen = 3; break;
                case Kind.Scaled: t.Scale = r.Byte(); break;
                case Kind.UShortLen: t.MaxLen = r.UShort(); if (t.IsChar) t.Collation = r.Bytes(5); break;
                case Kind.LongLen: t.MaxLen = r.Int(); if (t.IsChar) t.Collation = r.Bytes(5); break;
                case Kind.Xml: if (r.Byte() != 0) { r.BVarChar(); r.BVarChar(); r.USVarChar(); } break;
            }
            return t;
        }

        public void Write(TdsWriter w)
        {
            w.Byte(Type);
            switch (LenKind)
            {
                case Kind.ByteLen:
                    w.Byte(MaxLen);
                    if (IsDecimal) { w.Byte(Precision); w.Byte(Scale); }
                    break;
                case Kind.Scaled: w.Byte(Scale); break;
                case Kind.UShortLen: w.UShort(MaxLen); if (IsChar) w.Bytes(Collation ?? DefaultCollation); break;
                // This stub always writes "no schema" for XML. SQL Server sends the database,
                // owning schema and schema collection names for typed XML.
                case Kind.Xml: w.Byte(0); break;
                case Kind.Fixed: case Kind.LongLen: throw new InvalidOperationException("not sent by the stand-in");
            }
        }

        /// <summary>The form used when sending a value back: fixed and text/image types become their nullable/max forms.</summary>
        public TypeInfo ForSending()
        {
            // This stub always answers with nullable or max forms. Fixed types become IntN, BitN,
            // FltN, MoneyN or DateTimeN. The NULL type, text, ntext, image and sql_variant become
            // varchar(max), varbinary(max) or nvarchar(max). SQL Server also sends fixed-length
            // types for NOT NULL values and keeps the legacy large types. Write throws for fixed
            // and long-length kinds, so a TypeInfo read from a request must pass through here
            // before it is written back.
            switch (Type)
            {
                case 0x30: return new TypeInfo(IntN, 1);
                case 0x34: return new TypeInfo(IntN, 2);
                case 0x38: return new TypeInfo(IntN, 4);
                case 0x7F: return new TypeInfo(IntN, 8);
                case 0x32: return new TypeInfo(BitN, 1);
                case 0x3B: return new TypeInfo(FltN, 4);
                case 0x3E: return new TypeInfo(FltN, 8);
                case 0x7A: return new TypeInfo(MoneyN, 4);
                case 0x3C: return new TypeInfo(MoneyN, 8);
                case 0x3A: return new TypeInfo(DateTimeN, 4);
                case 0x3D: return new TypeInfo(DateTimeN, 8);
                case 0x37: return new TypeInfo { Type = DecimalN, MaxLen = 17, Precision = Precision, Scale = Scale };
                case 0x3F: return new TypeInfo { Type = NumericN, MaxLen = 17, Precision = Precision, Scale = Scale };
                case Text: return new TypeInfo { Type = BigVarChar, MaxLen = 0xFFFF, Collation = Collation };
                case Image: return new TypeInfo(BigVarBinary, 0xFFFF);
                case NText: case Variant: case 0x1F: return new TypeInfo(NVarChar, 0xFFFF);
                default: return this;
            }
        }

        private static int FixedLen(byte t)
        {
            switch (t)
            {
                case 0x1F: return 0;
                case 0x30: case 0x32: return 1;
                case 0x34: return 2;
                case 0x38: case 0x3A: case 0x3B: case 0x7A: return 4;
                default: return 8;
            }
        }

        /// <summary>Reads a value in this type's wire form; DBNull.Value for NULL.</summary>
        public object ReadValue(TdsReader r)
        {
            byte[] d;
            switch (LenKind)
            {
                case Kind.Fixed:
                    if (MaxLen == 0) return DBNull.Value;
                    d = r.Bytes(MaxLen);
                    break;
                case Kind.ByteLen: case Kind.Date: case Kind.Scaled:
                    int n = r.Byte();
                    if (n == 0) return DBNull.Value;
                    d = r.Bytes(n);
                    break;
                case Kind.LongLen:
                    int ln = r.Int();
                    if (ln == -1) return DBNull.Value;
                    d = r.Bytes(ln);
                    break;
                default:
                    if (IsPlp) { d = ReadPlp(r); if (d == null) return DBNull.Value; break; }
                    int un = r.UShort();
                    if (un == 0xFFFF) return DBNull.Value;
                    d = r.Bytes(un);
                    break;
            }
            return Decode(d);
        }

        private static byte[] ReadPlp(TdsReader r)
        {
            long total = r.Long();
            if (total == -1) return null;
            var m = new MemoryStream();
            for (int len = r.Int(); len != 0; len = r.Int())
            {
                var chunk = r.Bytes(len);
                m.Write(chunk, 0, chunk.Length);
            }
            return m.ToArray();
        }

        private static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        private object Decode(byte[] d)
        {
            switch (Type)
            {
                case 0x30: case 0x34: case 0x38: case 0x7F: case IntN:
                    if (d.Length == 1) return d[0];
                    if (d.Length == 2) return BitConverter.ToInt16(d, 0);
                    if (d.Length == 4) return BitConverter.ToInt32(d, 0);
                    return BitConverter.ToInt64(d, 0);
                case 0x32: case BitN: return d[0] != 0;
                case 0x3B: case 0x3E: case FltN:
                    return d.Length == 4 ? (double)BitConverter.ToSingle(d, 0) : BitConverter.ToDouble(d, 0);
                case 0x7A: case 0x3C: case MoneyN:
                    long cents = d.Length == 4 ? BitConverter.ToInt32(d, 0) : ((long)BitConverter.ToInt32(d, 0) << 32) | BitConverter.ToUInt32(d, 4);
                    return cents / 10000m;
                case 0x3A: case 0x3D: case DateTimeN:
                    if (d.Length == 4) return Base1900.AddDays(BitConverter.ToUInt16(d, 0)).AddMinutes(BitConverter.ToUInt16(d, 2));
                    return Base1900.AddDays(BitConverter.ToInt32(d, 0)).AddTicks((BitConverter.ToUInt32(d, 4) * 10000000L + 150) / 300);
                case 0x37: case 0x3F: case DecimalN: case NumericN:
                    var bits = new int[4];
                    for (int i = 0; i < (d.Length - 1) / 4; i++) bits[i] = BitConverter.ToInt32(d, 1 + 4 * i);
                    var sd = new SqlDecimal(Precision == 0 ? (byte)38 : Precision, Scale, d[0] == 1, bits);
                    try { return sd.Value; } catch (OverflowException) { return sd.ToString(); }
                case DateN: return DateTime.MinValue.AddDays(Date3(d, 0));
                case TimeN: return new TimeSpan(TimeTicks(d, 0, d.Length));
                case DateTime2N: return DateTime.MinValue.AddDays(Date3(d, d.Length - 3)).AddTicks(TimeTicks(d, 0, d.Length - 3));
                case DateTimeOffsetN:
                    var utc = DateTime.MinValue.AddDays(Date3(d, d.Length - 5)).AddTicks(TimeTicks(d, 0, d.Length - 5));
                    var offset = TimeSpan.FromMinutes(BitConverter.ToInt16(d, d.Length - 2));
                    return new DateTimeOffset(utc.Add(offset).Ticks, offset);
                case Guid: return new System.Guid(d);
                case Xml: return Encoding.Unicode.GetString(d).TrimStart('\uFEFF');
                default:
                    if (IsUnicode) return Encoding.Unicode.GetString(d);
                    if (IsChar) return CodePage(Collation).GetString(d);
                    // A sql_variant value ends up here as its raw bytes, with its base-type header
                    // included. SQL Server client libraries decode it to a value of its base type.
                    return d;
            }
        }

        private static int Date3(byte[] d, int at) { return d[at] | d[at + 1] << 8 | d[at + 2] << 16; }

        private long TimeTicks(byte[] d, int at, int len)
        {
            long v = 0;
            for (int i = len - 1; i >= 0; i--) v = v << 8 | d[at + i];
            for (int i = Scale; i < 7; i++) v *= 10;
            return v;
        }

        /// <summary>Writes value (converted to this type; null/DBNull as NULL) in this type's wire form.</summary>
        public void WriteValue(TdsWriter w, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (LenKind)
            {
                case Kind.ByteLen: case Kind.Date: case Kind.Scaled:
                    if (isNull) { w.Byte(0); return; }
                    var d = Encode(value);
                    w.Byte(d.Length);
                    w.Bytes(d);
                    return;
                case Kind.UShortLen: case Kind.Xml:
                    if (IsPlp)
                    {
                        if (isNull) { w.Long(-1); return; }
                        var p = Encode(value);
                        w.Long(p.Length);
                        if (p.Length > 0) { w.Int(p.Length); w.Bytes(p); }
                        w.Int(0);
                        return;
                    }
                    if (isNull) { w.UShort(0xFFFF); return; }
                    var s = Encode(value);
                    int len = Math.Min(s.Length, MaxLen);
                    if (IsUnicode) len &= ~1;
                    w.UShort(len);
                    w.Write(s, len);
                    return;
                default:
                    throw new InvalidOperationException("not sent by the stand-in");
            }
        }

        private byte[] Encode(object v)
        {
            var inv = CultureInfo.InvariantCulture;
            switch (Type)
            {
                case IntN:
                    var i = BitConverter.GetBytes(Convert.ToInt64(v is bool ? (object)((bool)v ? 1 : 0) : v, inv));
                    Array.Resize(ref i, MaxLen);
                    return i;
                case BitN:
                    var str = v as string;
                    bool bit = str != null ? (str.Trim() == "1" || str.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ToBoolean(v, inv);
                    return new[] { (byte)(bit ? 1 : 0) };
                case FltN:
                    double f = Convert.ToDouble(v, inv);
                    return MaxLen == 4 ? BitConverter.GetBytes((float)f) : BitConverter.GetBytes(f);
                case MoneyN:
                    long m = (long)decimal.Round(Convert.ToDecimal(v, inv) * 10000m);
                    if (MaxLen == 4) return BitConverter.GetBytes((int)m);
                    return Concat(BitConverter.GetBytes((int)(m >> 32)), BitConverter.GetBytes((uint)m));
                case DateTimeN:
                    DateTime dt = Convert.ToDateTime(v, inv);
                    if (MaxLen == 4)
                        return Concat(BitConverter.GetBytes((ushort)(dt.Date - Base1900).Days), BitConverter.GetBytes((ushort)(dt.TimeOfDay.Ticks / TimeSpan.TicksPerMinute)));
                    int days = (dt.Date - Base1900).Days;
                    long t300 = (dt.TimeOfDay.Ticks * 300 + 5000000) / 10000000;
                    if (t300 >= 300L * 86400) { days++; t300 = 0; }
                    return Concat(BitConverter.GetBytes(days), BitConverter.GetBytes((uint)t300));
                case DecimalN: case NumericN:
                    var sd = new SqlDecimal(Convert.ToDecimal(v, inv));
                    sd = SqlDecimal.AdjustScale(sd, Scale - sd.Scale, true);
                    var data = sd.Data;
                    int ints = Precision <= 9 ? 1 : Precision <= 19 ? 2 : Precision <= 28 ? 3 : 4;
                    while (ints < 4 && data[ints] != 0) ints++;
                    var dec = new byte[1 + 4 * ints];
                    dec[0] = (byte)(sd.IsPositive ? 1 : 0);
                    for (int k = 0; k < ints; k++) Buffer.BlockCopy(BitConverter.GetBytes(data[k]), 0, dec, 1 + 4 * k, 4);
                    return dec;
                case DateN: return Days3(Convert.ToDateTime(v, inv));
                case TimeN: return TimeBytes(v is TimeSpan ? ((TimeSpan)v).Ticks : TimeSpan.Parse(Convert.ToString(v, inv), inv).Ticks);
                case DateTime2N:
                    DateTime d2 = Convert.ToDateTime(v, inv);
                    return Concat(TimeBytes(d2.TimeOfDay.Ticks), Days3(d2));
                case DateTimeOffsetN:
                    var dto = v is DateTimeOffset ? (DateTimeOffset)v : new DateTimeOffset(Convert.ToDateTime(v, inv));
                    var u = dto.UtcDateTime;
                    return Concat(Concat(TimeBytes(u.TimeOfDay.Ticks), Days3(u)), BitConverter.GetBytes((short)dto.Offset.TotalMinutes));
                case Guid: return (v is System.Guid ? (System.Guid)v : new System.Guid(Convert.ToString(v, inv))).ToByteArray();
                default:
                    if (v is byte[]) return (byte[])v;
                    string text = Program.Text(v, false);
                    if (IsUnicode) return Encoding.Unicode.GetBytes(text);
                    if (IsChar) return CodePage(Collation).GetBytes(text);
                    return Encoding.UTF8.GetBytes(text);
            }
        }

        private static byte[] Days3(DateTime dt)
        {
            int days = (dt.Date - DateTime.MinValue).Days;
            return new[] { (byte)days, (byte)(days >> 8), (byte)(days >> 16) };
        }

        private byte[] TimeBytes(long ticks)
        {
            for (int i = Scale; i < 7; i++) ticks /= 10;
            var b = BitConverter.GetBytes(ticks);
            Array.Resize(ref b, Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5);
            return b;
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            var r = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, r, 0, a.Length);
            Buffer.BlockCopy(b, 0, r, a.Length, b.Length);
            return r;
        }

        /// <summary>The ANSI code page of a collation (its LCID), falling back to Windows-1252, then Latin-1.</summary>
        private static Encoding CodePage(byte[] collation)
        {
            try
            {
                // Only the LCID bits of the collation are used, and the sort id in the fifth byte
                // is ignored. SQL Server takes the code page from a nonzero sort id, as with SQL
                // collations, and uses the LCID only when the sort id is zero.
                int lcid = collation == null ? 0x0409 : collation[0] | collation[1] << 8 | (collation[2] & 0x0F) << 16;
                return Encoding.GetEncoding(new CultureInfo(lcid).TextInfo.ANSICodePage);
            }
            catch (Exception)
            {
                try { return Encoding.GetEncoding(1252); } catch (Exception) { return Encoding.GetEncoding(28591); }
            }
        }
    }
}
