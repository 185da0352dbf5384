using OpenTK.Graphics.ES11;

namespace com.garnorex.ellicia.m3g
{
  /// <summary>
  /// Groups the per-vertex arrays for one mesh: positions, normals, colors and up to 16
  /// texture-coordinate sets. Positions and each texture set carry a scale and a 3-element bias.
  /// The vertex count comes only from the position array, and animate forwards the time to every
  /// array that is set.
  /// </summary>
  public class VertexBuffer : D4DObject
  {
    private VertexArray mPositionArray;
    private VertexArray mNormalArray;
    private VertexArray mColorArray;
    private VertexArray[] mTexCoordArray = new VertexArray[16];
    private float[] mPosBias = new float[3];
    private float mPosScale;
    private float[,] mTexBias = new float[16, 3];
    private float[] mTexScale = new float[16];
    private int mVertexCount;
    private uint mDefColor;

    public VertexBuffer()
    {
      this.mPositionArray = null;
      this.mNormalArray = null;
      this.mColorArray = null;
      this.mVertexCount = 0;
      this.mPosScale = 1f;
      // The default color starts with all bits set.
      this.mDefColor = uint.MaxValue;
      for (int index = 0; index < 3; ++index)
        this.mPosBias[index] = 0.0f;
      for (int index1 = 0; index1 < 16; ++index1)
      {
        this.mTexCoordArray[index1] = null;
        this.mTexScale[index1] = 1f;
        for (int index2 = 0; index2 < 3; ++index2)
          this.mTexBias[index1, index2] = 0.0f;
      }
    }

    public int GetVertexCount()
    {
      return this.mVertexCount;
    }

    public void SetPositions(VertexArray position, float scale, float[] bias)
    {
      this.mPositionArray = position;
      this.mPosScale = scale;
      // Setting positions is the only thing that updates the vertex count; it stays 0 until this
      // is called.
      this.mVertexCount = position.GetVertexCount();
      for (int index = 0; index < 3; ++index)
        this.mPosBias[index] = bias[index];
    }

    /// <summary>
    /// The caller's scaleBias must have at least 4 elements and is filled as [scale, bx, by, bz],
    /// the layout VertexArray.GetVertexFloat expects.
    /// </summary>
    public VertexArray GetPosition(ref float[] scaleBias)
    {
      scaleBias[0] = this.mPosScale;
      for (int index = 0; index < 3; ++index)
        scaleBias[index + 1] = this.mPosBias[index];
      return this.mPositionArray;
    }

    public VertexArray NormalArray
    {
      get
      {
        return this.mNormalArray;
      }
      set
      {
        this.mNormalArray = value;
      }
    }

    public VertexArray ColorArray
    {
      get
      {
        return this.mColorArray;
      }
      set
      {
        this.mColorArray = value;
      }
    }

    public void SetTexCoords(int index, VertexArray texCoords, float scale, float[] bias)
    {
      // Out-of-range slots are ignored silently. bias must hold at least 3 values.
      if (index < 0 || index >= 16)
        return;
      this.mTexCoordArray[index] = texCoords;
      this.mTexScale[index] = scale;
      for (int index1 = 0; index1 < 3; ++index1)
        this.mTexBias[index, index1] = bias[index1];
    }

    /// <summary>
    /// Writes row index of the caller's 2D array, so that array needs at least index + 1 rows and 4
    /// columns.
    /// </summary>
    public VertexArray GetTexCoords(int index, ref float[,] scaleBias)
    {
      if (index < 0 || index >= 16)
        return null;
      scaleBias[index, 0] = this.mTexScale[index];
      for (int index1 = 0; index1 < 3; ++index1)
        scaleBias[index, index1 + 1] = this.mTexBias[index, index1];
      return this.mTexCoordArray[index];
    }

    public VertexArray GetTexCoords(int index)
    {
      if (index < 0 || index >= 16)
        return null;
      return this.mTexCoordArray[index];
    }

    public uint DefaultColor
    {
      get
      {
        return this.mDefColor;
      }
      set
      {
        this.mDefColor = value;
      }
    }

    public override int animate(int time)
    {
      base.animate(time);
      if (this.mPositionArray != null)
        this.mPositionArray.animate(time);
      if (this.mNormalArray != null)
        this.mNormalArray.animate(time);
      if (this.mColorArray != null)
        this.mColorArray.animate(time);
      for (int index = 0; index < 16; ++index)
      {
        if (this.mTexCoordArray[index] != null)
          this.mTexCoordArray[index].animate(time);
      }
      return 0;
    }
  }
}
