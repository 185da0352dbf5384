using com.tordetra.ui.util3d;
using com.garnorex.ellicia.mascot;

namespace com.tordetra.ui.graphics3d
{
	/// <summary>
	/// A model posed for drawing: the Mbac data, its textures, the action (Mtra) and frame, and
	/// per bone the matrix that takes the bone's vertices into model space.
	/// </summary>
	public class MObj
	{
		public Mbac mbac;

		public Texture[] m_textures;

		public Mtra mtra;

		public int AnimeIndex;

		public float frame;

		public int BoneNum;

		/// <summary>
		/// Model-space matrix of each bone for the current pose.
		/// </summary>
		public Transform[] tmp_mat;

		/// <summary>
		/// Bounds of the model at rest: radius around the centre, the centre of the bounding box,
		/// and the middle of its floor.
		/// </summary>
		public float r;
		public Vector3D center;
		public Vector3D bottom;

		/// <summary>
		/// Triangles grouped for drawing: each batch shares texture, blend mode and colour.
		/// </summary>
		public int batch_num;
		public int[] batch_texture;
		public int[] batch_blend;
		public int[] batch_color;
		public int[] batch_first;
		public int[] batch_count;
		/// <summary>Vertex index and texel coordinates per drawn corner, in batch order.</summary>
		public int[] draw_vertex;
		public float[] draw_uv;
		/// <summary>Posed corner positions, filled by MRender each draw.</summary>
		public float[] draw_position;
		/// <summary>Posed vertex positions, filled by MRender each draw.</summary>
		public float[] pose_vertices;

		public MObj()
		{
		}

		/// <summary>
		/// Builds the draw batches and the rest pose (each bone's own matrix) and measures the
		/// bounds in that pose.
		/// </summary>
		public static MObj create(ref Mbac mbac)
		{
			MObj obj = new MObj();
			obj.mbac = mbac;
			obj.BoneNum = mbac.bone_num;
			obj.tmp_mat = new Transform[obj.BoneNum];
			for (int i = 0; i < obj.BoneNum; i++)
			{
				obj.tmp_mat[i] = new Transform();
			}
			obj.pose_vertices = new float[mbac.vertex_num * 3];
			obj.makeBatches();
			obj.pose();
			obj.measure();
			return obj;
		}

		/// <summary>
		/// Sorts the triangles so that opaque ones come first, then by texture and colour, and
		/// lays out one corner list in that order.
		/// </summary>
		private void makeBatches()
		{
			int triNum = mbac.tri_num;
			int[] order = new int[triNum];
			long[] keys = new long[triNum];
			for (int i = 0; i < triNum; i++)
			{
				order[i] = i;
				keys[i] = ((long)mbac.tri_blend[i] << 48) | ((long)(mbac.tri_texture[i] + 1) << 24) | (long)(mbac.tri_color[i] & 0xFFFFFF);
			}
			System.Array.Sort(keys, order);
			draw_vertex = new int[triNum * 3];
			draw_uv = new float[triNum * 6];
			draw_position = new float[triNum * 9];
			System.Collections.Generic.List<int> first = new System.Collections.Generic.List<int>();
			for (int i = 0; i < triNum; i++)
			{
				if (i == 0 || keys[i] != keys[i - 1])
				{
					first.Add(i);
				}
				int tri = order[i];
				for (int c = 0; c < 3; c++)
				{
					draw_vertex[i * 3 + c] = mbac.tri_vertex[tri * 3 + c];
					draw_uv[(i * 3 + c) * 2] = mbac.tri_uv[(tri * 3 + c) * 2];
					draw_uv[(i * 3 + c) * 2 + 1] = mbac.tri_uv[(tri * 3 + c) * 2 + 1];
				}
			}
			batch_num = first.Count;
			batch_texture = new int[batch_num];
			batch_blend = new int[batch_num];
			batch_color = new int[batch_num];
			batch_first = new int[batch_num];
			batch_count = new int[batch_num];
			for (int b = 0; b < batch_num; b++)
			{
				int tri = order[first[b]];
				batch_texture[b] = mbac.tri_texture[tri];
				batch_blend[b] = mbac.tri_blend[tri];
				batch_color[b] = mbac.tri_color[tri];
				batch_first[b] = first[b] * 3;
				int end = b + 1 < batch_num ? first[b + 1] : triNum;
				batch_count[b] = (end - first[b]) * 3;
			}
		}

