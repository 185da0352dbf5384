// Stands in for the server side of java.io.DataInputStream/DataOutputStream: big-endian numbers and writeUTF (modified UTF-8), as the client's java/io classes read and write them.
using System;
using System.IO;
using System.Text;

namespace GameServer
{
	/// <summary>Reads what the client's DataOutputStream wrote.</summary>
	public class JavaReader
	{
		readonly byte[] buf;
		int pos;

		public JavaReader(byte[] data)
		{
			buf = data;
		}

		public int Position { get { return pos; } }
		public int Remaining { get { return buf.Length - pos; } }

		void Need(int n)
		{
			if (pos + n > buf.Length)
			{
				throw new EndOfStreamException("request ends at byte " + buf.Length + ", wanted " + n + " more from " + pos);
			}
		}

		public sbyte ReadByte() { Need(1); return (sbyte)buf[pos++]; }
		public int ReadUnsignedByte() { Need(1); return buf[pos++]; }
		public bool ReadBoolean() { return ReadByte() != 0; }

		public short ReadShort()
		{
			Need(2);
			short v = (short)(buf[pos] << 8 | buf[pos + 1]);
			pos += 2;
			return v;
		}

		public int ReadInt()
		{
			Need(4);
			int v = buf[pos] << 24 | buf[pos + 1] << 16 | buf[pos + 2] << 8 | buf[pos + 3];
			pos += 4;
			return v;
		}

		public long ReadLong()
		{
			long hi = (uint)ReadInt();
			long lo = (uint)ReadInt();
			return hi << 32 | lo;
		}

		public float ReadFloat() { return BitConverter.Int32BitsToSingle(ReadInt()); }

		/// <summary>u16 length, then modified UTF-8 (U+0000 as C0 80, supplementary characters as two 3-byte surrogates).</summary>
		public string ReadUTF()
		{
			int len = (ushort)ReadShort();
			Need(len);
			StringBuilder sb = new StringBuilder(len);
			int end = pos + len;
			while (pos < end)
			{
				// Java's readUTF throws UTFDataFormatException on a malformed or cut-off sequence,
				// but this stub decodes any lead byte of 0x80 or more without checking the bytes
				// that follow.
				int a = buf[pos++];
				if (a < 0x80)
				{
					sb.Append((char)a);
				}
				else if ((a & 0xE0) == 0xC0)
				{
					int b = buf[pos++];
					sb.Append((char)(((a & 0x1F) << 6) | (b & 0x3F)));
				}
				else
				{
					int b = buf[pos++];
					int c = buf[pos++];
					sb.Append((char)(((a & 0x0F) << 12) | ((b & 0x3F) << 6) | (c & 0x3F)));
				}
			}
			return sb.ToString();
		}
	}

	/// <summary>Writes what the client's DataInputStream reads.</summary>
	public class JavaWriter
	{
		readonly MemoryStream ms = new MemoryStream();

		public void WriteByte(int v) { ms.WriteByte((byte)v); }
		public void WriteBoolean(bool v) { WriteByte(v ? 1 : 0); }

		public void WriteShort(int v)
		{
			ms.WriteByte((byte)(v >> 8));
			ms.WriteByte((byte)v);
		}

		public void WriteInt(int v)
		{
			ms.WriteByte((byte)(v >> 24));
			ms.WriteByte((byte)(v >> 16));
			ms.WriteByte((byte)(v >> 8));
			ms.WriteByte((byte)v);
		}

		public void WriteLong(long v)
		{
			WriteInt((int)(v >> 32));
			WriteInt((int)v);
		}

		public void WriteFloat(float v) { WriteInt(BitConverter.SingleToInt32Bits(v)); }

		public void WriteBytes(byte[] data) { ms.Write(data, 0, data.Length); }

		/// <summary>Java's writeUTF: u16 byte length, then modified UTF-8.</summary>
		public void WriteUTF(string s)
		{
			// A null string is written here as an empty one, while Java's writeUTF throws
			// NullPointerException.
			if (s == null)
			{
				s = "";
			}
			MemoryStream body = new MemoryStream();
			foreach (char c in s)
			{
				if (c >= 0x0001 && c <= 0x007F)
				{
					body.WriteByte((byte)c);
				}
				else if (c <= 0x07FF)
				{
					body.WriteByte((byte)(0xC0 | (c >> 6)));
					body.WriteByte((byte)(0x80 | (c & 0x3F)));
				}
				else
				{
					body.WriteByte((byte)(0xE0 | (c >> 12)));
					body.WriteByte((byte)(0x80 | ((c >> 6) & 0x3F)));
					body.WriteByte((byte)(0x80 | (c & 0x3F)));
				}
			}
			if (body.Length > 0xFFFF)
			{
				throw new IOException("encoded string too long: " + body.Length + " bytes");
			}
			WriteShort((int)body.Length);
			body.WriteTo(ms);
		}

		public int Length { get { return (int)ms.Length; } }

		public byte[] ToArray() { return ms.ToArray(); }
	}
}
