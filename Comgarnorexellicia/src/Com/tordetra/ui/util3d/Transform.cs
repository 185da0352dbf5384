/*
 * Holds one 4x4 OpenTK matrix and builds transforms in place. scale, rotate, rotateMap, translate
 * and multiply put the new matrix on the left of the current one, while multiply2 puts its
 * argument on the right; lookAt and setIdentity replace the matrix. ToArray and ToMatrix convert
 * to and from a 16-float row-major array that set, get and Invert edit. Matrix4 is a struct, so
 * copying between instances duplicates the values.
 */
using OpenTK;
namespace com.tordetra.ui.util3d
{
	public class Transform
	{
		private Matrix4 mat;

		public Transform()
		{
			this.mat = new Matrix4(new Vector4(1f, 0f, 0f, 0f), new Vector4(0f, 1f, 0f, 0f), new Vector4(0f, 0f, 1f, 0f), new Vector4(0f, 0f, 0f, 1f));
		}

		public Transform(Transform t)
		{
			this.mat = t.mat;
		}

		/// <summary>
		/// Stores t times the current matrix, the same left-side order that scale and translate
		/// use.
		/// </summary>
		public void multiply(Transform t)
		{
			Matrix4.Mult(ref t.mat, ref this.mat, out this.mat);
		}

		public void multiply2(Transform t)
		{
			this.mat = Matrix4.Mult(this.mat, t.mat);
		}

		public void scale(float x, float y, float z)
		{
			Matrix4 b = Matrix4.Scale(x, y, z);
			Matrix4.Mult(ref b, ref this.mat, out this.mat);
		}

		public void rotate(float x, float y, float z, float rad)
		{
			// A zero axis or a zero angle leaves the matrix unchanged.
			if (x != 0f || y != 0f || z != 0f)
			{
				if (rad != 0f)
				{
					Matrix4 b = Matrix4.CreateFromAxisAngle(new Vector3(x, y, z), rad);
					Matrix4.Mult(ref b, ref this.mat, out this.mat);
				}
			}
		}

		/// <summary>
		/// Builds the axis-angle rotation by hand from the normalized axis; a zero axis changes
		/// nothing.
		/// </summary>
		public void rotateMap(float x, float y, float z, float rad)
		{
			if (x != 0f || y != 0f || z != 0f)
			{
				float num = (float)global::System.Math.Sqrt((double)(x * x + y * y + z * z));
				x /= num;
				y /= num;
				z /= num;
				float num2 = (float)global::System.Math.Cos((double)rad);
				float num3 = 1f - num2;
				float num4 = (float)global::System.Math.Sin((double)rad);
				float num5 = x * x;
				float num6 = x * y;
				float num7 = x * z;
				float num8 = y * y;
				float num9 = y * z;
				float num10 = z * z;
				float num11 = x * num4;
				float num12 = y * num4;
				float num13 = z * num4;
				Transform transform = new Transform();
				// Entries are laid out row by row, in ToArray's index order.
				float[] array = new float[]
				{
					num5 * num3 + num2,
					num6 * num3 + num13,
					num7 * num3 - num12,
					0f,
					num6 * num3 - num13,
					num8 * num3 + num2,
					num9 * num3 + num11,
					0f,
					num7 * num3 + num12,
					num9 * num3 - num11,
					num10 * num3 + num2,
					0f,
					0f,
					0f,
					0f,
					1f
				};
				// Every entry smaller than 1e-6 in magnitude becomes +1e-6. For example, axis
				// (0,0,2) normalizes to (0,0,1); at pi/2 the first entry, near zero from the
				// cosine, is set to 1e-6.
				for (int i = 0; i < 16; i++)
				{
					if (global::System.Math.Abs(array[i]) < 1E-06f)
					{
						array[i] = 1E-06f;
					}
				}
				transform.ToMatrix(array);
				Matrix4.Mult(ref transform.mat, ref this.mat, out this.mat);
			}
		}

		public void translate(float x, float y, float z)
		{
			Matrix4 b = Matrix4.CreateTranslation(x, y, z);
			Matrix4.Mult(ref b, ref this.mat, out this.mat);
		}

		public void translate(Vector3D v)
		{
			Matrix4 b = Matrix4.CreateTranslation(v.vector3);
			Matrix4.Mult(ref b, ref this.mat, out this.mat);
		}

		public void setIdentity()
		{
			this.mat = new Matrix4(new Vector4(1f, 0f, 0f, 0f), new Vector4(0f, 1f, 0f, 0f), new Vector4(0f, 0f, 1f, 0f), new Vector4(0f, 0f, 0f, 1f));
		}

		public void set(int i, float f)
		{
			// Indices of 16 or more are ignored; a negative index throws.
			if (i >= 16)
			{
				return;
			}
			float[] array = this.ToArray();
			array[i] = f;
			this.ToMatrix(array);
		}

		public void set(Transform t)
		{
			this.mat = t.mat;
		}

