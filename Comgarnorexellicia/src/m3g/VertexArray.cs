using System;
using OpenTK.Graphics.ES11;

namespace com.garnorex.ellicia.m3g
{
  /// <summary>
  /// Holds one vertex attribute as a raw byte buffer of numVertices * numComponents * componentSize
  /// bytes. Typed Set and Get copy 8-bit or 16-bit components in and out by byte offset, and
  /// GetVertexFloat widens them to floats with an optional scale and bias. Finalization hands any
  /// GL buffer name to Graphics3D.releasedBufferIds rather than using it directly.
  /// </summary>
  public class VertexArray : D4DObject
  {
    private int mNumVertices;
    private int mNumConmponents;
    private int mComponentSize;
    public byte[] mVertices;
    private int mVertexLength;
    /// <summary>
    /// A value of 0 means no GL buffer has been assigned, and the finalizer then queues nothing.
    /// </summary>
    public uint mBufferId;

    public VertexArray(int numVertices, int numComponents, int componentSize)
    {
      this.mNumVertices = numVertices;
      this.mNumConmponents = numComponents;
      this.mComponentSize = componentSize;
      this.mVertexLength = numVertices * numComponents * componentSize;
      this.mVertices = new byte[mVertexLength];
    }

    ~VertexArray()
    {
      this.mVertices = null;
      if ((int) this.mBufferId == 0)
        return;
      // Finalizers run on the finalizer thread, so the shared release list is locked against
      // concurrent access.
      lock (Graphics3D.releasedBufferIds)
        Graphics3D.releasedBufferIds.Add(this.mBufferId);
    }

    public byte[] GetVertices()
    {
      return this.mVertices;
    }

    public void Set(int firstVertex, int numVertices, sbyte[] _values)
    {
      // Buffer.BlockCopy works in bytes, and 8-bit components take one byte each, so no
      // component-size factor is needed.
      int num1 = firstVertex * this.mNumConmponents;
      int num2 = numVertices * this.mNumConmponents;
      Buffer.BlockCopy(_values, 0, mVertices, num1, num2);
    }

    public void Set(int firstVertex, int numVertices, short[] _values)
    {
      // Offsets are in bytes: with 3 components of size 2, vertex 4 starts at byte 24 and each
      // vertex copies 6 bytes.
      int num1 = firstVertex * this.mNumConmponents * this.mComponentSize;
      int num2 = numVertices * this.mNumConmponents * this.mComponentSize;
      Buffer.BlockCopy(_values, 0, mVertices, num1, num2);
    }

    public void Get(int firstVertex, int numVertices, ref sbyte[] _values)
    {
      int num1 = firstVertex * this.mNumConmponents;
      int num2 = numVertices * this.mNumConmponents;
      Buffer.BlockCopy(mVertices, num1, _values, 0, num2);
    }

    public void Get(int firstVertex, int numVertices, ref short[] _values)
    {
      int num1 = firstVertex * this.mNumConmponents * this.mComponentSize;
      int num2 = numVertices * this.mNumConmponents * this.mComponentSize;
      Buffer.BlockCopy(mVertices, num1, _values, 0, num2);
    }

    public int GetVertexCount()
    {
      return this.mNumVertices;
    }

    public int GetComponentCount()
    {
      return this.mNumConmponents;
    }

    /// <summary>
    /// Returns the component size in bytes (1 or 2), not a type code.
    /// </summary>
    public int GetComponentType()
    {
      return this.mComponentSize;
    }

    public int GetVertexLength()
    {
      return this.mVertexLength;
    }

    /// <summary>
    /// _out must hold at least numVertices * numComponents floats. Component sizes other than 1 or
    /// 2 leave _out unconverted, though the scale and bias step still runs.
    /// </summary>
    public void GetVertexFloat(ref float[] _out, float[] scalebias)
    {
      int numVertices = this.mNumVertices;
      int componentSize = this.mComponentSize;
      int numConmponents = this.mNumConmponents;
      if (componentSize == 1)
      {
        sbyte[] _values = new sbyte[this.mVertexLength];
        this.Get(0, numVertices, ref _values);
        for (int index = 0; index < numVertices * numConmponents; ++index)
          _out[index] = _values[index];
        _values = null;
      }
      else if (componentSize == 2)
      {
        short[] _values = new short[this.mVertexLength];
        this.Get(0, numVertices, ref _values);
        for (int index = 0; index < numVertices * numConmponents; ++index)
          _out[index] = _values[index];
        _values = null;
      }
      if (scalebias == null)
        return;
      // scalebias has the layout [scale, bias0, bias1, ...], as filled by
      // VertexBuffer.GetPosition. For example, a value of 100 with scale 0.01 and bias 0.5 becomes
      // 1.5.
      for (int index1 = 0; index1 < numVertices; ++index1)
      {
        for (int index2 = 0; index2 < numConmponents; ++index2)
          _out[index1 * numConmponents + index2] = (float) (_out[index1 * numConmponents + index2] * (double) scalebias[0] + scalebias[index2 + 1]);
      }
    }

    public override int animate(int time)
    {
      base.animate(time);
      return 0;
    }
  }
}
