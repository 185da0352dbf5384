// Stands in for Mono.Android's Java.IO (File, file streams, readers/writers, IOException) on System.IO.
using System;
using System.IO;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		readonly string path;

		public File(string path)
		{
			this.path = path;
		}

		public File(File dir, string name)
		{
			this.path = System.IO.Path.Combine(dir.Path, name);
		}

		public string Path
		{
			get { return path; }
		}

		public string AbsolutePath
		{
			get { return System.IO.Path.GetFullPath(path); }
		}

		public string CanonicalPath
		{
			// Gives the same result as AbsolutePath: GetFullPath normalises "." and ".." but does
			// not resolve symbolic links, which Java's getCanonicalPath does.
			get { return System.IO.Path.GetFullPath(path); }
		}

		public bool Exists()
		{
			return System.IO.File.Exists(path) || Directory.Exists(path);
		}

		public bool Delete()
		{
			try
			{
				if (System.IO.File.Exists(path))
				{
					System.IO.File.Delete(path);
					return true;
				}
				if (Directory.Exists(path) && Directory.GetFileSystemEntries(path).Length == 0)
				{
					Directory.Delete(path);
					return true;
				}
			}
			catch (System.Exception)
			{
			}
			return false;
		}

		public void DeleteOnExit()
		{
			string p = path;
			// Each call adds a ProcessExit handler, and those run in the order they were added;
			// Java's deleteOnExit deletes in the reverse order of registration, so a directory
			// registered before its files is not emptied first here.
			AppDomain.CurrentDomain.ProcessExit += (s, e) => new File(p).Delete();
		}

		public File[] ListFiles()
		{
			if (!Directory.Exists(path))
			{
				return null;
			}
			string[] names = Directory.GetFileSystemEntries(path);
			File[] files = new File[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				files[i] = new File(names[i]);
			}
			return files;
		}

		public override string ToString()
		{
			return path;
		}
	}

	/// <summary>An open file's descriptor; here it remembers the file's path.</summary>
	public sealed class FileDescriptor : Java.Lang.Object
	{
		internal readonly string path;

		internal FileDescriptor(string path)
		{
			this.path = path;
		}
	}

	public class FileInputStream : FileStream
	{
		readonly FileDescriptor fd;

		public FileInputStream(string name) : base(name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
		{
			fd = new FileDescriptor(System.IO.Path.GetFullPath(name));
		}

		public FileInputStream(File file) : this(file.Path)
		{
		}

		public FileDescriptor FD
		{
			get { return fd; }
		}
	}

	public class FileOutputStream : FileStream
	{
		public FileOutputStream(File file) : base(file.Path, FileMode.Create, FileAccess.Write, FileShare.Read)
		{
		}

		public void Write(byte[] buffer)
		{
			Write(buffer, 0, buffer.Length);
		}
	}

	public class InputStreamReader : StreamReader
	{
		/// <summary>
		/// This StreamReader constructor also detects byte order marks, so a leading UTF-8 BOM is
		/// dropped and a UTF-16 BOM switches the encoding; Java's InputStreamReader with UTF-8
		/// keeps the BOM as a character.
		/// </summary>
		public InputStreamReader(Stream stream) : base(stream, System.Text.Encoding.UTF8)
		{
		}
	}

	public class OutputStreamWriter : StreamWriter
	{
		public OutputStreamWriter(Stream stream) : base(stream, new System.Text.UTF8Encoding(false))
		{
		}
	}

	public class BufferedReader : Java.Lang.Object
	{
		readonly TextReader reader;

		public BufferedReader(InputStreamReader reader)
		{
			this.reader = reader;
		}

		public string ReadLine()
		{
			return reader.ReadLine();
		}

		public void Close()
		{
			reader.Close();
		}
	}

	public class BufferedWriter : Java.Lang.Object
	{
		readonly TextWriter writer;

		public BufferedWriter(OutputStreamWriter writer)
		{
			this.writer = writer;
		}

		public void Write(string s)
		{
			writer.Write(s);
		}

		public void Close()
		{
			writer.Close();
		}
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException()
		{
		}

		public IOException(string message) : base(message)
		{
		}

		public IOException(string message, System.Exception cause) : base(message, cause)
		{
		}
	}

	public class UnsupportedEncodingException : IOException
	{
		public UnsupportedEncodingException(string message) : base(message)
		{
		}
	}
}
