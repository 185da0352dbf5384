/*
 * Loads one field's scenery from a packed resource archive and draws it. create reads the field
 * configuration, builds the skydome, background-land and foreground-land geometry, the heightmap
 * and the minimap, and then releases the archive. The archive comes from an SD cache when SD is
 * supported and the cache opens; otherwise it is downloaded, and the download is saved to SD for
 * later. dispose releases every part. renderLands and renderSkydome draw the built geometry with
 * fog per geometry, and they need create to have filled the arrays first.
 */
using System;

namespace com.garnorex.ellicia.field
{
	using OpenTK.Graphics.ES11;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;
	using Transform = com.tordetra.ui.util3d.Transform;
	using Group = com.tordetra.ui.graphics3d.Group;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using Fog = com.tordetra.ui.graphics3d.Fog;
	using DrawableObject3D = com.tordetra.ui.graphics3d.DrawableObject3D;
	using Configure = com.garnorex.ellicia.config.Configure;
	using FieldConfig = com.garnorex.ellicia.config.FieldConfig;
	using SDResourceManager = com.garnorex.ellicia.media.sd.SDResourceManager;
	using SDJarResourceManager = com.garnorex.ellicia.media.sd.SDJarResourceManager;
	using JarResourceManager = com.garnorex.ellicia.media.JarResourceManager;
	using NetworkJarResourceManager = com.garnorex.ellicia.network.NetworkJarResourceManager;
	using RenderAnimation = com.garnorex.ellicia.field.animation.RenderAnimation;
	using RenderAnimationUtil = com.garnorex.ellicia.util.RenderAnimationUtil;
	using Heightmap = com.garnorex.ellicia.media.Heightmap;
	using MiniMap = com.garnorex.ellicia.ui.field.MiniMap;
	using ImageManager = com.garnorex.ellicia.media.ImageManager;
	using MasterField = com.garnorex.ellicia.network.model.MasterField;
	using Extension = com.garnorex.ellicia.data.Extension;
	using configuration = com.garnorex.ellicia.configuration;
	using StringUtil = com.garnorex.ellicia.util.StringUtil;
	using VectorUtil = com.garnorex.ellicia.util.VectorUtil;

	public class Field
	{
		/// <summary>
		/// Type codes for renderLands: TYPE_BLAND selects bLands, and any other value selects
		/// fLands.
		/// </summary>
		public static sbyte TYPE_BLAND = 1;

		public static sbyte TYPE_FLAND = 2;

		/// <summary>
		/// True while dispose runs. A dispose call that arrives while it is true does nothing.
		/// </summary>
		public bool Lock = false;

		public FieldGeo[] skydomes;

		public FieldGeo[] bLands;

		public FieldGeo[] fLands;

		public Heightmap hmap;

		public MiniMap miniMap;

		public MasterField master;


		/// <summary>
		/// Counts the successful collections made by gc during create, traced at the end.
		/// </summary>
		private int mGcCount = 0;

