using System;
namespace com.garnorex.ellicia
{
	/** ja java.lang.Systemのかわり*/
	/** en java.lang.System instead */
	public class SystemTool
	{
		//ja ミリ秒で現在の時間をもらってくる
		public static long currentTimeMillis()
		{
			// Ticks are 100 ns, so dividing by 10000 gives milliseconds. They are counted from
			// year 1 in local time rather than from 1970, so use the result only for differences.
			return DateTime.Now.Ticks / 10000;
		}

		//1970年からのミリ秒
		public static long currentTimeMillisFrom1970()
		{
			long offset = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks / 10000;
			// Subtracts the 1970 UTC epoch in the same units, giving Unix-time milliseconds.
			return DateTime.UtcNow.Ticks / 10000 - offset;
		}

		public static String getProperty(String str)
		{
			// Returns "ap" for any key.
			return "ap";
		}

		/**ja javaの二次元配列を作成する*/
		/**en to create the two-dimensional arrays of java*/
		public static type[][] MakeArray<type>(int x, int y)
		{
			// Builds a jagged array with every row allocated; for example, (2, 3) gives two rows
			// of three default values.
			type[][] array = new type[x][];
			for (int i = 0; i < x; i++)
			{
				array[i] = new type[y];
			}
			return array;
		}

		/**ja javaの三次元配列を作成する*/
		/**en to create the three-dimensional arrays of java*/
		public static type[][][] MakeArray<type>(int x, int y, int z)
		{
			type[][][] array = new type[x][][];
			for (int i = 0; i < x; i++)
			{
				array[i] = new type[y][];
				for (int j = 0; j < y; j++)
				{
					array[i][j] = new type[z];
				}
			}
			return array;
		}

		/**ja ラジアンを角度に変換*/
		/**en radians to degrees*/
		public static float toDegrees(float radian)
		{
			return radian * 180.0f / (float)Math.PI;
		}

		/**ja 角度をラジアンに変換*/
		/**en degrees to radians*/
		public static float toRadians(float angle)
		{
			return angle / 180.0f * (float)Math.PI;
		}

		/**ja ラジアンを角度に変換*/
		/**en radians to degrees*/
		public static float toDegrees(double radian)
		{
			return (float)(radian * 180f / Math.PI);
		}

		/**ja 角度をラジアンに変換*/
		/**en degrees to radians*/
		public static float toRadians(double angle)
		{
			return (float)(angle / 180.0 * Math.PI);
		}

		/// <summary>
		/// Support little endian now.
		/// </summary>
		/// <returns>The endian.</returns>
		/// <param name="value">Value.</param>
		public static int reverseEndian(int value)
		{
			// Reverses the byte order whatever the host order is; for example, 0x01020304 becomes
			// 0x04030201.
			byte[] arr = BitConverter.GetBytes(value);
			Array.Reverse(arr);
			return BitConverter.ToInt32(arr, 0);
		}

		public static short reverseEndian(short value)
		{
			byte[] arr = BitConverter.GetBytes(value);
			Array.Reverse(arr);
			return BitConverter.ToInt16(arr, 0);
		}

		public static ushort reverseEndian(ushort value)
		{
			byte[] arr = BitConverter.GetBytes(value);
			Array.Reverse(arr);
			return BitConverter.ToUInt16(arr, 0);
		}

		public static long reverseEndian(long value)
		{
			byte[] arr = BitConverter.GetBytes(value);
			Array.Reverse(arr);
			return BitConverter.ToInt64(arr, 0);
		}

		public static int toInt(uint a)
		{
			// In the default unchecked context the bits are kept, so 4294967295 gives -1.
			return (int)a;
		}

		public static uint toUInt(int a)
		{
			return (uint)a;
		}

		public static String valueOf(int a)
		{
			return a.ToString();
		}

		public static String toString(int a)
		{
			return a.ToString();
		}

		//android用printlnにしておく。
		public static void println(String str)
		{
			Tools.trace(str);
		}

		//android用printlnにしておく。
		public static void println(Exception e)
		{
			// Only the message is traced, not the stack trace.
			Tools.trace(e.Message);
		}
	}
}