		/// <summary>
		/// Sets the frame of the current action. With update the bone matrices are worked out at
		/// once; otherwise they keep the previous pose until the next update.
		/// </summary>
		public void cn_frame(float frame, bool update)
		{
			this.frame = frame;
			if (update)
			{
				pose();
			}
		}

		/// <summary>
		/// Each bone's local matrix is its own (Mbac) matrix where the action has none for it (no
		/// action, a bone past the action's bones, or code 1); otherwise the action's transform at
		/// the frame. A bone's model matrix is its local matrix followed by its parent's, so
		/// parents must come before their children, as the data lists them.
		/// </summary>
		public void pose()
		{
			for (int bone = 0; bone < BoneNum; bone++)
			{
				Transform local;
				if (mtra == null || bone >= mtra.Bone_num || mtra.anim_bone_code[AnimeIndex, bone] == 1)
				{
					local = new Transform(mbac.bones_localMat[bone]);
				}
				else
				{
					local = new Transform();
					mtra.affectMotion(ref local, AnimeIndex, frame, bone);
				}
				int parent = mbac.bones_parents[bone];
				if (parent >= 0 && parent < bone)
				{
					local.multiply2(tmp_mat[parent]);
				}
				tmp_mat[bone] = local;
			}
		}

		/// <summary>
		/// Moves every vertex by its bone's matrix into pose_vertices.
		/// </summary>
		public void skin()
		{
			float[][] mats = new float[BoneNum][];
			for (int bone = 0; bone < BoneNum; bone++)
			{
				mats[bone] = tmp_mat[bone].ToArray();
			}
			float[] v = mbac.vertices;
			for (int i = 0; i < mbac.vertex_num; i++)
			{
				float x = v[i * 3];
				float y = v[i * 3 + 1];
				float z = v[i * 3 + 2];
				if (BoneNum == 0)
				{
					pose_vertices[i * 3] = x;
					pose_vertices[i * 3 + 1] = y;
					pose_vertices[i * 3 + 2] = z;
					continue;
				}
				// Row vectors as Transform keeps them: index r*4+c is row r, column c.
				float[] m = mats[mbac.vertex_bone[i]];
				pose_vertices[i * 3] = x * m[0] + y * m[4] + z * m[8] + m[12];
				pose_vertices[i * 3 + 1] = x * m[1] + y * m[5] + z * m[9] + m[13];
				pose_vertices[i * 3 + 2] = x * m[2] + y * m[6] + z * m[10] + m[14];
			}
		}

		private void measure()
		{
			skin();
			center = new Vector3D();
			bottom = new Vector3D();
			r = 0f;
			if (mbac.vertex_num == 0)
			{
				return;
			}
			float[] min = new float[] { float.MaxValue, float.MaxValue, float.MaxValue };
			float[] max = new float[] { float.MinValue, float.MinValue, float.MinValue };
			for (int i = 0; i < mbac.vertex_num; i++)
			{
				for (int a = 0; a < 3; a++)
				{
					float value = pose_vertices[i * 3 + a];
					if (value < min[a]) min[a] = value;
					if (value > max[a]) max[a] = value;
				}
			}
			center.set((min[0] + max[0]) / 2f, (min[1] + max[1]) / 2f, (min[2] + max[2]) / 2f);
			bottom.set(center.getX(), min[1], center.getZ());
			for (int i = 0; i < mbac.vertex_num; i++)
			{
				float dx = pose_vertices[i * 3] - center.getX();
				float dy = pose_vertices[i * 3 + 1] - center.getY();
				float dz = pose_vertices[i * 3 + 2] - center.getZ();
				float d = (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
				if (d > r) r = d;
			}
		}

		/// <summary>
		/// Keys every texture's transparent colour (Texture.AddAlpha does each one once). Runs on
		/// the GL thread.
		/// </summary>
		public void addAlpha()
		{
			if (m_textures == null)
			{
				return;
			}
			for (int i = 0; i < m_textures.Length; i++)
			{
				if (m_textures[i] != null)
				{
					m_textures[i].AddAlpha();
				}
			}
		}
	}
}