		public void create(MasterField masterField)
		{
			// The counter restarts on each create, and the first collection runs before anything
			// is loaded.
			mGcCount = 0;
			gc();
			this.master = masterField;

			JarResourceManager jarResManager = null;
			// True means the next pass must download the archive from the network.
			bool isNextCreate = true;
			if (Ellicia.isSupportSD)
			{
				SDJarResourceManager sdJarResManager = new SDJarResourceManager();
				bool ret = sdJarResManager.create(masterField.systemPath + Extension.SD_FIELD_FILE);
				// A cache file that opens lets the first pass skip the download. One that fails to
				// open is disposed, and the network is used instead.
				if (ret)
				{
					isNextCreate = false;
					jarResManager = sdJarResManager;
				}
				else
				{
					sdJarResManager.dispose();
					sdJarResManager = null;
				}
			}

			// At most two passes. A failing SD cache is followed by one download, and without a
			// usable cache a failed download gets one more try. A failure on the second pass ends
			// the loop without rethrowing.
			for (int i = 0; i < 2; i++)
			{
				if (isNextCreate)
				{
					NetworkJarResourceManager networkJarResManager = new NetworkJarResourceManager();
					networkJarResManager.create(this.master.systemPath);
					if (Ellicia.isSupportSD)
					{
						SDResourceManager sdResourceManager = SDResourceManager.getInstance();
						// The downloaded bytes are written to the SD cache before the raw resource
						// is disposed, so a later create of this field can load from the card.
						sdResourceManager.save(masterField.systemPath + Extension.SD_FIELD_FILE, networkJarResManager.resource.data);
					}
					networkJarResManager.resource.dispose();
					networkJarResManager.resource = null;
					jarResManager = networkJarResManager;
				}

				try
				{
					FieldConfig.load(jarResManager, this.master.systemPath);
					// Arrays are sized from the configuration lists. A null model name leaves a
					// null slot, which dispose and the render methods skip.
					skydomes = new FieldGeo[FieldConfig.SKYD_MODELS.Length];
					for (int index = 0; index < FieldConfig.SKYD_MODELS.Length; index++)
					{
						if (FieldConfig.SKYD_MODELS[index] != null)
						{
							skydomes[index] = new FieldGeo();
							RenderAnimation anim = null;
							if (FieldConfig.SKYD_EFFECT_ENABLES[index])
							{
								anim = RenderAnimationUtil.create(FieldConfig.SKYD_EFFECT_MODES[index], FieldConfig.SKYD_EFFECT_ANIMS[index]);
							}
							// All skydomes share one set of fog settings and take SKYD_FOLLOW as
							// their follow flag.
							skydomes[index].create(jarResManager, this.master.systemPath + "/" + FieldConfig.SKYD_MODELS[index], FieldConfig.SKYD_BLENDS[index], FieldConfig.SKYD_FOG_ENABLE, FieldConfig.SKYD_FOG_BEGIN, FieldConfig.SKYD_FOG_LIMIT, FieldConfig.SKYD_FOG_COLOR, FieldConfig.SKYD_FOLLOW, anim, FieldConfig.SKYD_LEVELS[index]);
						}
					}
					bLands = new FieldGeo[FieldConfig.B_LAND_MODELS.Length];
					for (int index = 0; index < FieldConfig.B_LAND_MODELS.Length; index++)
					{
						if (FieldConfig.B_LAND_MODELS[index] != null)
						{
							bLands[index] = new FieldGeo();
							RenderAnimation anim = null;
							if (FieldConfig.B_LAND_EFFECT_ENABLES[index])
							{
								anim = RenderAnimationUtil.create(FieldConfig.B_LAND_EFFECT_MODES[index], FieldConfig.B_LAND_EFFECT_ANIMS[index]);
							}
							// Lands take their fog settings per index and never follow, so they
							// are drawn with no world transform unless they have an animation.
							bLands[index].create(jarResManager, this.master.systemPath + "/" + FieldConfig.B_LAND_MODELS[index], FieldConfig.B_LAND_BLENDS[index], FieldConfig.B_LAND_FOG_ENABLES[index], FieldConfig.B_LAND_FOG_BEGINS[index], FieldConfig.B_LAND_FOG_LIMITS[index], FieldConfig.B_LAND_FOG_COLORS[index], false, anim, FieldConfig.B_LAND_LEVELS[index]);
						}
					}
					fLands = new FieldGeo[FieldConfig.F_LAND_MODELS.Length];
					for (int index = 0; index < FieldConfig.F_LAND_MODELS.Length; index++)
					{
						if (FieldConfig.F_LAND_MODELS[index] != null)
						{
							fLands[index] = new FieldGeo();
							RenderAnimation anim = null;
							if (FieldConfig.F_LAND_EFFECT_ENABLES[index])
							{
								anim = RenderAnimationUtil.create(FieldConfig.F_LAND_EFFECT_MODES[index], FieldConfig.F_LAND_EFFECT_ANIMS[index]);
							}
							fLands[index].create(jarResManager, this.master.systemPath + "/" + FieldConfig.F_LAND_MODELS[index], FieldConfig.F_LAND_BLENDS[index], FieldConfig.F_LAND_FOG_ENABLES[index], FieldConfig.F_LAND_FOG_BEGINS[index], FieldConfig.F_LAND_FOG_LIMITS[index], FieldConfig.F_LAND_FOG_COLORS[index], false, anim, FieldConfig.F_LAND_LEVELS[index]);
						}
					}
					hmap = new Heightmap();
					hmap.create(jarResManager, this.master.systemPath + "/" + FieldConfig.LAND_HMAP);
					miniMap = new MiniMap();
					miniMap.create(ImageManager.createImage(jarResManager, this.master.systemPath + "/" + FieldConfig.MINI_MAP), FieldConfig.MINI_MAP_SCALE, FieldConfig.MINI_MAP_BACK_COLOR_R, FieldConfig.MINI_MAP_BACK_COLOR_G, FieldConfig.MINI_MAP_BACK_COLOR_B);
				}
				catch (Exception)
				{
					// Any exception while loading discards this archive, deletes the SD cache file
					// and marks the next pass for download. Arrays assigned before the failure
					// stay in place.
					jarResManager.dispose();
					jarResManager = null;
					isNextCreate = true;
					SDResourceManager.getInstance().delete(masterField.systemPath + Extension.SD_FIELD_FILE);
					continue;
				}
				break;
			}
			// Null only when the last pass failed. After a success, the archive is released here
			// once every part has been loaded from it.
			if (jarResManager != null)
			{
				jarResManager.dispose();
				jarResManager = null;
			}

			gc();
			Tools.trace("gcCount=" + mGcCount);
		}

