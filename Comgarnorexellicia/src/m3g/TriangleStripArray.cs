using System;
using System.Collections.Generic;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.mascot;
using com.tordetra.ui.util3d;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.m3g
{
  /// <summary>
  /// Expands triangle strips into a flat triangle-list index array, with three indices per
  /// triangle.
  /// </summary>
  public class TriangleStripArray : IndexBuffer
  {
    private int[] mStripLength;

    /// <summary>
    /// Takes explicit per-strip indices packed back to back in indices. A strip of n vertices
    /// yields n - 2 triangles, which is 3(n - 2) = n + 2(n - 3) indices. This matches the size sum
    /// below: a 5-vertex strip needs 5 + 4 = 9 slots.
    /// </summary>
    public TriangleStripArray(int[] indices, int[] stripLengths)
    {
      int num1 = 0;
      for (int index = 0; index < stripLengths.Length; ++index)
      {
        num1 += stripLengths[index];
        if (stripLengths[index] > 3)
          num1 += (stripLengths[index] - 3) * 2;
      }
      this.mStripLength = new int[stripLengths.Length];
      stripLengths.CopyTo(mStripLength, 0);
      this.mIndies = new ushort[num1];
      int num2 = 0;
      int num3 = 0;
      // num2 is the read offset into indices for the current strip, and num3 is the write offset
      // into mIndies.
      for (int index1 = 0; index1 < stripLengths.Length; ++index1)
      {
        if (this.mStripLength[index1] == 3)
        {
          this.mIndies[num3] = (ushort) indices[num2];
          this.mIndies[num3 + 1] = (ushort) indices[num2 + 1];
          this.mIndies[num3 + 2] = (ushort) indices[num2 + 2];
        }
        else
        {
          int num4 = this.mStripLength[index1] - 2;
          for (int index2 = 0; index2 < num4; ++index2)
          {
            // num5 is index2 rounded down to even. Even triangles take strip vertices (k, k+1,
            // k+2), and odd ones take (k, k+2, k+1) so that every triangle keeps the same winding.
            // A strip 0..4 gives (0,1,2), (1,3,2), (2,3,4).
            int num5 = index2 > 0 ? index2 / 2 * 2 : 0;
            if (index2 % 2 == 0)
            {
              this.mIndies[num3 + index2 * 3] = (ushort) indices[num2 + num5];
              this.mIndies[num3 + index2 * 3 + 1] = (ushort) indices[num2 + 1 + num5];
              this.mIndies[num3 + index2 * 3 + 2] = (ushort) indices[num2 + 2 + num5];
            }
            else
            {
              this.mIndies[num3 + index2 * 3] = (ushort) indices[num2 + 1 + num5];
              this.mIndies[num3 + index2 * 3 + 1] = (ushort) indices[num2 + 3 + num5];
              this.mIndies[num3 + index2 * 3 + 2] = (ushort) indices[num2 + 2 + num5];
            }
          }
          // Together with the addition below, this advances the write offset by 3(n - 2), the
          // number of indices this strip produced.
          num3 += (stripLengths[index1] - 3) * 2;
        }
        num2 += this.mStripLength[index1];
        num3 += this.mStripLength[index1];
      }
    }

    /// <summary>
    /// Same expansion, but the vertex indices are implicit: strip vertices are numbered
    /// consecutively from firstIndex.
    /// </summary>
    public TriangleStripArray(int firstIndex, int[] stripLengths)
    {
      int num1 = 0;
      int num2 = 0;
      for (int index = 0; index < stripLengths.Length; ++index)
      {
        num2 += stripLengths[index];
        // num1 sums the running totals, so it is never smaller than the total strip length that
        // numArray must cover.
        num1 += num2;
        if (stripLengths[index] > 3)
          num2 += (stripLengths[index] - 3) * 2;
      }
      this.mStripLength = new int[stripLengths.Length];
      stripLengths.CopyTo(mStripLength, 0);
      ushort[] numArray = new ushort[num1];
      // Consecutive indices starting at firstIndex, addressed with the same strip offsets as the
      // explicit-index constructor.
      for (int index = 0; index < num1; ++index)
        numArray[index] = (ushort) (firstIndex + index);
      this.mIndies = new ushort[num2];
      int num3 = 0;
      int num4 = 0;
      for (int index1 = 0; index1 < stripLengths.Length; ++index1)
      {
        if (this.mStripLength[index1] == 3)
        {
          this.mIndies[num4] = numArray[num3];
          this.mIndies[num4 + 1] = numArray[num3 + 1];
          this.mIndies[num4 + 2] = numArray[num3 + 2];
        }
        else
        {
          int num5 = this.mStripLength[index1] - 2;
          for (int index2 = 0; index2 < num5; ++index2)
          {
            int num6 = index2 > 0 ? index2 / 2 * 2 : 0;
            if (index2 % 2 == 0)
            {
              this.mIndies[num4 + index2 * 3] = numArray[num3 + num6];
              this.mIndies[num4 + index2 * 3 + 1] = numArray[num3 + 1 + num6];
              this.mIndies[num4 + index2 * 3 + 2] = numArray[num3 + 2 + num6];
            }
            else
            {
              this.mIndies[num4 + index2 * 3] = numArray[num3 + 1 + num6];
              this.mIndies[num4 + index2 * 3 + 1] = numArray[num3 + 3 + num6];
              this.mIndies[num4 + index2 * 3 + 2] = numArray[num3 + 2 + num6];
            }
          }
          num4 += (stripLengths[index1] - 3) * 2;
        }
        num3 += this.mStripLength[index1];
        num4 += this.mStripLength[index1];
      }
      numArray = null;
    }

    public override int animate(int time)
    {
      base.animate(time);
      return 0;
    }
  }
}
