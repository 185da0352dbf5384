/*
 * Serves resources from an in-memory archive held in jarInflater. A subclass must set it in create
 * before open or loadObject3D is called, and dispose closes the archive and drops it.
 */
namespace com.garnorex.ellicia.media
{
	using System;
	using com.tordetra.ui.graphics3d;
	using com.tordetra.util;
	using java.io;

	public abstract class JarResourceManager : ResourceManager
	{
		protected JarInflater jarInflater;

		public abstract bool create(string path);

		/// <summary>
		/// Returns null when the entry is missing or cannot be parsed, and the stream is closed on
		/// every path.
		/// </summary>
		public Object3D loadObject3D(string path)
		{
			InputStream @is = null;
			Object3D obj3d = null;
			try
			{
				@is = jarInflater.getInputStream(path);

				if (@is == null)
				{
					return null;
				}

				obj3d = ResourceManager.loadObject3D(@is);
				
				@is.close();
				@is = null;
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				obj3d = null;
			}
			finally
			{
				if (@is != null)
				{
					try
					{
						@is.close();
					}
					catch (Exception e)
					{
						ExMethod.printStackTrace(e);
					}
				}
				@is = null;
				Tools_common.SystemGCCollect();
			}

			return obj3d;
		}

		public InputStream open(string path)
		{
			try
			{
				return jarInflater.getInputStream(path);
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
			}
			return null;
		}

		public virtual void dispose()
		{
			// Does nothing once the archive has been released, so repeated calls have no further
			// effect.
			if (null != jarInflater)
			{
				jarInflater.close();
				jarInflater = null;
				Tools_common.SystemGCCollect();
			}
		}
	}
}
