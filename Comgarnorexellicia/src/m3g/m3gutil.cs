/*
 * Applies a 4x4 matrix to vectors stored four floats apiece. The four-argument transform is the
 * core: it multiplies each group of four by the matrix into a scratch array, then copies the
 * scratch back over the input. The other transform overloads and transform3 feed it. Vertex arrays
 * are first widened to four components per vertex, and x, y, z triples get a w of 1; afterwards
 * only the original components are copied back.
 */
using System;
using System.Collections.Generic;
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.m3g
{
  public class m3gutil
  {
    /// <summary>
    /// Transforms packed four-component vectors in place; lengths not divisible by 4 are left
    /// unchanged.
    /// </summary>
    public static void transform(int length, ref float[] vectors, Transform mat)
    {
      // On a bad length this returns early and allocates nothing; the scratch array is sized to
      // length, as the core overload requires.
      if (length % 4 != 0)
        return;
      float[] numArray = new float[length];
      m3gutil.transform(length, ref vectors, ref numArray, mat);
    }

    /// <summary>
    /// v must hold at least length values; it is used as scratch, then copied back to vectors.
    /// </summary>
    public static void transform(int length, ref float[] vectors, ref float[] v, Transform mat)
    {
      // The matrix is read row by row as 16 values, each row giving one output component.
      float[] numArray = mat.ToArray();
      // This is checked again because callers can reach this overload directly; on a bad length
      // neither vectors nor v is changed.
      if (length % 4 != 0)
        return;
      // For example, length 8 gives two vectors, in slots 0-3 and 4-7.
      int num = length / 4;
      for (int index = 0; index < num; ++index)
      {
        int num1 = index * 4;
        int index1 = num1 + 1;
        int index2 = num1 + 2;
        int index3 = num1 + 3;
        // Each output reads all four inputs of the same vector, so results go to v; writing
        // straight into vectors would feed already changed components into the later rows.
        v[num1] = (float) (numArray[0] * (double) vectors[num1] + numArray[1] * (double) vectors[index1] + numArray[2] * (double) vectors[index2] + numArray[3] * (double) vectors[index3]);
        v[index1] = (float) (numArray[4] * (double) vectors[num1] + numArray[5] * (double) vectors[index1] + numArray[6] * (double) vectors[index2] + numArray[7] * (double) vectors[index3]);
        v[index2] = (float) (numArray[8] * (double) vectors[num1] + numArray[9] * (double) vectors[index1] + numArray[10] * (double) vectors[index2] + numArray[11] * (double) vectors[index3]);
        v[index3] = (float) (numArray[12] * (double) vectors[num1] + numArray[13] * (double) vectors[index1] + numArray[14] * (double) vectors[index2] + numArray[15] * (double) vectors[index3]);
      }
      // CopyTo copies the whole of v, so v must be no longer than vectors, and any values of v
      // past length are also copied into vectors.
      v.CopyTo(vectors, 0);
    }

    /// <summary>
    /// Same computation as the core transform, except that the length is checked before the matrix
    /// is fetched.
    /// </summary>
    public static void transform2(int length, ref float[] vectors, ref float[] v, Transform mat)
    {
      if (length % 4 != 0)
        return;
      int num = length / 4;
      float[] numArray = mat.ToArray();
      for (int index1 = 0; index1 < num; ++index1)
      {
        int index2 = index1 * 4;
        v[index2] = (float) (numArray[0] * (double) vectors[index2] + numArray[1] * (double) vectors[index2 + 1] + numArray[2] * (double) vectors[index2 + 2] + numArray[3] * (double) vectors[index2 + 3]);
        v[index2 + 1] = (float) (numArray[4] * (double) vectors[index2] + numArray[5] * (double) vectors[index2 + 1] + numArray[6] * (double) vectors[index2 + 2] + numArray[7] * (double) vectors[index2 + 3]);
        v[index2 + 2] = (float) (numArray[8] * (double) vectors[index2] + numArray[9] * (double) vectors[index2 + 1] + numArray[10] * (double) vectors[index2 + 2] + numArray[11] * (double) vectors[index2 + 3]);
        v[index2 + 3] = (float) (numArray[12] * (double) vectors[index2] + numArray[13] * (double) vectors[index2 + 1] + numArray[14] * (double) vectors[index2 + 2] + numArray[15] * (double) vectors[index2 + 3]);
      }
      v.CopyTo(vectors, 0);
    }

    /// <summary>
    /// Pads each vertex to four components, with w set to 1 when W is true and 0 otherwise, so
    /// translation applies only to points.
    /// </summary>
    public static void transform(VertexArray _in, ref float[] _out, bool W, Transform mat)
    {
      int vertexCount = _in.GetVertexCount();
      int componentType = _in.GetComponentType();
      int componentCount = _in.GetComponentCount();
      // Each vertex takes four slots whatever its component count. If the component type is
      // neither 1 nor 2, these slots stay zero.
      float[] vectors = new float[vertexCount * 4];
      if (componentType == 1)
      {
        sbyte[] _values = new sbyte[_in.GetVertexLength()];
        _in.Get(0, vertexCount, ref _values);
        for (int index1 = 0; index1 < vertexCount; ++index1)
        {
          for (int index2 = 0; index2 < componentCount; ++index2)
            vectors[index1 * 4 + index2] = _values[index1 * componentCount + index2];
          // Padding is zero except for w, which is 1 when W is set; a three-component position
          // with W true becomes x, y, z, 1, and a normal with W false becomes x, y, z, 0.
          for (int index2 = componentCount; index2 < 4; ++index2)
          {
            vectors[index1 * 4 + index2] = 0.0f;
            if (index2 == 3 & W)
              vectors[index1 * 4 + index2] = 1f;
          }
        }
        _values = null;
      }
      else if (componentType == 2)
      {
        short[] _values = new short[_in.GetVertexLength()];
        _in.Get(0, vertexCount, ref _values);
        for (int index1 = 0; index1 < vertexCount; ++index1)
        {
          for (int index2 = 0; index2 < componentCount; ++index2)
            vectors[index1 * 4 + index2] = _values[index1 * componentCount + index2];
          for (int index2 = componentCount; index2 < 4; ++index2)
          {
            vectors[index1 * 4 + index2] = 0.0f;
            if (index2 == 3 & W)
              vectors[index1 * 4 + index2] = 1f;
          }
        }
        _values = null;
      }
      m3gutil.transform(vertexCount * 4, ref vectors, mat);
      for (int index = 0; index < vertexCount; ++index)
        Array.Copy(vectors, index * 4, _out, index * componentCount, componentCount);
      vectors = null;
    }

    /// <summary>
    /// Treats vectors as x, y, z triples and applies the matrix with w = 1; trailing values short
    /// of a full triple stay untouched.
    /// </summary>
    public static void transform3(int length, ref float[] vectors, Transform mat)
    {
      // Sized at length * 4, larger than the num * 4 values actually used.
      float[] vectors1 = new float[length * 4];
      // For example, length 7 gives two triples.
      int num = length / 3;
      for (int index = 0; index < num; ++index)
      {
        vectors1[index * 4] = vectors[index * 3];
        vectors1[index * 4 + 1] = vectors[index * 3 + 1];
        vectors1[index * 4 + 2] = vectors[index * 3 + 2];
        vectors1[index * 4 + 3] = 1f;
      }
      // num * 4 is always a multiple of 4, so the core transform never returns early here.
      m3gutil.transform(num * 4, ref vectors1, mat);
      for (int index = 0; index < num; ++index)
        Array.Copy(vectors1, index * 4, vectors, index * 3, 3);
      vectors1 = null;
    }
  }
}
