/*
 * Holds the scene root and, once setObjest receives the loaded object list, collects its lights
 * and appearances and links every sprite, mesh and morphing-mesh submesh under the group tree to
 * the appearance it uses. An appearance shared by several submeshes that are all transparent is
 * split into one entry per submesh. For every submesh the code then computes a world-space
 * axis-aligned box and its eight corners from the positions its index buffer refers to.
 * mAppDataList and mAppList end up holding the same entries. SubmeshCompare and AppCompare order
 * submeshes and entries by subdist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.tordetra.ui.util3d;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.m3g
{
  /// <summary>
  /// Scene root that also sorts appearances into opaque and transparent sets with per-submesh
  /// bounding boxes.
  /// </summary>
  public class World : Group
  {
    /// <summary>
    /// setObjest fills this with every TYPE_LIGHT object in the list. It appends to the list and
    /// does not clear it first.
    /// </summary>
    public List<Light> mLight = new List<Light>();
    /// <summary>
    /// The constructor sets this to NONE (-1). Here only the WorldBlend property reads or changes
    /// it.
    /// </summary>
    private World.Blend mWorldBlend;
    /// <summary>
    /// Holds one entry per appearance until setObjest replaces it with the split list. In that list
    /// one appearance may stand in several single-submesh entries.
    /// </summary>
    public List<World.AppearanceList> mAppDataList = new List<World.AppearanceList>();
    /// <summary>
    /// The number of mAppDataList entries the loops walk. setObjest recomputes it after the split:
    /// two appearances, one kept and one split over three submeshes, give 4.
    /// </summary>
    public int mAppCount;
    /// <summary>
    /// Receives the same entry objects as mAppDataList, not copies, so a change made through either
    /// list shows in both.
    /// </summary>
    public List<World.AppearanceList> mAppList = new List<World.AppearanceList>();
    private List<D4DObject> mObject;

    public World()
    {
      this.mType = D4D_OBJTYPE.TYPE_WORLD;
      this.mWorldBlend = World.Blend.NONE;
    }

    /// <summary>
    /// mObject is the caller's list, so nulling its entries here also empties the caller's list.
    /// Only an entry that is the world itself is left in place.
    /// </summary>
    ~World()
    {
      if (this.mObject != null)
      for (int index = this.mObject.Count - 1; index >= 0; --index)
      {
        if (this.mObject[index] != this)
          this.mObject[index] = null;
      }
      this.mObject = null;
      this.mLight = null;
      this.mAppList = null;
      this.mAppDataList = null;
    }

    public World.Blend WorldBlend
    {
      get
      {
        return this.mWorldBlend;
      }
      set
      {
        this.mWorldBlend = value;
      }
    }

    /// <summary>
    /// An appearance counts as transparent unless it has no compositing mode or blends by REPLACE.
    /// </summary>
    private bool checkTransAppearance(Appearance app)
    {
      CompositingMode composingMode = app.composingMode;
      if (composingMode == null || composingMode.BlendingMode == CompositingMode.Field.REPLACE)
        return false;
      return true;
    }

    /// <summary>
    /// The list is taken by reference, so later changes by the caller are seen here.
    /// </summary>
    public void setObjest(List<D4DObject> obj)
    {
      this.mObject = new List<D4DObject>();
      this.mObject = obj;
      List<Appearance> appearanceList = new List<Appearance>();
      // Null entries are skipped. GetType here yields a D4D_OBJTYPE, and an object that is neither
      // a light nor an appearance is ignored.
      int count1 = this.mObject.Count;
      for (int index = 0; index < count1; ++index)
      {
        if (this.mObject[index] != null)
        {
          D4D_OBJTYPE type = this.mObject[index].GetType();
          if (type == D4D_OBJTYPE.TYPE_LIGHT)
            this.mLight.Add((Light) this.mObject[index]);
          if (type == D4D_OBJTYPE.TYPE_APPEARANCE)
            appearanceList.Add((Appearance) this.mObject[index]);
        }
      }
      // Each appearance starts as one entry with no submeshes. SetAppChildren fills submeshCount
      // and submesh.
      this.mAppCount = appearanceList.Count;
      for (int index = 0; index < this.mAppCount; ++index)
      {
        World.AppearanceList appearanceList1 = new World.AppearanceList();
        appearanceList1.appearance = appearanceList[index];
        appearanceList1.transFlag = this.checkTransAppearance(appearanceList[index]);
        appearanceList1.subdist = 0.0f;
        appearanceList1.submeshCount = 0;
        this.mAppDataList.Add(appearanceList1);
      }
      // Links submeshes to appearances; must run before the split below, which reads submeshCount
      // and submesh.
      this.SetAppChildren(this);
      // A separate list lets the split add several entries per appearance without changing
      // mAppDataList while it is being read.
      List<World.AppearanceList> appearanceListList = new List<World.AppearanceList>();
      for (int index1 = 0; index1 < this.mAppCount; ++index1)
      {
        // flag stays false for an appearance with zero or one submesh, so that entry is kept
        // whole.
        bool flag = false;
        // An appearance is split only when it is used by more than one submesh and all of them
        // report as transparent.
        if (this.mAppDataList[index1].submeshCount > 1)
        {
          for (int index2 = 0; index2 < this.mAppDataList[index1].submeshCount; ++index2)
          {
            D4D_Mesh mesh = this.mAppDataList[index1].submesh[index2].mesh;
            int submesh = this.mAppDataList[index1].submesh[index2].submesh;
            flag = mesh.isSubmeshTrans(submesh);
            if (!flag)
              break;
          }
        }
        // Each transparent submesh then gets its own entry so it can be ordered by distance on its
        // own.
        if (flag)
        {
          for (int index2 = 0; index2 < this.mAppDataList[index1].submeshCount; ++index2)
          {
            // The split entries reuse the original SubmeshInfo objects rather than copies of them.
            World.AppearanceList appearanceList1 = new World.AppearanceList();
            appearanceList1.appearance = this.mAppDataList[index1].appearance;
            appearanceList1.transFlag = true;
            appearanceList1.subdist = 0.0f;
            appearanceList1.submeshCount = 1;
            appearanceList1.submesh.Add(this.mAppDataList[index1].submesh[index2]);
            appearanceListList.Add(appearanceList1);
          }
        }
        else
          appearanceListList.Add(this.mAppDataList[index1]);
      }
      // Entries that were split are dropped, and kept ones carry over as the same objects.
      this.mAppDataList = new List<World.AppearanceList>(appearanceListList);
      appearanceListList = null;
      this.mAppCount = this.mAppDataList.Count;
      // _out takes a scale and three bias values. numArray1 collects the box maximum and numArray2
      // the minimum. _in is the float count of the position array.
      float[] _out = new float[4];
      float[] numArray1 = new float[3];
      float[] numArray2 = new float[3];
      int _in = 0;
      int _indexCount = 0;
      int num1 = 0;
      int submesh1 = 0;
      VertexArray vertexArray = null;
      // One Transform is reused for every submesh and reset with setIdentity before each use.
      Transform transform = new Transform();
      IndexBuffer indexBuffer = null;
      int num2 = 0;
      for (int index1 = 0; index1 < this.mAppCount; ++index1)
      {
        for (int index2 = 0; index2 < this.mAppDataList[index1].submeshCount; ++index2)
        {
          D4D_Mesh mesh = this.mAppDataList[index1].submesh[index2].mesh;
          submesh1 = this.mAppDataList[index1].submesh[index2].submesh;
          // _out receives scale then bias for the positions, which are applied before the world
          // transform.
          vertexArray = mesh.GetVertexBuffer().GetPosition(ref _out);
          // Assumes three position components, since the box loop below reads x, y, z at index *
          // 3.
          _in = vertexArray.GetVertexCount() * vertexArray.GetComponentCount();
          // Sized from vertex count times component count: 24 vertices of 3 components give 72
          // floats.
          float[] vectors = new float[_in];
          transform.setIdentity();
          transform.translate(_out[1], _out[2], _out[3]);
          transform.scale(_out[0], _out[0], _out[0]);
          // Positions are first decoded with scale and bias. transform3 then applies the mesh's
          // world transform to the same array, so the box below is in world coordinates.
          m3gutil.transform(vertexArray, ref vectors, true, transform);
          transform.setIdentity();
          mesh.GetWorldTransform(ref transform);
          m3gutil.transform3(_in, ref vectors, transform);
          // Only the vertices that this submesh's index buffer refers to shape its box, not the
          // whole vertex array.
          indexBuffer = mesh.GetIndexBuffer(submesh1);
          _indexCount = indexBuffer.GetIndexCount();
          ushort[] _indices = new ushort[_indexCount];
          indexBuffer.GetIndices(ref _indices);
          // Both corners are reset to zero for each submesh, so a submesh with no indices keeps an
          // all-zero box.
          num1 = 0;
          numArray1[0] = numArray1[1] = numArray1[2] = 0.0f;
          numArray2[0] = numArray2[1] = numArray2[2] = 0.0f;
          for (int index3 = 0; index3 < _indexCount; ++index3)
          {
            // num2 is the first float of that vertex in vectors: index 4 reads floats 12, 13 and
            // 14.
            num1 = _indices[index3];
            num2 = num1 * 3;
            // The first index seeds both the max and min corners so later ones only widen the box.
            if (index3 == 0)
            {
              numArray1[0] = numArray2[0] = vectors[num2];
              numArray1[1] = numArray2[1] = vectors[num2 + 1];
              numArray1[2] = numArray2[2] = vectors[num2 + 2];
            }
            else
            {
              // On each axis the max grows and the min shrinks. Vertices (1,2,3) then (-1,5,0)
              // give max (1,5,3) and min (-1,2,0).
              numArray1[0] = numArray1[0] < (double) vectors[num2] ? vectors[num2] : numArray1[0];
              numArray1[1] = numArray1[1] < (double) vectors[num2 + 1] ? vectors[num2 + 1] : numArray1[1];
              numArray1[2] = numArray1[2] < (double) vectors[num2 + 2] ? vectors[num2 + 2] : numArray1[2];
              numArray2[0] = numArray2[0] > (double) vectors[num2] ? vectors[num2] : numArray2[0];
              numArray2[1] = numArray2[1] > (double) vectors[num2 + 1] ? vectors[num2 + 1] : numArray2[1];
              numArray2[2] = numArray2[2] > (double) vectors[num2 + 2] ? vectors[num2 + 2] : numArray2[2];
            }
          }
          // min and max hold the axis-aligned bounds; point lists the eight corners of that box.
          this.mAppDataList[index1].submesh[index2].min[0] = numArray2[0];
          this.mAppDataList[index1].submesh[index2].max[0] = numArray1[0];
          this.mAppDataList[index1].submesh[index2].min[1] = numArray2[1];
          this.mAppDataList[index1].submesh[index2].max[1] = numArray1[1];
          this.mAppDataList[index1].submesh[index2].min[2] = numArray2[2];
          this.mAppDataList[index1].submesh[index2].max[2] = numArray1[2];
          // Corners 0 to 3 share the minimum x and corners 4 to 7 the maximum x.
          this.mAppDataList[index1].submesh[index2].point[0, 0] = numArray2[0];
          this.mAppDataList[index1].submesh[index2].point[0, 1] = numArray2[1];
          this.mAppDataList[index1].submesh[index2].point[0, 2] = numArray2[2];
          this.mAppDataList[index1].submesh[index2].point[1, 0] = numArray2[0];
          this.mAppDataList[index1].submesh[index2].point[1, 1] = numArray1[1];
          this.mAppDataList[index1].submesh[index2].point[1, 2] = numArray2[2];
          this.mAppDataList[index1].submesh[index2].point[2, 0] = numArray2[0];
          this.mAppDataList[index1].submesh[index2].point[2, 1] = numArray1[1];
          this.mAppDataList[index1].submesh[index2].point[2, 2] = numArray1[2];
          this.mAppDataList[index1].submesh[index2].point[3, 0] = numArray2[0];
          this.mAppDataList[index1].submesh[index2].point[3, 1] = numArray2[1];
          this.mAppDataList[index1].submesh[index2].point[3, 2] = numArray1[2];
          this.mAppDataList[index1].submesh[index2].point[4, 0] = numArray1[0];
          this.mAppDataList[index1].submesh[index2].point[4, 1] = numArray2[1];
          this.mAppDataList[index1].submesh[index2].point[4, 2] = numArray2[2];
          this.mAppDataList[index1].submesh[index2].point[5, 0] = numArray1[0];
          this.mAppDataList[index1].submesh[index2].point[5, 1] = numArray1[1];
          this.mAppDataList[index1].submesh[index2].point[5, 2] = numArray2[2];
          this.mAppDataList[index1].submesh[index2].point[6, 0] = numArray1[0];
          this.mAppDataList[index1].submesh[index2].point[6, 1] = numArray1[1];
          this.mAppDataList[index1].submesh[index2].point[6, 2] = numArray1[2];
          this.mAppDataList[index1].submesh[index2].point[7, 0] = numArray1[0];
          this.mAppDataList[index1].submesh[index2].point[7, 1] = numArray2[1];
          this.mAppDataList[index1].submesh[index2].point[7, 2] = numArray1[2];
          _indices = null;
        }
      }
      // Entries are added in mAppDataList order, so split entries sit next to each other where
      // their appearance stood.
      for (int index1 = 0; index1 < this.mAppCount; ++index1)
      {
        this.mAppList.Add(this.mAppDataList[index1]);
        // Submeshes sort in ascending subdist, the opposite order of AppCompare.
        this.mAppList[index1].submesh.Sort(0, this.mAppList[index1].submesh.Count, new World.SubmeshCompare());
      }
    }

    /// <summary>
    /// Walks child groups recursively and adds each matching submesh to the first appearance entry
    /// it matches.
    /// </summary>
    private void SetAppChildren(Group _group)
    {
      // Only direct children are examined here. TYPE_GROUP children recurse, so meshes nested at
      // any depth are found.
      int childCount = _group.GetChildCount();
      int[] numArray = new int[this.mAppCount];
      for (int index1 = 0; index1 < childCount; ++index1)
      {
        Node child = _group.GetChild(index1);
        if (child != null)
        {
          switch (child.GetType())
          {
            // Sprites, meshes and morphing meshes are all handled as D4D_Mesh, with one appearance
            // lookup per submesh index.
            case D4D_OBJTYPE.TYPE_SPRITE3D:
            case D4D_OBJTYPE.TYPE_MESH:
            case D4D_OBJTYPE.TYPE_MORPHING_MESH:
              D4D_Mesh d4DMesh = (D4D_Mesh) child;
              for (int submesh = 0; submesh < d4DMesh.GetSubmeshCount(); ++submesh)
              {
                for (int index2 = 0; index2 < this.mAppCount; ++index2)
                {
                  // Appearances are matched by reference. A submesh whose appearance is not in the
                  // list joins no entry.
                  if (d4DMesh.GetAppearance(submesh) == this.mAppDataList[index2].appearance)
                  {
                    World.SubmeshInfo submeshInfo = new World.SubmeshInfo();
                    submeshInfo.mesh = d4DMesh;
                    submeshInfo.submesh = submesh;
                    // -1000 marks a distance and corner not yet computed.
                    submeshInfo.subdist = -1000f;
                    submeshInfo.point[0, 0] = -1000f;
                    this.mAppDataList[index2].submesh.Add(submeshInfo);
                    this.mAppDataList[index2].submeshCount++;
                    break;
                  }
                }
              }
              continue;
            case D4D_OBJTYPE.TYPE_GROUP:
              this.SetAppChildren((Group) child);
              continue;
            default:
              continue;
          }
        }
      }
      numArray = null;
    }

    /// <summary>
    /// Runs the Group animation for the given time and always returns 0, whatever the base call
    /// produced.
    /// </summary>
    public override int animate(int time)
    {
      base.animate(time);
      return 0;
    }

    public enum Blend
    {
      NONE = -1, // 0xFFFFFFFF
      ALPHA = 64, // 0x00000040
      /// <summary>
      /// Equals 65, one above ALPHA.
      /// </summary>
      ALPHA_ADD = ALPHA + 1,
      MODULATE = 66, // 0x00000042
      MODULATE_X2 = 67, // 0x00000043
      REPLACE = 68, // 0x00000044
    }

    public enum DepthWrite
    {
      DEPTH_NONE = -1, // 0xFFFFFFFF
      DEPTH_FALSE = 0,
      DEPTH_TRUE = 1,
    }

    /// <summary>
    /// Describes one submesh of one mesh with its distance and box. The constructor allocates point
    /// as eight corners of three floats, and min and max as three floats each.
    /// </summary>
    public class SubmeshInfo
    {
      public D4D_Mesh mesh;
      public int submesh;
      public float subdist;
      public float[,] point;
      public float[] min;
      public float[] max;

      public SubmeshInfo()
      {
        this.point = new float[8, 3];
        this.min = new float[3];
        this.max = new float[3];
      }
    }

    /// <summary>
    /// Ascending distance order.
    /// </summary>
    public class SubmeshCompare : IComparer<World.SubmeshInfo>
    {
      /// <summary>
      /// float.CompareTo orders NaN before every other value. Equal distances return 0, and
      /// List.Sort is not stable, so their relative order is not kept.
      /// </summary>
      public int Compare(World.SubmeshInfo x, World.SubmeshInfo y)
      {
        return x.subdist.CompareTo(y.subdist);
      }
    }

    /// <summary>
    /// Groups the submeshes drawn with one appearance. transFlag comes from checkTransAppearance,
    /// or is set true for split entries, and the code above keeps submeshCount equal to
    /// submesh.Count.
    /// </summary>
    public class AppearanceList
    {
      public List<World.SubmeshInfo> submesh = new List<World.SubmeshInfo>();
      public Appearance appearance;
      public bool transFlag;
      public float subdist;
      public int submeshCount;

      public AppearanceList()
      {
      }
    }

    /// <summary>
    /// Descending distance order, so entries with larger subdist come first.
    /// </summary>
    public class AppCompare : IComparer<World.AppearanceList>
    {
      public int Compare(World.AppearanceList x, World.AppearanceList y)
      {
        return y.subdist.CompareTo(x.subdist);
      }
    }
  }
}
