/*
 * Holds a byte buffer with a byte cursor and a bit cursor, used for bit-level reads and
 * little-endian byte writes. Every constructor and setDataSize reset both cursors to zero.
 */
namespace com.garnorex.ellicia.media
{
	using com.garnorex.ellicia.util;
	using java.io;

	public class Resource
	{
		public sbyte[] data;
		public sbyte[] zipData = null;
		public int byteSeek;
		public int bitSeek;

		public Resource(string path)
		{
			this.data = ByteUtil.loadBytes(path);
			this.byteSeek = 0;
			this.bitSeek = 0;
		}

		public Resource(long size)
		{
			data = new sbyte[(int) size];
			byteSeek = 0;
			bitSeek = 0;
		}

		public Resource(sbyte[] data)
		{
			this.data = data;
			this.byteSeek = 0;
			this.bitSeek = 0;
		}

		public void setDataSize(long size)
		{
			data = new sbyte[(int)size];
			byteSeek = 0;
			bitSeek = 0;
		}


		public void dispose()
		{
			data = null;
		}

		public InputStream getInputStream()
		{
			return new ByteArrayInputStream(data);
		}

		/// <summary>
		/// Reads len bits, lowest first, starting at byteSeek and bitSeek. With data[0] = 0b101 and
		/// both cursors at 0, len 3 returns 5 and leaves bitSeek at 3.
		/// </summary>
		public int readUnsignedInt(int len)
		{
			int data_local = 0;
			for (int i = 0;i < len;i++)
			{
				data_local |= ((this.data[this.byteSeek] >> this.bitSeek) & 1) << i;
				if (++this.bitSeek >= 8)
				{
					this.byteSeek++;
					this.bitSeek = 0;
				}
			}
			return data_local;
		}

		/// <summary>
		/// Sign-extends from bit len - 1. Reading 0b1110 with len 4 gives 14, which is shifted left
		/// by 28 and then arithmetically back to -2.
		/// </summary>
		public int readSignedInt(int len)
		{
			int data = this.readUnsignedInt(len);
			int shift = 32 - len;
			return (data << shift) >> shift;
		}

		public void saveByte(sbyte[] datas)
		{
			for (int i = 0;i < datas.Length;i++)
			{
				this.data[this.byteSeek + i] = datas[i];
			}
			this.byteSeek += datas.Length;
		}

		/// <summary>
		/// Writes the low num bytes of data, least significant first; 0x1234 with num 2 stores 0x34
		/// and then 0x12.
		/// </summary>
		public void saveAsShorts(long data, int num)
		{
			for (int i = 0;i < num;i++)
			{
				this.data[this.byteSeek + i] = (sbyte) (data >> i * 8);
			}
			this.byteSeek += num;
		}

		public void saveInt(int data)
		{
			this.data[this.byteSeek++] = (sbyte)(data);
		}

		/// <summary>
		/// Clears the unwritten high bits of a partly filled byte and moves to the next byte
		/// boundary.
		/// </summary>
		public void align()
		{
			if (this.bitSeek > 0)
			{
				this.data[this.byteSeek] &= (sbyte)((1 << this.bitSeek) - 1);
				this.bitSeek = 0;
				this.byteSeek++;
			}
		}

		public void saveAsShort(int data)
		{
			this.data[this.byteSeek] = (sbyte)(data);
			this.data[this.byteSeek + 1] = (sbyte)(data >> 8);
			this.byteSeek += 2;
		}

	}
}
