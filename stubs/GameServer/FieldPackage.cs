// Stands in for the resource server's field packages (<systemPath>.jar: config.txt, heightmap, minimap) and the design resources asked for by id (MBAC models, BMP textures, "MT" action tables): blank placeholders, made here in the formats the game's readers take.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
	public static class FieldPackage
	{
		/// <summary>Heightmap and minimap size in pixels; one pixel is one field unit (Heightmap.getHeight(x, z)).</summary>
		public const int SIZE = 64;
		/// <summary>Where a field's start is (FieldConfig.START_POSITION_*): the middle of the ground.</summary>
		public const float START_X = 32.5f;
		public const float START_Z = 32.5f;
		/// <summary>Heightmap pixel of the flat ground; 0 (highest) rings the field as a wall, 255 would be a hole.</summary>
		const int GROUND = 200;
		const float HEIGHTMAP_ACCURACY = 0.05f;
		/// <summary>Height of the ground as Heightmap.getHeight computes it: (255 - pixel) x HEIGHTMAP_ACCURACY.</summary>
		public static readonly float GroundHeight = (255 - GROUND) * HEIGHTMAP_ACCURACY;

		/// <summary>Design resource kinds, as the file names under the resource server say them.</summary>
		public const string MODEL = "mbac";
		public const string TEXTURE = "tex";
		public const string ACTION = "mtra";

		/// <summary>Animations in each placeholder action table (the motion tables index 0..19).</summary>
		const int ANIMATIONS = 24;
		const int TEXTURE_SIZE = 16;

		/// <summary>Fills World.FileIds (idfilelist.txt) with the design ids the world's rows name, and puts new characters on the ground.</summary>
		public static void Register(Resources resources, World world)
		{
			world.StartX = START_X;
			world.StartY = GroundHeight;
			world.StartZ = START_Z;
			foreach (MonsterMaster m in Concat(world.MonsterMasters.Values, world.NpcMasters.Values))
			{
				foreach (int id in m.MbacIds) AddId(world, id, MODEL);
				foreach (int id in m.TextureIds) AddId(world, id, TEXTURE);
				AddId(world, m.MtraId, ACTION);
			}
			// The player character's body and legs (Assets res/config/character.txt BODY_/LEGS_MODEL and _TEXTURE).
			foreach (int id in new[] { 101, 102, 201, 202 }) AddId(world, id, MODEL);
			foreach (int id in new[] { 111, 112, 211, 212 }) AddId(world, id, TEXTURE);
		}

		static IEnumerable<MonsterMaster> Concat(IEnumerable<MonsterMaster> a, IEnumerable<MonsterMaster> b)
		{
			foreach (MonsterMaster m in a) yield return m;
			foreach (MonsterMaster m in b) yield return m;
		}

		/// <summary>
		/// Maps a design id to the file the client downloads for it. The client keeps one id space for models,
		/// textures and action tables (NetworkResourceRequest maps the id alone), so an id given two kinds keeps the first.
		/// </summary>
		public static void AddId(World world, int id, string kind)
		{
			if (id == 0)
			{
				return;
			}
			string key = id.ToString(CultureInfo.InvariantCulture);
			string name = kind + "_" + key + (kind == TEXTURE ? ".bmp" : "." + kind);
			lock (world.FileIds)
			{
				string had;
				if (world.FileIds.TryGetValue(key, out had) && had != name)
				{
					Log.Line("design id " + id + " is asked as " + kind + " but already served as " + had);
					return;
				}
				world.FileIds[key] = name;
			}
		}

		/// <summary>A file under the resource server this class makes, or null: "<systemPath>.jar" or a design file of FileIds.</summary>
		public static byte[] Get(World world, string name)
		{
			if (name.EndsWith(".jar", StringComparison.Ordinal))
			{
				return Jar(name.Substring(0, name.Length - 4));
			}
			int us = name.IndexOf('_');
			int dot = name.LastIndexOf('.');
			int id;
			if (us < 0 || dot < us || !int.TryParse(name.Substring(us + 1, dot - us - 1), NumberStyles.None, CultureInfo.InvariantCulture, out id))
			{
				return null;
			}
			switch (name.Substring(0, us))
			{
				case MODEL: return Resources.Zip(name, Mbac(id));
				case TEXTURE: return Resources.Zip(name, Bmp(TEXTURE_SIZE, TEXTURE_SIZE, TexturePalette(id), (x, y) => (byte)(x == 0 || y == 0 || x == TEXTURE_SIZE - 1 || y == TEXTURE_SIZE - 1 ? 2 : 1)));
				case ACTION: return Resources.Zip(name, Mtra(ANIMATIONS, 1, 10));
			}
			return null;
		}

		/// <summary>
		/// The field package JarInflater reads (SharpZipLib ZipInputStream, stored entries with their sizes, no password):
		/// <path>/config.txt (FieldConfig.load), the heightmap and the minimap it names. No land or sky models: the
		/// field is drawn in the back colour.
		/// </summary>
		public static byte[] Jar(string systemPath)
		{
			MemoryStream ms = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
			{
				Entry(zip, systemPath + "/config.txt", Resources.Lines(Config()));
				Entry(zip, systemPath + "/heightmap.bmp", Bmp(SIZE, SIZE, GrayPalette(), (x, z) => (byte)(Inside(x, z) ? GROUND : 0)));
				Entry(zip, systemPath + "/minimap.bmp", Bmp(SIZE, SIZE, new[] { 0x000000, 0x6A8F4E, 0x4A6A36 }, (x, z) => (byte)(!Inside(x, z) ? 0 : (x + z) % 16 == 0 ? 2 : 1)));
			}
			return ms.ToArray();
		}

		static bool Inside(int x, int z)
		{
			return x >= 2 && z >= 2 && x < SIZE - 2 && z < SIZE - 2;
		}

		static void Entry(ZipArchive zip, string name, byte[] data)
		{
			ZipArchiveEntry e = zip.CreateEntry(name, CompressionLevel.NoCompression);
			using (Stream s = e.Open())
			{
				s.Write(data, 0, data.Length);
			}
		}

		static IEnumerable<string> Config()
		{
			string f = GroundHeight.ToString("0.0###", CultureInfo.InvariantCulture);
			yield return "LIMIT=4";
			yield return "START_POSITION_X=" + START_X.ToString(CultureInfo.InvariantCulture);
			yield return "START_POSITION_Y=" + f;
			yield return "START_POSITION_Z=" + START_Z.ToString(CultureInfo.InvariantCulture);
			yield return "LAND_DEGREE=45.0";
			yield return "LAND_NEAR=0.5";
			yield return "LAND_FAR=200.0";
			yield return "LAND_HMAP=heightmap.bmp";
			yield return "MINI_MAP=minimap.bmp";
			yield return "MINI_MAP_SCALE=1.0";
			yield return "MINI_MAP_BACK_COLOR_R=0";
			yield return "MINI_MAP_BACK_COLOR_G=0";
			yield return "MINI_MAP_BACK_COLOR_B=0";
			yield return "HEIGHTMAP_ACCURACY=" + HEIGHTMAP_ACCURACY.ToString(CultureInfo.InvariantCulture);
			yield return "CHARACTER_DUMP_RANGE=1.0";
			yield return "BACK_COLOR_R=112";
			yield return "BACK_COLOR_G=160";
			yield return "BACK_COLOR_B=96";
			yield return "SKYD_DEGREE=45.0";
			yield return "SKYD_NEAR=1.0";
			yield return "SKYD_FAR=1000.0";
			yield return "SKYD_FOLLOW=1";
			yield return "SKYD_FOG_ENABLE=0";
			yield return "SKYD_FOG_COLOR=FFFFFF";
			yield return "SKYD_FOG_BEGIN=0.0";
			yield return "SKYD_FOG_LIMIT=1000.0";
			yield return "CAMERA_ROTATE_LIMIT_UP=60.0";
			yield return "CAMERA_ROTATE_LIMIT_DOWN=-10.0";
			yield return "CAMERA_DEFAULT_PICH=20.0";
			yield return "CAMERA_NEAR_LIMIT=2.0";
			yield return "CAMERA_FAR_LIMIT=12.0";
		}

		static int[] GrayPalette()
		{
			int[] p = new int[256];
			for (int i = 0; i < 256; i++)
			{
				p[i] = i << 16 | i << 8 | i;
			}
			return p;
		}

		/// <summary>Entry 0 is the texture's transparent colour (Texture.makeAlpha reads the first palette entry); 1 fill, 2 edge, tinted by id.</summary>
		static int[] TexturePalette(int id)
		{
			int r = 96 + id * 53 % 128, g = 96 + id * 29 % 128, b = 96 + id * 71 % 128;
			return new[] { 0xFF00FF, r << 16 | g << 8 | b, (r / 2) << 16 | (g / 2) << 8 | b / 2 };
		}

		/// <summary>
		/// An 8-bit paletted BMP (BITMAPINFOHEADER, 256 palette entries so the pixels start at 1078 as Heightmap.create
		/// expects, rows bottom-up and padded to 4). pixel(x, y) counts y from the top row.
		/// </summary>
		public static byte[] Bmp(int width, int height, int[] palette, Func<int, int, byte> pixel)
		{
			int stride = (width + 3) / 4 * 4;
			int offset = 14 + 40 + 256 * 4;
			int size = offset + stride * height;
			byte[] b = new byte[size];
			b[0] = (byte)'B';
			b[1] = (byte)'M';
			Le32(b, 2, size);
			Le32(b, 10, offset);
			Le32(b, 14, 40);
			Le32(b, 18, width);
			Le32(b, 22, height);
			b[26] = 1;
			b[28] = 8;
			Le32(b, 34, stride * height);
			Le32(b, 38, 2835);
			Le32(b, 42, 2835);
			Le32(b, 46, 256);
			for (int i = 0; i < palette.Length && i < 256; i++)
			{
				b[54 + i * 4] = (byte)palette[i];
				b[54 + i * 4 + 1] = (byte)(palette[i] >> 8);
				b[54 + i * 4 + 2] = (byte)(palette[i] >> 16);
			}
			for (int y = 0; y < height; y++)
			{
				int row = offset + (height - 1 - y) * stride;
				for (int x = 0; x < width; x++)
				{
					b[row + x] = pixel(x, y);
				}
			}
			return b;
		}

		static void Le32(byte[] b, int at, int v)
		{
			b[at] = (byte)v;
			b[at + 1] = (byte)(v >> 8);
			b[at + 2] = (byte)(v >> 16);
			b[at + 3] = (byte)(v >> 24);
		}

		static void Le16(List<byte> b, int v)
		{
			b.Add((byte)v);
			b.Add((byte)(v >> 8));
		}

		/// <summary>
		/// An MBAC model as mascot/Mbac.cs reads it (version 5: whole-word vertices, no normals, polygon format 3 with
		/// byte-wide attribute, index and texel fields, one bone): a standing quad 2 units wide and 2 high, drawn from
		/// both sides, mapped onto the whole texture.
		/// </summary>
		public static byte[] Mbac(int id)
		{
			List<byte> b = new List<byte> { (byte)'M', (byte)'B' };
			Le16(b, 5);
			b.AddRange(new byte[] { 1, 0, 3, 1 });					// vertex, normal, polygon, bone formats
			foreach (int v in new[] { 4, 0, 2, 1, 0, 0, 1, 0, 0 })
			{
				Le16(b, v);											// vertices, T3, T4, bones, F3, F4, textures, patterns, colours
			}
			foreach (int v in new[] { -1, 0, 0, 1, 0, 0, -1, 2, 0, 1, 2, 0 })
			{
				Le16(b, v);
			}
			int t = TEXTURE_SIZE - 1;
			b.AddRange(new byte[] { 8, 8, 8, 0 });					// attribute, index and texel widths
			b.AddRange(new byte[] { 0, 0, 1, 2, 3, 0, (byte)t, (byte)t, (byte)t, 0, 0, (byte)t, 0 });
			b.AddRange(new byte[] { 0, 1, 0, 3, 2, (byte)t, (byte)t, 0, (byte)t, (byte)t, 0, 0, 0 });
			foreach (int v in new[] { 4, -1, 4096, 0, 0, 0, 0, 4096, 0, 0, 0, 0, 4096, 0 })
			{
				Le16(b, v);											// bone: vertices, parent, 3x4 matrix
			}
			b.AddRange(new byte[20]);
			return b.ToArray();
		}

		/// <summary>
		/// An "MT" action table as mascot/Mtra.cs reads it: 2 bytes, u16 animations, u16 bones, ten unread words, then per
		/// animation u16 frames, per bone code 1 (no movement) and eight unread bytes; a 20-byte trailer.
		/// </summary>
		public static byte[] Mtra(int animations, int bones, int frames)
		{
			List<byte> b = new List<byte> { (byte)'M', (byte)'T', 5, 0 };
			Le16(b, animations);
			Le16(b, bones);
			for (int i = 0; i < 10; i++)
			{
				Le16(b, 0);
			}
			for (int a = 0; a < animations; a++)
			{
				Le16(b, frames);
				for (int bone = 0; bone < bones; bone++)
				{
					b.Add(1);
				}
				b.AddRange(new byte[8]);
			}
			b.AddRange(new byte[20]);
			return b.ToArray();
		}
	}
}