		/// <summary>
		/// Index i follows ToArray's row*4+column layout.
		/// </summary>
		public float get(int i)
		{
			float[] array = this.ToArray();
			return array[i];
		}

		public void transPosition(Vector3D _in, Vector3D _out)
		{
			_out.vector3 = Vector3.TransformPosition(_in.vector3, this.mat);
		}

		/// <summary>
		/// Transforms all four components and copies W back as well.
		/// </summary>
		public void transPosition(Vector4D _in, Vector4D _out)
		{
			Vector4 vector = new Vector4(_in.X, _in.Y, _in.Z, _in.W);
			Vector4 vector2;
			vector2 = default(Vector4);
			vector2 = Vector4.Transform(vector, this.mat);
			_out.X = vector2.X;
			_out.Y = vector2.Y;
			_out.Z = vector2.Z;
			_out.W = vector2.W;
		}

		public void transVector(Vector3D _in, Vector3D _out)
		{
			Vector3 _in2 = new Vector3(_in.getX(), _in.getY(), _in.getZ());
			Vector3 _out2 = new Vector3(_out.getX(), _out.getY(), _out.getZ());
			// TransformVector ignores translation, so the input is treated as a direction.
			Vector3.TransformVector(ref _in2, ref this.mat, out _out2);
			_out.vector3 = _out2;
		}

		public void Transpose()
		{
			this.mat.Transpose();
		}

		/// <summary>
		/// Inverts in place by Gauss-Jordan elimination on a row-major copy. The steps that reduce
		/// array2 to the identity turn array, which starts as the identity, into the inverse.
		/// </summary>
		public void Invert()
		{
			float[,] array = new float[4, 4];
			float num;
			int i;
			int j;
			int k;
			float[,] array2 = new float[4, 4];
			float[] array3 = this.ToArray();
			for (i = 0; i < 4; i++)
			{
				for (j = 0; j < 4; j++)
				{
					array2[i, j] = array3[i * 4 + j];
					array[i, j] = (i == j) ? 1 : 0;
				}
			}
			for (i = 0; i < 4; i++)
			{
				// Pivots come straight from the diagonal with no row swaps, so a zero pivot yields
				// infinities or NaN; scale diag(2,2,2,1) gives factors 0.5, 0.5, 0.5 and 1.
				num = 1f / array2[i, i];
				for (j = 0; j < 4; j++)
				{
					array2[i, j] *= num;
					array[i, j] *= num;
				}
				for (j = 0; j < 4; j++)
				{
					if (i != j)
					{
						num = array2[j, i];
						for (k = 0; k < 4; k++)
						{
							array2[j, k] -= array2[i, k] * num;
							array[j, k] -= array[i, k] * num;
						}
					}
				}
			}
			for (i = 0; i < 4; i++)
			{
				for (j = 0; j < 4; j++)
				{
					array3[i * 4 + j] = array[i, j];
				}
			}
			this.ToMatrix(array3);
		}

		/// <summary>
		/// Replaces the whole matrix and discards earlier transforms.
		/// </summary>
		public void lookAt(Vector3D eye, Vector3D target, Vector3D up)
		{
			this.mat = Matrix4.LookAt(eye.vector3, target.vector3, up.vector3);
		}

		/// <summary>
		/// Index is row*4+column, so array[4] is Row1.X and array[12..14] hold Row3, where
		/// CreateTranslation stores the offset.
		/// </summary>
		public float[] ToArray()
		{
			float[] array = new float[16];
			array[0] = this.mat.Row0.X;
			array[4] = this.mat.Row1.X;
			array[8] = this.mat.Row2.X;
			array[12] = this.mat.Row3.X;
			array[1] = this.mat.Row0.Y;
			array[5] = this.mat.Row1.Y;
			array[9] = this.mat.Row2.Y;
			array[13] = this.mat.Row3.Y;
			array[2] = this.mat.Row0.Z;
			array[6] = this.mat.Row1.Z;
			array[10] = this.mat.Row2.Z;
			array[14] = this.mat.Row3.Z;
			array[3] = this.mat.Row0.W;
			array[7] = this.mat.Row1.W;
			array[11] = this.mat.Row2.W;
			array[15] = this.mat.Row3.W;
			return array;
		}

		/// <summary>
		/// This is the inverse of ToArray; m needs at least 16 entries.
		/// </summary>
		public void ToMatrix(float[] m)
		{
			this.mat.Row0.X = m[0];
			this.mat.Row1.X = m[4];
			this.mat.Row2.X = m[8];
			this.mat.Row3.X = m[12];
			this.mat.Row0.Y = m[1];
			this.mat.Row1.Y = m[5];
			this.mat.Row2.Y = m[9];
			this.mat.Row3.Y = m[13];
			this.mat.Row0.Z = m[2];
			this.mat.Row1.Z = m[6];
			this.mat.Row2.Z = m[10];
			this.mat.Row3.Z = m[14];
			this.mat.Row0.W = m[3];
			this.mat.Row1.W = m[7];
			this.mat.Row2.W = m[11];
			this.mat.Row3.W = m[15];
		}
	}
}
