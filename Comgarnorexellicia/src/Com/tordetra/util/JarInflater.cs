using System;
using System.Collections.Generic;
using System.IO;
using java.io;
using com.garnorex.ellicia;
namespace com.tordetra.util
{
	/// <summary>
	/// JarInflater: [Jarファイルを展開する]
	///  
	/// 　jarファイル内のEntry情報を全て取得し、辞書型で保持して情報提示
	/// できるようにしています。
	/// </summary>
	public class JarInflater
	{
		//Entry情報保持  
		private Dictionary<string, byte[]> m_data;

		public JarInflater(InputStream stream)
		{
			byte[] array = stream.readBytes();
			var zip = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(new MemoryStream(array));
			//capsule情報収集
			CreateData(zip);
			zip.Close();
		}

		public JarInflater(sbyte[] data)
		{
			var zip = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(new MemoryStream((byte[])(object)data));
			//capsule情報収集
			CreateData(zip);
			zip.Close();
		}

		//ファイル情報の生成 
		private void CreateData(ICSharpCode.SharpZipLib.Zip.ZipInputStream zip)
		{
			this.m_data = new Dictionary<string, byte[]>();
			// Every archive is opened with the same fixed password from Global.
			zip.Password = Global.KARUKINUKI;
			try
			{
				ICSharpCode.SharpZipLib.Zip.ZipEntry entry;
				//ストリームコントロールEntry情報の要素分ループで情報を収集する
				while ((entry = zip.GetNextEntry()) != null)
				{
					string name = entry.Name;
					//StreamSizeが0以外ならば（不明な場合も含む）
					if (entry.Size != 0)
					{
						// Read until the end of the entry, since the size may be unknown.
						MemoryStream ms = new MemoryStream();
						zip.CopyTo(ms);
						byte[] buffer = ms.ToArray();
						// A duplicate entry name makes Add throw; the catch then stops reading,
						// keeping only the entries collected so far.
						this.m_data.Add(name, buffer);
					}
				}
			}
			catch (System.Exception e)
			{
				ExMethod.printStackTrace(e);
			}
		}

		/// <summary>
		/// 指定パスのファイルを辞書型から抽出して、インプットストリームに変換して返す。
		/// </summary>
		/// <returns>
		/// Inputstream = 非圧縮さられたストリーム （解凍済み）
		/// </returns>
		/// <param name='path'>
		/// ルートからのパス
		/// </param>
		public InputStream getInputStream(string path)
		{
			InputStream result = null;
			// Returns null for unknown paths; lookups are case-sensitive and must match the entry
			// name in the archive exactly.
			if (m_data.ContainsKey(path))
			{
				result = new ByteArrayInputStream(m_data[path]);
			}
			return result;
		}

		public void close()
		{
		}
	}
}
