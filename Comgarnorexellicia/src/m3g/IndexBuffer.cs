using System;
using OpenTK.Graphics.ES11;
using OpenTK.Platform.Android;

namespace com.garnorex.ellicia.m3g
{
	/// <summary>
	/// Holds 16-bit vertex indices and, optionally, a GL buffer id that is handed to
	/// Graphics3D.releasedBufferIds when the object is finalized.
	/// </summary>
	public class
		IndexBuffer : D4DObject
	{
		protected ushort[] mIndies;	// インデックスデータ
		// キャッシュ用
		public uint mBufferId;
		public IndexBuffer ()
		{
			mIndies = null;
		}
		
		~IndexBuffer()
		{
			mIndies = null;
			if (mBufferId > 0)
				lock (Graphics3D.releasedBufferIds) Graphics3D.releasedBufferIds.Add(mBufferId); 
		}	// ~IndexBuffer()
		
		// インデックス数取得
		public int GetIndexCount ()
		{
			return mIndies.Length;
		}
		
		// インデックス取得
		// (ushort[] 式に変更)
		public ushort[] GetIndices()
		{
			return mIndies;
		}
		
		public void GetIndices(ref ushort[] indices)
		{
			// The caller's array must hold at least GetIndexCount() entries.
			mIndies.CopyTo(indices,0);
		}
		
		// オブジェクト処理
		public override int animate (int time)
		{
			return base.animate (time);
		}		// animate()
	}
}
