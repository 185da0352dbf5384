/*
 * Loads a whole archive file from the SD resource manager into memory and builds the inflater from
 * it. dispose also closes the shared SD manager before the base releases the archive.
 */
namespace com.garnorex.ellicia.media.sd
{
	using System;
	using com.tordetra.util;
	using java.io;

	public class SDJarResourceManager : JarResourceManager
	{

		/// <summary>
		/// Returns false when the file cannot be opened. The buffer is sized by available() and
		/// filled in a single read.
		/// </summary>
		public override bool create(string path)
		{
			InputStream @is = null;

			SDResourceManager srm = SDResourceManager.getInstance();
			@is = srm.open(path, false);

			if (null == @is)
			{
				return false;
			}

			try
			{
				sbyte[] jar_res = new sbyte[@is.available()];
				@is.read(ref jar_res);

				@is.close();
				@is = null;

				jarInflater = new JarInflater(jar_res);
			}
			catch (Exception e)
			{
				SystemTool.println(e);
				ExMethod.printStackTrace(e);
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
					@is = null;
				}
				Tools_common.SystemGCCollect();
			}

			return true;
		}


		public override void dispose()
		{
			SDResourceManager.getInstance().close();
			base.dispose();

		}

	}

}
