/*
 * Builds an Object3D from a stream and closes the stream whether parsing succeeds or fails; a null
 * stream or a parse error gives null.
 */
namespace com.garnorex.ellicia.media
{
	using System;
	using com.tordetra.ui;
	using com.tordetra.ui.graphics3d;
	using com.tordetra.util;
	using java.io;

	public abstract class ResourceManager
	{
		public static Object3D loadObject3D(InputStream is0)
		{
			if (is0 == null)
			{
				return null;
			}

			Object3D obj3d = null;
			try
			{
				obj3d = Object3D.createInstance(is0);
				
				is0.close();
				is0 = null;
			}
			catch (Exception e)
			{
				ExMethod.printStackTrace(e);
				obj3d = null;
			}
			finally
			{
				if (is0 != null)
				{
					try
					{
						is0.close();
					}
					catch (Exception e)
					{
						ExMethod.printStackTrace(e);
					}
					is0 = null;
				}
				Tools_common.SystemGCCollect();
			}

			return obj3d;
		}
	}

}
