/*
 * Opens SD-backed output or input streams on one stored path; openInputStream returns null when
 * the input stream's open() reports failure.
 */
using System.IO;
namespace com.tordetra.io
{
	public class FileEntity
	{
		private string m_Path;
		public FileEntity(string Path)
		{
			m_Path=Path;
		}

		public java.io.OutputStream openOutputStream()
		{
			var strem = new fs.SDOutputStream(m_Path);
			return strem;
		}

		public void close()
		{

		}

		public java.io.InputStream openInputStream()
		{
			var strem = new fs.SDInputStream(m_Path);
			if(strem.open())
			{
				return strem;
			}
			return null;
		}
	}
}
