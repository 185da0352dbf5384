/*
 * Draws spinning quest icons at field positions. The instance built with only a FieldScene acts as
 * the list head: set adds or updates icons by id in the chain hanging off its next, the clear
 * methods remove them, and onExecute renders every node each frame except while a UI-off
 * screenshot is being taken. The figure, the textures and the transform are static and shared by
 * all icons, so create must run before set or render.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.framework.job;
using com.tordetra.ui.graphics3d;
using com.tordetra.ui.util3d;
namespace com.garnorex.ellicia.character
{
	public class FieldIcon : Job
	{
		private static string ICON_MBAC_FILE = "mbac/questicon.mbac";

		/// <summary>
		/// Icon type n, from 1 to the length of this array, selects texture n - 1.
		/// </summary>
		private static string[] ICON_TEXTURE_FILE = new string[3] { "texture/questicon8_1.bmp", "texture/questicon8_2.bmp", "texture/questicon8_3.bmp" };

		private FieldScene fieldScene;

		private int id;

		private int type;

		private float x;

		private float y;

		private float z;

		private float degree;

		private static Figure figure = null;

		private static Texture[] textures = null;

		/// <summary>
		/// One scratch transform rebuilt by each render call, so renders must not overlap.
		/// </summary>
		private static Transform worldTransform = new Transform();

		private FieldIcon next;

		public string errorName()
		{
			return "FieldIcon";
		}

		public FieldIcon(FieldScene fs)
		{
			fieldScene = fs;
			next = null;
			create();
		}

		/// <summary>
		/// Node constructor: it neither calls create nor sets degree, so each new icon starts its
		/// spin at 0.
		/// </summary>
		public FieldIcon(FieldScene fs, int id, int type, float x, float y, float z)
		{
			fieldScene = fs;
			this.id = id;
			this.type = type;
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// The figure is loaded only once, but the textures are reloaded on every call, including
		/// every time the head constructor runs.
		/// </summary>
		public static void create()
		{
			if (figure == null)
			{
				LocalResourceManager instance = LocalResourceManager.getInstance();
				figure = (Figure)instance.loadObject3D(ICON_MBAC_FILE);
			}
			textures = new Texture[ICON_TEXTURE_FILE.Length];
			for (int i = 0; i < textures.Length; i++)
			{
				LocalResourceManager instance2 = LocalResourceManager.getInstance();
				textures[i] = (Texture)instance2.loadObject3D(ICON_TEXTURE_FILE[i]);
			}
		}

		/// <summary>
		/// Rejects a type outside 1..textures.Length, for example 0 or 4 with three textures. An
		/// existing id is updated in place; otherwise a node is appended at the tail.
		/// </summary>
		public void set(int id, int type, float x, float y, float z)
		{
			if (type <= 0 || textures.Length < type)
			{
				return;
			}
			if (next == null)
			{
				next = new FieldIcon(fieldScene, id, type, x, y, z);
			}
			for (FieldIcon fieldIcon = next; fieldIcon != null; fieldIcon = fieldIcon.next)
			{
				if (id == fieldIcon.id)
				{
					fieldIcon.type = type;
					fieldIcon.x = x;
					fieldIcon.y = y;
					fieldIcon.z = z;
					break;
				}
				if (fieldIcon.next == null)
				{
					fieldIcon.next = new FieldIcon(fieldScene, id, type, x, y, z);
					break;
				}
			}
		}

		public void clear()
		{
			next = null;
		}

		/// <summary>
		/// Removes only the first node with the given id; an id that is not present leaves the
		/// chain unchanged.
		/// </summary>
		public void clear(int id)
		{
			if (next != null)
			{
				if (id == next.id)
				{
					next = next.next;
					return;
				}
				for (FieldIcon fieldIcon = next; fieldIcon.next != null; fieldIcon = fieldIcon.next)
				{
					if (id == fieldIcon.next.id)
					{
						fieldIcon.next = fieldIcon.next.next;
						break;
					}
				}
			}
		}

		/// <summary>
		/// The rotation uses degree before it is advanced; the icon spins at 180 degrees per
		/// second, wrapped below 360, and is scaled to 0.02.
		/// </summary>
		public void render(Graphics3D g3d)
		{
			worldTransform.setIdentity();
			worldTransform.translate(x, y, z);
			worldTransform.rotate(0f, 1f, 0f, degree * (float)System.Math.PI / 180f);
			degree += 180f * Ellicia.gameThread.elapseTimeBySec;
			if (degree >= 360f)
			{
				degree -= 360f;
			}
			worldTransform.scale(0.02f, 0.02f, 0.02f);
			figure.setTexture(textures[type - 1]);
			g3d.renderObject3D(figure, worldTransform);
		}

		/// <summary>
		/// Returns true on both paths, including the frames skipped during a snapshot.
		/// </summary>
		public bool onExecute(GameThread gt)
		{
			if (fieldScene.snapScreenShotUiOff.isSnap)
			{
				return true;
			}
			if (next != null)
			{
				for (FieldIcon fieldIcon = next; fieldIcon != null; fieldIcon = fieldIcon.next)
				{
					fieldIcon.render((Graphics3D) gt.g);
				}
			}
			return true;
		}
	}
}
