// Stands in for the art the servers hand out (banner pictures): blank, fully transparent PNGs of a given size.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
	public static class Png
	{
		static uint[] crcTable;

		public static byte[] Blank(int width, int height)
		{
			// RGBA rows, each behind filter byte 0, all zero = transparent.
			byte[] raw = new byte[(width * 4 + 1) * height];
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
			{
				zs.Write(raw, 0, raw.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width);
			BigEndian(ihdr, 4, (uint)height);
			ihdr[8] = 8;	// bit depth
			ihdr[9] = 6;	// RGBA
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc(head, 4, 4, 0xFFFFFFFFu);
			crc = Crc(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			BigEndian(tail, 0, crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(byte[] b, int off, int len, uint c)
		{
			if (crcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint v = n;
					for (int k = 0; k < 8; k++) v = (v & 1) != 0 ? 0xEDB88320u ^ (v >> 1) : v >> 1;
					t[n] = v;
				}
				crcTable = t;
			}
			for (int i = off; i < off + len; i++) c = crcTable[(c ^ b[i]) & 0xFF] ^ (c >> 8);
			return c;
		}

		static void BigEndian(byte[] b, int off, uint v)
		{
			b[off] = (byte)(v >> 24);
			b[off + 1] = (byte)(v >> 16);
			b[off + 2] = (byte)(v >> 8);
			b[off + 3] = (byte)v;
		}
	}
}