		private void gc()
		{
			try
			{
				// Exceptions from the collection are swallowed, and mGcCount then stays unchanged.
				Tools_common.SystemGCCollect();
				mGcCount++;
			}
			catch (Exception)
			{
				return;
			}
		}

		public void dispose()
		{
			if (!Lock)
			{
				// Each array is disposed element by element and then set to null, so a second
				// dispose finds nothing to release.
				Lock = true;
				if (skydomes != null)
				{
					for (int index = 0; index < skydomes.Length; index++)
					{
						if (skydomes[index] != null)
						{
							skydomes[index].dispose();
							skydomes[index] = null;
						}
					}
					skydomes = null;
				}
				if (bLands != null)
				{
					for (int index = 0; index < bLands.Length; index++)
					{
						if (bLands[index] != null)
						{
							bLands[index].dispose();
							bLands[index] = null;
						}
					}
					bLands = null;
				}
				if (fLands != null)
				{
					for (int index = 0; index < fLands.Length; index++)
					{
						if (fLands[index] != null)
						{
							fLands[index].dispose();
							fLands[index] = null;
						}
					}
					fLands = null;
				}
				if (hmap != null)
				{
					hmap.dispose();
					hmap = null;
				}
				if (miniMap != null)
				{
					miniMap.dispose();
					miniMap = null;
				}
				Lock = false;
			}
		}

		private void loadSpotFog(JarResourceManager jarResManager, string fieldName)
		{
			// Reads spotfog.txt from the field folder. When the archive has no such entry, nothing
			// changes.
			java.io.InputStream istream = jarResManager.open(fieldName + "/spotfog.txt");
			if (istream == null)
			{
				return;
			}

			Configure properties = null;
			try
			{
				properties = new Configure();
				properties.create(istream);

				// B_LAND_INDEX and F_LAND_INDEX hold 1-based indexes into bLands and fLands, so
				// "1" targets bLands[0].
				string[] buf = StringUtil.split(properties.getValue("B_LAND_INDEX"));
				int[] bLandIndexes = new int[buf.Length];
				for (int index = 0; index < buf.Length; index++)
				{
					bLandIndexes[index] = Integer.parseInt(buf[index]);
				}
				buf = StringUtil.split(properties.getValue("F_LAND_INDEX"));
				int[] fLandIndexs = new int[buf.Length];
				for (int index = 0; index < buf.Length; index++)
				{
					fLandIndexs[index] = Integer.parseInt(buf[index]);
				}

				SpotFog spotFog = new SpotFog();
				// Parsing uses '.' as the decimal separator whatever the device culture, so "1.5"
				// reads as 1.5 everywhere.
				System.Globalization.NumberFormatInfo nf = new System.Globalization.NumberFormatInfo();
				nf.NumberDecimalSeparator = ".";
				// Each POINT entry is split into three floats for x, y and z. RAY, BEGIN, LIMIT
				// and COLOR need at least as many entries as POINT, because FieldGeo.getFog
				// indexes them by point.
				buf = properties.getValues("POINT");
				spotFog.point = new Vector3D[buf.Length];
				for (int index = 0; index < buf.Length; index++)
				{
					string[] tmp = StringUtil.split(buf[index]);
					spotFog.point[index] = new Vector3D(float.Parse(tmp[0], nf), float.Parse(tmp[1], nf), float.Parse(tmp[2], nf));
				}
				buf = properties.getValues("RAY");
				spotFog.ray = new float[buf.Length];
				for (int index = 0; index < buf.Length; index++)
				{
					spotFog.ray[index] = float.Parse(buf[index], nf);
				}
				buf = properties.getValues("BEGIN");
				spotFog.begin = new float[buf.Length];
				for (int index = 0; index < buf.Length; index++)
				{
					spotFog.begin[index] = float.Parse(buf[index], nf);
				}
				buf = properties.getValues("LIMIT");
				spotFog.limit = new float[buf.Length];
				for (int index = 0; index < buf.Length; index++)
				{
					spotFog.limit[index] = float.Parse(buf[index], nf);
				}
				buf = properties.getValues("COLOR");
				spotFog.colorR = new int[buf.Length];
				spotFog.colorG = new int[buf.Length];
				spotFog.colorB = new int[buf.Length];
				for (int index = 0; index < buf.Length; index++)
				{
					// Each color is parsed as hexadecimal RRGGBB, so "FF8000" gives R 255, G 128,
					// B 0.
					int colorValue = Integer.parseInt(buf[index], 16);
					spotFog.colorR[index] = (int)((uint)colorValue >> 16 & 255);
					spotFog.colorG[index] = (int)((uint)colorValue >> 8 & 255);
					spotFog.colorB[index] = (colorValue & 255);
				}

				// One SpotFog instance is shared by every listed land, and null land slots are
				// skipped.
				FieldGeo fGeo = null;
				for (int index = 0; index < bLandIndexes.Length; index++)
				{
					fGeo = bLands[bLandIndexes[index] - 1];
					if (fGeo != null)
					{
						fGeo.spotFog = spotFog;
					}
				}
				for (int index = 0; index < fLandIndexs.Length; index++)
				{
					fGeo = fLands[fLandIndexs[index] - 1];
					if (fGeo != null)
					{
						fGeo.spotFog = spotFog;
					}
				}
			}
            finally
            {
				// Runs whether or not parsing throws.
				properties.dispose();
				properties = null;
				Tools_common.SystemGCCollect();
            }
		}

