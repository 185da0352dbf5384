/*
 * Holds one loaded 3D group with its blend mode, fog settings, optional follow transform and
 * optional render animation. getFog picks the fog for a viewer position by blending SpotFog
 * sources in range with the geometry's own fog, and it reuses a single Fog object.
 */
namespace com.garnorex.ellicia.field
{

	using OpenTK.Graphics.ES11;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;
	using Transform = com.tordetra.ui.util3d.Transform;
	using Group = com.tordetra.ui.graphics3d.Group;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using DrawableObject3D = com.tordetra.ui.graphics3d.DrawableObject3D;
	using Fog = com.tordetra.ui.graphics3d.Fog;
	using JarResourceManager = com.garnorex.ellicia.media.JarResourceManager;
	using RenderAnimation = com.garnorex.ellicia.field.animation.RenderAnimation;

	public class FieldGeo
	{
		private Group geo = null;

		private Fog fog = null;

		private bool isFog;

		private float fogBegin;

		private float fogLimit;

		private int fogColorR;

		private int fogColorG;

		private int fogColorB;

		public SpotFog spotFog = null;

		public bool isFollowUp;

		/// <summary>
		/// Offset from the followed origin. The constructor sets it to (0, 0, 0), and this class
		/// never changes it.
		/// </summary>
		private Vector3D position;

		private Vector3D followUpPosition;

		public Transform worldTransform;

		public RenderAnimation animation = null;

		public int level = -1;

		private float frame = 0;

		public FieldGeo()
		{
			position = new Vector3D(0, 0, 0);
			followUpPosition = new Vector3D();
			worldTransform = new Transform();
			fog = new Fog();
			frame = 0;
		}

		public void create(JarResourceManager jarrm, string path, int bm, bool isFog, float fogBegin, float fogLimit, int fogColor, bool isFU, RenderAnimation anim, int lev)
		{
			geo = (Group)jarrm.loadObject3D(path);
			geo.setPerspectiveCorrectionEnabled(true);
			geo.setBlendMode(bm);
			this.level = lev;
			this.isFog = isFog;
			this.fogBegin = fogBegin;
			this.fogLimit = fogLimit;
			// fogColor is packed as 0xRRGGBB, so 0x336699 gives 51, 102 and 153.
			fogColorR = (int)((uint)fogColor >> 16 & 255);
			fogColorG = (int)((uint)fogColor >> 8 & 255);
			fogColorB = (fogColor & 255);

			this.isFollowUp = isFU;
			this.animation = anim;
		}

		public void dispose()
		{
			if (geo != null)
			{
				geo.dispose();
				geo = null;
				Tools_common.SystemGCCollect();
			}
			if (fog != null)
			{
				fog.dispose();
				fog = null;
				Tools_common.SystemGCCollect();
			}
			position = null;
			followUpPosition = null;
			if (animation != null)
			{
				animation.dispose();
				animation = null;
			}
		}

		public void syncPC(Vector3D orign)
		{
			// The world transform becomes a translation to orign plus this geometry's x and z
			// offset. The y offset is ignored.
			followUpPosition.set(orign);
			followUpPosition.add(position.getX(), 0, position.getZ());
			worldTransform.setIdentity();
			worldTransform.translate(followUpPosition);
		}

		public void render(Graphics3D g3d)
		{
			// An animation takes precedence and always receives worldTransform, even when
			// isFollowUp is false.
			if (animation != null)
			{
				animation.render(geo, worldTransform, g3d);
			}
			else
			{
				if (isFollowUp)
				{
					g3d.renderObject3D(geo, worldTransform);
				}
				else
				{
					g3d.renderObject3D(geo, null);
				}
			}
		}

		public void stepAnimation()
		{
			// Elapsed time is truncated to an int before it is added to the group time.
			frame += (int)Ellicia.gameThread.elapseTime;
			geo.setTime(frame);
		}

		public Fog getFog(Vector3D position)
		{
			if (position == null || spotFog == null)
			{
				return getDefaultFog();
			}
			int r, g, b;
			float begin, limit, percent;
			r = 0;
			g = 0;
			b = 0;
			begin = 0.0F;
			limit = 0.0F;
			percent = 1.0F;
			for (int index = 0; index < spotFog.point.Length; index++)
			{
				float d = com.garnorex.ellicia.util.VectorUtil.get3DLength(position, spotFog.point[index]);
				// A spot within its ray contributes with weight (ray - d) / ray, which is 1 at the
				// point and 0 at the edge. percent is the share left for the geometry's own fog.
				if (!(d > spotFog.ray[index]))
				{
					float bai = (spotFog.ray[index] - d) / spotFog.ray[index];
					r += (int)(spotFog.colorR[index] * bai);
					g += (int)(spotFog.colorG[index] * bai);
					b += (int)(spotFog.colorB[index] * bai);
					begin += spotFog.begin[index] * bai;
					limit += spotFog.limit[index] * bai;
					percent -= bai;
				}
			}
			// When no spot is in range, or spots sit only at the exact edge, percent stays at 1
			// and the default fog is used.
			if (1.0F == percent)
			{
				return getDefaultFog();
			}
			else
			{
				if (0.0F < percent)
				{
					// Example: one spot with ray 10 at distance 5 gives weight 0.5, so colorR 200
					// adds 100 to r. With own fog red 100, r becomes 150; without own fog, r is
					// scaled back to 200.
					if (isFog)
					{
						r += (int)(fogColorR * percent);
						g += (int)(fogColorG * percent);
						b += (int)(fogColorB * percent);
					}
					else
					{
						r = (int)(r / (1.0F - percent));
						g = (int)(g / (1.0F - percent));
						b = (int)(b / (1.0F - percent));
					}
					begin += fogBegin * percent;
					limit += fogLimit * percent;
				}
				else
				{
					// When the weights total 1 or more, begin and limit are divided by that total,
					// while the colors are only clamped below.
					begin /= (1.0F - percent);
					limit /= (1.0F - percent);
				}

				if (r > 255)
				{
					r = 255;
				}
				if (g > 255)
				{
					g = 255;
				}
				if (b > 255)
				{
					b = 255;
				}

				fog.setLinear(begin, limit);
				// The shared fog object is changed in place and returned, so each result holds
				// only until the next getFog call.
				fog.setColor((r << 16) + (g << 8) + b);
				return fog;
			}
		}

		private Fog getDefaultFog()
		{
			if (isFog)
			{
				fog.setLinear(fogBegin, fogLimit);
				fog.setColor((fogColorR << 16) + (fogColorG << 8) + fogColorB);
				return fog;
			}
			else
			{
				// Null means no fog. renderLands and renderSkydome pass it to setFog unchanged.
				return null;
			}
		}
	}

}
