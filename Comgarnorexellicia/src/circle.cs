/*
 * Holds a circle's center coordinates, a list of vertex floats and a byte RGB color.
 */
using System.Collections.Generic;

namespace com.garnorex.ellicia
{

	/// <summary>
	/// 円の中心座標、頂点リスト、色
	/// </summary>
	public class circle
	{
		public float centerY;
		public float centerX;
		public List<float> vertexList = new List<float>();
		public byte r, g, b;
	}
}
