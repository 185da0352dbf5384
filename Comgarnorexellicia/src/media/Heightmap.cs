/*
 * Loads an 8-bit palettized bitmap into a byte grid and turns the palette-mapped pixel values into
 * terrain heights, where larger values give lower heights. getHeight reads one cell. getHeightEx
 * blends the four cells around a point by inverse squared distance, skipping cells that are off
 * the map or too far from a reference height. create must run before either query, and dispose
 * clears the grid.
 */
using System;
using java.io;
using com.garnorex.ellicia.config;
namespace com.garnorex.ellicia.media
{
	public class Heightmap
	{
		private sbyte[] pixels;

		private int width;

		private int height;

		public int getMapSizeWidth()
		{
			return this.width;
		}

		public int getMapSizeHeight()
		{
			return this.height;
		}

		public void create(JarResourceManager jarrm, string path)
		{
			InputStream inputStream = jarrm.open(path);
			try
			{
				if (inputStream.read() != 66 || inputStream.read() != 77)
				{
					return;
				}
				inputStream.skip(8);
				int num = this.readInt(inputStream);
				inputStream.skip(4);
				this.width = this.readInt(inputStream);
				this.height = this.readInt(inputStream);
				this.pixels = new sbyte[this.width * this.height];
				inputStream.skip(2);
				if (this.readShort(inputStream) != 8)
				{
					return;
				}
				inputStream.skip(24);
				int[] array = new int[256];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = this.readInt(inputStream);
				}
				// Exactly 1078 bytes have been consumed at this point (2+8+4+4+4+4+2+2+24+1024),
				// so this skips any gap up to the offset that was read into num.
				int num2 = num - 1078;
				if (num2 > 0)
				{
					inputStream.skip(num2);
				}
				// Each stored row is padded to a multiple of 4 bytes: width 10 reads 12 bytes per
				// row and keeps the first 10. Rows are stored bottom-up, so the first row read
				// fills z = height - 1.
				int num3 = (this.width + 3) / 4 * 4;
				for (int j = this.height - 1; j >= 0; j--)
				{
					for (int k = 0; k < num3; k++)
					{
						int num4 = inputStream.read() & 255;
						if (k < this.width)
						{
							// The pixel is replaced by the lowest byte of its 32-bit palette
							// entry, not by its palette index.
							this.pixels[k + j * this.width] = (sbyte)(array[num4] & 255);
						}
					}
				}
				inputStream.close();
				inputStream = null;
			}
			catch (Exception exception)
			{
				ExMethod.printStackTrace(exception);
			}
			finally
			{
				if (inputStream != null)
				{
					try
					{
						inputStream.close();
					}
					catch (Exception exception2)
					{
						ExMethod.printStackTrace(exception2);
					}
					inputStream = null;
				}
				Tools_common.SystemGCCollect();
			}
		}

		private int readInt(InputStream in0)
		{
			int num = 255 & in0.read();
			num += (255 & in0.read()) << 8;
			num += (255 & in0.read()) << 16;
			return num + ((255 & in0.read()) << 24);
		}

		private int readShort(InputStream in0)
		{
			int num = 255 & in0.read();
			return num + ((255 & in0.read()) << 8);
		}

		public float getHeight(int x, int z)
		{
			if (x >= 0 && x < this.width && z >= 0 && z < this.height)
			{
				// The scale is inverted: pixel 200 gives (255 - 200) * HEIGHTMAP_ACCURACY. Cells
				// off the map get the same value as pixel 0.
				return 255f * FieldConfig.HEIGHTMAP_ACCURACY - (this.pixels[x + z * this.width] & 255) * FieldConfig.HEIGHTMAP_ACCURACY;
			}
			return 255f * FieldConfig.HEIGHTMAP_ACCURACY;
		}

		public float getHeightEx(float x, float z, float baseHeight, float ignoreDist)
		{
			// The half-cell shift puts sample points at cell centres: x = 3.5, z = 3.5 lands
			// exactly on cell (3, 3), whose height is then returned directly.
			x -= 0.5f;
			z -= 0.5f;
			int num = (int)x;
			int num2 = (int)z;
			float num3 = 0f;
			float num4 = 0f;
			for (int i = 0; i < 2; i++)
			{
				int num5 = num + i;
				for (int j = 0; j < 2; j++)
				{
					int num6 = num2 + j;
					float num7 = this.getHeight(num5, num6);
					float num8 = num7 - baseHeight;
					// Cells equal to the off-map value or to 0, and cells not within ignoreDist of
					// baseHeight, are left out of the blend.
					if (255f * FieldConfig.HEIGHTMAP_ACCURACY != num7 && 0f != num7 && num8 < ignoreDist && num8 > -ignoreDist)
					{
						float num9 = x - num5;
						float num10 = z - num6;
						float num11 = num9 * num9 + num10 * num10;
						if (num11 < 1E-09f)
						{
							return num7;
						}
						num11 = 1f / num11;
						num3 += num11;
						num4 += num11 * num7;
					}
				}
			}
			if (0f == num3)
			{
				return 255f * FieldConfig.HEIGHTMAP_ACCURACY;
			}
			return num4 / num3;
		}

		public void dispose()
		{
			this.pixels = null;
			this.width = 0;
			this.height = 0;
		}
	}
}
