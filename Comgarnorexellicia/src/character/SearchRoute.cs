/*
 * Plans a grid path over a heightmap for the auto-navigation worker thread. Set_SG fixes integer
 * start and goal cells, and hiroseSearch then sizes and resets a cost map. calculateCostMap fills
 * that map with step costs spreading out from the goal, and createRoute walks from the start along
 * strictly falling costs, pushing every visited cell as a route node. The world Z coordinate is
 * used as the map row, so every map access is [z][x]. The long loops poll NavigationRun.searchExe
 * and the navigator's abort flag, so an escape stops the work. costMap and the row flags survive
 * between calls and are reused while the map size stays the same.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.media;
using com.tordetra.ui.util3d;
using System;

namespace com.garnorex.ellicia.character
{
  /// <summary>
  /// Builds a grid cost map spreading from the goal, then walks downhill in cost from the start.
  /// 65535 means not reached yet, 65534 a wall or blocked step.
  /// </summary>
  public class SearchRoute
  {
    private const bool AVOID_NEAR_WALL = true;
    /// <summary>
    /// Both markers sit at the top of the ushort range, so any reached cost compares lower than
    /// either.
    /// </summary>
    private const ushort NOCHECKED_COST = 65535;
    private const ushort WALL_COST = 65534;
    private FieldScene fieldScene;
    private int mapSizeX;
    private int mapSizeY;
    private float maxHeight;
    /// <summary>
    /// These are floats but only ever hold truncated integer cells; startY and goalY carry the
    /// world Z value.
    /// </summary>
    private float startX;
    private float startY;
    private int goalX;
    private int goalY;
    private ushort[][] costMap;
    /// <summary>
    /// There is one flag per map row, and true means the row is skipped by the next sweep.
    /// </summary>
    private bool[] eachLineFinishFlag;
    private int mode;
    private const int MODE_NONE = 0;
    private const int MODE_SEARCH = 1;
    private const int MODE_SHOW_RESULT = 2;

    public SearchRoute(FieldScene fs) => this.fieldScene = fs;

    /// <summary>
    /// Values are truncated toward zero, so a start at (12.7, y, 3.9) becomes cell (12, 3). This
    /// must run before hiroseSearch, which reads these fields for both the sweep order and the
    /// route start.
    /// </summary>
    public void Set_SG(Vector3D start, Vector3D goal)
    {
      this.startX = (int) start.getX();
      this.startY = (int) start.getZ();
      this.goalX = (int) goal.getX();
      this.goalY = (int) goal.getZ();
    }

    /// <summary>
    /// Mode 0 waits until a target character exists, then takes the player's and the target's cells
    /// as start and goal; mode 1 only moves on to mode 2.
    /// </summary>
    public void update()
    {
      switch (this.mode)
      {
        case 0:
          if (this.fieldScene.target.character == null)
            break;
          this.mode = 1;
          this.startX = (int) this.fieldScene.pc.position.getX();
          this.startY = (int) this.fieldScene.pc.position.getZ();
          this.goalX = (int) this.fieldScene.target.character.position.getX();
          this.goalY = (int) this.fieldScene.target.character.position.getZ();
          break;
        case 1:
          Heightmap hmap = this.fieldScene.field.hmap;
          this.mode = 2;
          break;
      }
    }

    /// <summary>
    /// The cost map is reused when the size matches; every cell is reset to 65535 either way, so no
    /// old costs leak in.
    /// </summary>
    public bool hiroseSearch(Heightmap hmap, Route[] nodeArray)
    {
      this.mapSizeX = hmap.getMapSizeWidth();
      this.mapSizeY = hmap.getMapSizeHeight();
      // This is the same wall height NavigationRun uses, so a cell at 255 times the accuracy is
      // not walkable for either.
      this.maxHeight = byte.MaxValue * FieldConfig.HEIGHTMAP_ACCURACY;
      bool flag = false;
      // Reuse needs the row count and the first row's length to match the heightmap size.
      if (this.costMap != null && this.costMap.Length == this.mapSizeY && this.costMap[0].Length == this.mapSizeX)
      {
        Tools.trace("the cost map is same size as previous costmap");
        Tools.trace("previous cost map memory area be used again");
        flag = true;
      }
      if (!flag)
      {
        this.costMap = null;
        Tools_common.SystemGCCollect();
        this.costMap = new ushort[this.mapSizeY][];
        for (int index = 0; index < this.costMap.Length; ++index)
          this.costMap[index] = new ushort[this.mapSizeX];
        this.eachLineFinishFlag = new bool[this.mapSizeY];
      }
      for (int index1 = 0; index1 < this.mapSizeY; ++index1)
      {
        this.eachLineFinishFlag[index1] = false;
        for (int index2 = 0; index2 < this.mapSizeX; ++index2)
          this.costMap[index1][index2] = 65535;
      }
      // False comes only from a missing field or a cleared searchExe; an abort inside the sweep
      // still returns true.
      if (!this.calculateCostMap())
        return false;
      return this.createRoute(hmap, nodeArray) ? true : false;
    }

    public void dispose()
    {

      this.costMap = null;
      this.eachLineFinishFlag = null;
      Tools_common.SystemGCCollect();
    }

    /// <summary>
    /// Steps to the 4-neighbour with the lowest cost that is below the current cell and reachable
    /// by height. If no neighbour is better the next loop fails; the map area caps the steps.
    /// </summary>
    private bool createRoute(Heightmap hmap, Route[] nodeArray)
    {
      Tools.trace("createRoute() start");
      Tools.trace("startXY=" + this.startX.ToString() + "," + this.startY.ToString());
      Tools.trace("goalXY=" + this.goalX.ToString() + "," + this.goalY.ToString());
      // The walk starts at the start cell even if the goal was moved off a wall, and it succeeds
      // only on reaching goalX and goalY exactly.
      int num1 = (int) this.startX;
      int num2 = (int) this.startY;
      int num3 = 0;
      int num4 = -1;
      int num5 = -1;
      bool flag1 = true;
      // There is at most one step per map cell, so on a 100 by 80 map the walk gives up after 8000
      // nodes.
      int num6 = this.mapSizeX * this.mapSizeY;
      for (int index1 = 0; index1 < num6; ++index1)
      {
        if (!NavigationRun.searchExe)
          return false;
        float height = hmap.getHeight(num1, num2);
        // Every visited cell, the start and the goal included, is pushed with its heightmap height
        // as Y.
        Route.PushNode(new Vector3D(num1, height, num2), nodeArray);
        num4 = num5;
        ++num3;
        if (num1 == this.goalX && num2 == this.goalY)
        {
          Tools.trace("the routeMap is created to the goal");
          return true;
        }
        // flag1 is false when the previous step found no lower neighbour, so the walk is stuck and
        // fails; this also catches a start the cost map never reached.
        if (!flag1 || MainPlayerCharacter.navi.getAbortFlag())
          return false;
        flag1 = false;
        float fromHeight = this.fieldScene.field.hmap.getHeight(num1, num2);
        int num7 = this.costMap[num2][num1];
        int num8 = -1;
        int num9 = -1;
        int num10 = 65535;
        bool flag2 = false;
        num5 = 0;
        // Neighbours are tested in the order row-1, row+1, column-1, column+1. The strict < below
        // keeps the first of equal costs, so ties favour row moves.
        while (num5 < 4)
        {
          int num11 = num1;
          int num12 = num2;
          switch (num5)
          {
            case 0:
              --num12;
              break;
            case 1:
              ++num12;
              break;
            case 2:
              --num11;
              break;
            case 3:
              ++num11;
              break;
          }
          int num13;
          if (num11 >= 0 && num12 >= 0 && num11 < this.mapSizeX && num12 < this.mapSizeY)
            num13 = this.costMap[num12][num11];
          else
            num13 = 65534;
          // Only strictly lower costs are candidates, so the cost falls with every step and no
          // cell is visited twice.
          if (num13 < num7)
          {
            int num14 = this.getCost(num11, num12, fromHeight);
            if (num14 == 65534)
            {
              Tools.trace("the point is can't move from current position");
              Tools.trace("because the difference of height is big from current position");
            }
            else if (num13 < num10)
            {
              num8 = num11;
              num9 = num12;
              num10 = num13;
              flag2 = true;
            }
          }
          ++num5;
        }
        if (flag2)
        {
          flag1 = true;
          num1 = num8;
          num2 = num9;
        }
      }
      return false;
    }

    /// <summary>
    /// Marks walls, moves the goal off a wall, then sweeps rows until nothing changes, alternating
    /// direction so costs flow both ways.
    /// </summary>
    private bool calculateCostMap()
    {
      Tools.trace("mapSize=" + this.mapSizeX.ToString() + "*" + this.mapSizeY.ToString());
      int num1 = 3;
      // Cells at height 0 or at the max height are marked as walls before any costs spread.
      for (int index1 = 0; index1 < this.mapSizeY; ++index1)
      {
        for (int index2 = 0; index2 < this.mapSizeX; ++index2)
        {
          if (this.fieldScene == null || this.fieldScene.field == null)
            return false;
          float height = this.fieldScene.field.hmap.getHeight(index2, index1);
          if (0.0 == (double) height || (double) Math.Abs(this.maxHeight - height) <= 0.01f)
            this.costMap[index1][index2] = 65534;
        }
      }
      // Spiral for a free goal cell: up, down, left, right by num2, growing after each ring. It
      // stops on the map edge and, if every cell probed is a wall, keeps the wall goal.
      int num2 = 1;
      int num3 = 0;
      while (true)
      {
        int x = this.goalX;
        int y = this.goalY;
        // For example, a wall goal at (10,10) probes (10,10), then (10,9), (10,11), (9,10) and
        // (11,10), then (10,8) and onward at distance 2. State 0 tests the goal itself, so a free
        // goal stays where it is.
        switch (num3)
        {
          case 1:
            y -= num2;
            break;
          case 2:
            y += num2;
            break;
          case 3:
            x -= num2;
            break;
          case 4:
            x += num2;
            ++num2;
            break;
        }
        if (x < 0 || y < 0 || this.costMap.Length <= y || this.costMap[y].Length <= x)
          break;
        if (this.costMap[y][x] != 65534)
        {
          this.goalX = x;
          this.goalY = y;
          if (num3 >= 1)
            Tools.trace("the goal point is at WALL. change the position to " + x.ToString() + "," + y.ToString());
          break;
        }
        num3 %= 4;
        ++num3;
      }
      // The goal is seeded with cost 0 whether or not it was moved, and every other cost grows
      // from here by at least 1 per step.
      this.costMap[this.goalY][this.goalX] = 0;
      bool flag1 = false;
      // When the start lies at a lower row or column than the goal, the first sweep runs from the
      // high end, from the goal's side toward the start; both directions flip after each sweep.
      if (startY < (double) this.goalY)
        flag1 = true;
      bool flag2 = false;
      if (startX < (double) this.goalX)
        flag2 = true;
      // Only the goal row and its neighbours start unfinished; a row that changes reopens those
      // beside it.
      for (int index = 0; index < this.mapSizeY; ++index)
        this.eachLineFinishFlag[index] = index == this.goalY - 1 || index == this.goalY || index == this.goalY + 1 ? false : true;
      // num4 counts the extra sweeps run after the start gets a cost, and num5 counts all sweeps.
      int num4 = 0;
      int num5 = 0;
      while (true)
      {
        Tools.trace("loopCount=" + num5.ToString());
        ++num5;
        bool flag3 = false;
        for (int index1 = 0; index1 < this.mapSizeY; ++index1)
        {
          int index2 = flag1 ? this.mapSizeY - 1 - index1 : index1;
          if (!this.eachLineFinishFlag[index2])
          {
            bool flag4 = false;
            for (int index3 = 0; index3 < this.mapSizeX; ++index3)
            {
              int x = flag2 ? this.mapSizeX - 1 - index3 : index3;
              // The minimum starts at WALL_COST, so unreached neighbours at 65535 never win it.
              // flag5 notes a neighbour that getCost rejects for being off the map, a wall or too
              // steep, and that triggers the near-wall penalty.
              int num6 = 65534;
              float fromHeight = this.fieldScene.field.hmap.getHeight(x, index2);
              bool flag5 = false;
              int num7 = this.getCost(x, index2 - 1, fromHeight);
              if (num7 < num6)
                num6 = num7;
              else if (num7 == 65534)
                flag5 = true;
              int num8 = this.getCost(x, index2 + 1, fromHeight);
              if (num8 < num6)
                num6 = num8;
              else if (num8 == 65534)
                flag5 = true;
              int num9 = this.getCost(x - 1, index2, fromHeight);
              if (num9 < num6)
                num6 = num9;
              else if (num9 == 65534)
                flag5 = true;
              int num10 = this.getCost(x + 1, index2, fromHeight);
              if (num10 < num6)
                num6 = num10;
              else if (num10 == 65534)
                flag5 = true;
              if (num6 != 65534)
              {
                ++num6;
                // Cells next to a wall cost 3 more, so paths keep off walls: a 1-step cell
                // touching a wall gets 1+1+3=5.
                if (flag5)
                  num6 += num1;
                // Costs only ever fall, so repeated sweeps converge.
                if (num6 < this.costMap[index2][x])
                {
                  if (num6 > ushort.MaxValue)
                    num6 = ushort.MaxValue;
                  this.costMap[index2][x] = (ushort) num6;
                  flag4 = true;
                }
              }
            }
            // A changed row keeps its own flag false and reopens the rows above and below, since
            // their cells may now find lower costs through it.
            if (flag4)
            {
              flag3 = true;
              int num11 = index2 - 1;
              if (num11 >= 0)
                this.eachLineFinishFlag[num11] = false;
              int num12 = index2 + 1;
              if (num12 < this.mapSizeY)
                this.eachLineFinishFlag[num12] = false;
            }
            else
              this.eachLineFinishFlag[index2] = true;
          }
        }
        // searchExe is checked once per full sweep, not per row.
        if (!NavigationRun.searchExe)
          return false;
        // When a sweep changes nothing the map has settled; this also ends planning when the start
        // cannot be reached and stays at 65535.
        if (!flag3)
          break;
        // Once the start has a cost, one more sweep is allowed, unless over two sweeps are already
        // done, then it stops to save time.
        if (this.costMap[(int)this.startY][(int)this.startX] != ushort.MaxValue)
        {
          Tools.trace("costmap arrived to startPoint");
          // For example, a start reached on sweep 1 or 2 gets one extra sweep, while one reached
          // on sweep 3 or later stops at once.
          if (num5 > 2 || num4 >= 1)
            break;
          ++num4;
        }
        // An abort ends the sweeping but still returns true, and createRoute then sees the abort
        // flag after pushing its first node.
        if (MainPlayerCharacter.navi.getAbortFlag())
        {
          Tools.trace("abortFlag==true. abort calculating costMap");
          break;
        }
        flag2 = !flag2;
        flag1 = !flag1;
      }
      Tools.trace("createCostmap while end");
      Tools.trace("total loop count=" + num5.ToString());
      return true;
    }

    /// <summary>
    /// Traces the raw costs, then a one-character map: cost/20 as a digit from 0 to 9, a to e for
    /// costs 200 to 299, f from 300 (which includes unreached cells), x for walls, and S and G for
    /// the start and goal.
    /// </summary>
    private void debugPrintCostMap()
    {
      for (int index1 = 0; index1 < this.mapSizeY; ++index1)
      {
        string str = "";
        for (int index2 = 0; index2 < this.mapSizeX; ++index2)
          str = str + "[" + this.costMap[index1][index2].ToString() + "]";
        Tools.trace(str);
      }
      Tools.trace("-------------------------------------------");
      for (int index1 = 0; index1 < this.mapSizeY; ++index1)
      {
        string str = "";
        for (int index2 = 0; index2 < this.mapSizeX; ++index2)
        {
          int num = this.costMap[index1][index2];
          string s;
          if (num != 65534)
          {
            int val = num / 20;
            if (val >= 10)
            {
              switch (val)
              {
                case 10:
                  s = "a";
                  break;
                case 11:
                  s = "b";
                  break;
                case 12:
                  s = "c";
                  break;
                case 13:
                  s = "d";
                  break;
                case 14:
                  s = "e";
                  break;
                default:
                  s = "f";
                  break;
              }
            }
            else
              s = val.ToString() ?? "";
            if (index2 == (double) this.startX && index1 == (double) this.startY)
              s = "S";
            else if (index2 == (double) this.goalX && index1 == (double) this.goalY)
              s = "G";
          }
          else
            s = "x";
          str += s;
        }
        Tools.trace(str);
      }
      Tools.trace("-------------------------------------------");
    }

    /// <summary>
    /// Off-map cells and cells that are holes, max height or too steep from fromHeight return
    /// 65534; else the stored cost.
    /// </summary>
    private int getCost(int posX, int posY, float fromHeight)
    {
      if (posX < 0 || posY < 0 || posX >= this.mapSizeX || posY >= this.mapSizeY)
        return 65534;
      float height = this.fieldScene.field.hmap.getHeight(posX, posY);
      float num = height - fromHeight;
      // This is the same walkability test as NavigationRun.isCheckMove, but against this
      // instance's maxHeight; the difference is taken with the opposite sign, which does not
      // matter because the range is symmetric.
      if (0.0 != (double) height && (double) Math.Abs(this.maxHeight - height) > 0.01f && (double) num < FieldConfig.CHARACTER_DUMP_RANGE && (double) num > -(double) FieldConfig.CHARACTER_DUMP_RANGE)
        return this.costMap[posY][posX];
      return 65534;
    }
  }
}
