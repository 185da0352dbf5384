/*
 * Reads resources under the "res/" prefix through Connector, behind one shared instance returned
 * by getInstance.
 */
namespace com.garnorex.ellicia.media
{
	using System;
	using com.tordetra.ui.graphics3d;
	using java.io;
	using javax.microedition.io;

	public class LocalResourceManager : ResourceManager
	{

		public static LocalResourceManager getInstance()
		{
			return localResourceManager;
		}

		/// <summary>
		/// Unlike open, this lets connection errors reach the caller.
		/// </summary>
		public static InputStream load(string path)
		{
			return Connector.openInputStream("res/" + path);
		}

		/// <summary>
		/// Any error in opening or parsing gives null; ResourceManager.loadObject3D closes the
		/// stream.
		/// </summary>
		public Object3D loadObject3D(string path)
		{

			Object3D obj3d = null;

			try
			{
				obj3d = ResourceManager.loadObject3D(load(path));
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				obj3d = null;
			}
			return obj3d;
		}

		public InputStream open(string path)
		{
			try
			{
				return load(path);
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				return null;
			}
		}

		private static LocalResourceManager localResourceManager = new LocalResourceManager();
	}

}