		public void renderLands(Graphics3D g3d, sbyte type, Vector3D position, Transform view)
		{
			FieldGeo[] flands;
			if (TYPE_BLAND == type)
			{
				flands = bLands;
			}
			else
			{
				flands = fLands;
			}
			// Each render method sets its own projection, so skydomes and lands can use different
			// near, far and angle values.
			g3d.setPerspectiveView(FieldConfig.LAND_NEAR, FieldConfig.LAND_FAR, FieldConfig.LAND_DEGREE);
			// A null view keeps whatever transform g3d already holds.
			if (view != null)
			{
				g3d.setTransform(view);
			}
			for (int index = 0; index < flands.Length; index++)
			{
				if (flands[index] != null)
				{
					// With field effects switched on, every level is drawn. Otherwise only
					// geometry at FieldConfig.NORMAL_LEVEL is drawn.
					if (configuration.Configuration.ON == configuration.Configuration.PARAMETERS[configuration.Configuration.ID_FIELDEFFECT - 1].value)
					{
						g3d.setFog(flands[index].getFog(position));
						flands[index].render(g3d);
						// Fog is cleared after each draw, so later drawing with g3d is not fogged.
						g3d.setFog(null);
					}
					else
					{
						if (FieldConfig.NORMAL_LEVEL == flands[index].level)
						{
							g3d.setFog(flands[index].getFog(position));
							flands[index].render(g3d);
							g3d.setFog(null);
						}
					}
				}
			}
		}

		public void renderSkydome(Graphics3D g3d, Vector3D position, Transform view)
		{
			// Follows the same rules as renderLands, but over skydomes and with the skydome
			// projection settings.
			g3d.setPerspectiveView(FieldConfig.SKYD_NEAR, FieldConfig.SKYD_FAR, FieldConfig.SKYD_DEGREE);
			if (view != null)
			{
				g3d.setTransform(view);
			}
			for (int index = 0; index < skydomes.Length; index++)
			{
				if (skydomes[index] != null)
				{
					if (configuration.Configuration.ON == configuration.Configuration.PARAMETERS[configuration.Configuration.ID_FIELDEFFECT - 1].value)
					{
						g3d.setFog(skydomes[index].getFog(position));
						skydomes[index].render(g3d);
						g3d.setFog(null);
					}
					else
					{
						if (FieldConfig.NORMAL_LEVEL == skydomes[index].level)
						{
							g3d.setFog(skydomes[index].getFog(position));
							skydomes[index].render(g3d);
							g3d.setFog(null);
						}
					}
				}
			}
		}
	}
}
