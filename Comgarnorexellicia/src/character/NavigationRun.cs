/*
 * Drives auto-navigation of the player toward the guide arrow's aim point through a mode state
 * machine. Each exe call lets Set adopt or drop the aim point; SEARCH starts a background thread
 * running Search, and RUN steps the player along mainRoute through AutoRun and CheckGoal. Search
 * tries a straight line first, falls back to searchRoute.hiroseSearch, shortens the route, then
 * commits it and switches to RUN. The caller and the thread share mode, aimPosition, the route
 * arrays and the static searchExe, which Escape clears to stop a search in progress.
 */
using System;
using System.Threading;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.menu.field;
using com.garnorex.ellicia.util;
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.character
{
  public class NavigationRun
  {
    /// <summary>
    /// Set just before the search thread starts and cleared by the thread when Search returns; exe
    /// starts no second thread while it is set.
    /// </summary>
    private bool searchingThreadRunningFlag;
    private bool abortFlag;
    /// <summary>
    /// Searching text created on the UI thread; SearchingMessage_AlphaControl pulses its alpha, and
    /// it is removed by setting its life time to 0.
    /// </summary>
    private ScriptObj scriptObj;
    /// <summary>
    /// Set by the UI-thread callback once scriptObj exists; Search polls it so it can remove the
    /// text afterwards.
    /// </summary>
    private bool scriptObjCreatedFlag;
    /// <summary>
    /// Pulse phase, advanced in steps of 30 and wrapped to 0..359; reset to 90 while no text object
    /// exists.
    /// </summary>
    private int ang;
    /// <summary>
    /// The exact object GuideArrow returned when the current aim was adopted; Set compares by
    /// reference, so a new object means a new target even with equal coordinates.
    /// </summary>
    private Vector3D log_GuideArrow_AimPosition;
    /// <summary>
    /// Set when the aim changes during WARP, so the next aim found after the field change restarts
    /// SEARCH on its own.
    /// </summary>
    private bool fieldChanged;
    /// <summary>
    /// Mode saved by Talk and restored by TalkEnd.
    /// </summary>
    private NavigationRun.MODE modeReserve;
    private SearchRoute searchRoute;
    /// <summary>
    /// Route being followed; Search assigns the array it filled (subRoute), so after a successful
    /// search both fields refer to the same array.
    /// </summary>
    private Route[] mainRoute;
    private Route[] subRoute;
    /// <summary>
    /// Distance to the current waypoint measured on the previous call; float.MaxValue means no
    /// measurement yet.
    /// </summary>
    private float lenLog;
    private NavigationRun.MODE mode;
    /// <summary>
    /// Copy of the guide arrow's aim point being navigated to; null means no target.
    /// </summary>
    private Vector3D aimPosition;
    /// <summary>
    /// Waypoint the player is steered toward, taken from mainRoute[0]; null makes AutoRun pick and
    /// face the next one.
    /// </summary>
    private Vector3D nera_AimPosition;
    /// <summary>
    /// Shared by all instances; while it is false, StraightSearch's stepping loop ends and Search
    /// discards its result. Escape clears it, and exe sets it again before each thread launch.
    /// </summary>
    public static bool searchExe = true;
    /// <summary>
    /// Heightmap ceiling (255 times HEIGHTMAP_ACCURACY), set by Search; isCheckMove treats cells at
    /// that height as blocked.
    /// </summary>
    private static float maxHeight = 0.0f;
    /// <summary>
    /// Set by SetMode_RESEARCH so the next Search computes a VHead and passes it to the shortcut
    /// passes.
    /// </summary>
    private bool researchFlag;

    public NavigationRun() => this.init();

    public void Dispose()
    {
    }

    /// <summary>
    /// The route arrays have two slots, both starting empty; ang 90 matches the reset value used
    /// while no searching text is shown.
    /// </summary>
    public void init()
    {
      this.mode = NavigationRun.MODE.WAIT;
      this.modeReserve = this.mode;
      this.fieldChanged = false;
      this.mainRoute = new Route[2];
      for (int index = 0; index < 2; ++index)
        this.mainRoute[index] = null;
      this.subRoute = new Route[2];
      for (int index = 0; index < 2; ++index)
        this.subRoute[index] = null;
      this.searchRoute = null;
      this.log_GuideArrow_AimPosition = null;
      this.ang = 90;
    }

    public bool checkRunningSearchThread() => this.searchingThreadRunningFlag;

    public bool isExecuting() => this.mode != NavigationRun.MODE.WAIT;

    public void setAbortFlag(bool flag) => this.abortFlag = flag;

    public bool getAbortFlag() => this.abortFlag;

    public bool NowCanSearch => this.mode == NavigationRun.MODE.CAN;

    public void SetMode_CAN()
    {
      // Only STANDBY may advance to CAN; in any other mode the call does nothing.
      if (this.mode != NavigationRun.MODE.STANDBY)
        return;
      this.mode = NavigationRun.MODE.CAN;
    }

    public void SetMode_SEARCH()
    {
      this.mode = NavigationRun.MODE.SEARCH;
      this.researchFlag = false;
    }

    /// <summary>
    /// Called by AutoRun when the player stops making progress: it forces a new search from the
    /// current position and drops the current waypoint.
    /// </summary>
    public void SetMode_RESEARCH(FieldScene fieldScene)
    {
      this.mode = NavigationRun.MODE.SEARCH;
      this.nera_AimPosition = null;
      fieldScene.pc.autoRunFlag = 1;
      this.researchFlag = true;
    }

    public void Escape()
    {
      // The chat notice and the flag reset apply only to an active search or run; the mode becomes
      // WAIT in every case.
      if (this.mode == NavigationRun.MODE.RUN || this.mode == NavigationRun.MODE.SEARCH)
      {
        if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
        {
          MessageLog log = ChatLog.createMessageLog(null, "ｵｰﾄﾅﾋﾞｹﾞｰｼｮﾝを中断しました。", ChatLog.TYPE_SYSTEM);
          garnorex.ellicia.data.field.FieldData.CHAT.addLog(CharacterBase.fieldScene, log);
        }
        CharacterBase.fieldScene.pc.autoRunFlag = 1;
      }
      this.SetMode_WAIT();
      // Ends any straight-line stepping loop and makes a running Search discard its result.
      NavigationRun.searchExe = false;
      this.fieldChanged = false;
    }

    public void SetMode_WAIT() => this.mode = NavigationRun.MODE.WAIT;

    public void SetMode_STANBY() => this.mode = NavigationRun.MODE.STANDBY;

    public void exe(FieldScene fieldScene)
    {
      // With navigation switched off in configuration, the mode is forced to WAIT and nothing else
      // runs.
      if (Configuration.OFF == Configuration.getValue(Configuration.ID_NAVIGATION_RUN))
      {
        this.mode = NavigationRun.MODE.WAIT;
      }
      else
      {
        if (this.searchRoute == null)
          this.searchRoute = new SearchRoute(fieldScene);
        // Nothing advances while a script dialog is open.
        if (fieldScene.dialog.getScriptDialogInstance() != null)
          return;
        this.Set(fieldScene);
        this.SearchingMessage_AlphaControl();
        switch (this.mode)
        {
          case NavigationRun.MODE.SEARCH:
            // A search starts only once an aim point exists and no earlier thread is still
            // running; the route slots are cleared first so stale nodes cannot be followed.
            if (this.aimPosition == null || this.searchingThreadRunningFlag)
              break;
            for (int index = 0; index < 2; ++index)
              this.mainRoute[index] = null;
            for (int index = 0; index < 2; ++index)
              this.subRoute[index] = null;
            NavigationRun.searchExe = true;
            this.searchingThreadRunningFlag = true;
            // Search runs off the calling thread and fills subRoute; the running flag is cleared
            // when it returns.
            new Thread(() =>
            {
              this.setAbortFlag(false);
              this.Search(true, fieldScene, fieldScene.pc.position, this.subRoute);
              this.searchingThreadRunningFlag = false;
            }).Start();
            break;
          case NavigationRun.MODE.RUN:
            this.AutoRun(fieldScene);
            break;
        }
      }
    }

    /// <summary>
    /// Adopts a new guide-arrow target or drops the current one. Example: during WARP the arrow
    /// returns a new object, so fieldChanged is set and the route is removed; on the next call that
    /// object is copied into aimPosition and, because fieldChanged is set, mode becomes SEARCH.
    /// Without fieldChanged a new aim is only stored and the mode is left unchanged.
    /// </summary>
    private void Set(FieldScene fieldScene)
    {
      if (this.aimPosition == null)
      {
        Vector3D aimPosition = GuideArrow.GetAimPosition();
        // No new target: if a field change is pending and the player is already on the arrow's
        // target field, navigation is reported as finished.
        if (aimPosition == null || ReferenceEquals(this.log_GuideArrow_AimPosition, aimPosition))
        {
          if (!this.fieldChanged)
            return;
          if (GuideArrow.GetAimFieldID() == fieldScene.masterField.id)
          {
            this.fieldChanged = false;
            this.NvigationEndMessage();
          }
        }
        else
        {
          // In CAN mode a new aim is not adopted.
          if (this.mode == NavigationRun.MODE.CAN)
            return;
          this.aimPosition = new Vector3D(aimPosition);
          this.log_GuideArrow_AimPosition = aimPosition;
          if (!this.fieldChanged)
            return;
          this.fieldChanged = false;
          this.mode = NavigationRun.MODE.SEARCH;
        }
      }
      else
      {
        // Same arrow object as when the aim was adopted, so navigation continues.
        if (ReferenceEquals(this.log_GuideArrow_AimPosition, GuideArrow.GetAimPosition()))
          return;
        if (this.mode == NavigationRun.MODE.WARP)
          this.fieldChanged = true;
        this.Remove_AutoRun(fieldScene.pc);
      }
    }

    public void Remove_AutoRun(MainPlayerCharacter pc)
    {
      this.Remove_aimPosition(pc, NavigationRun.MODE.WAIT);
      this.log_GuideArrow_AimPosition = null;
    }

    public void FieldChange()
    {
      if (this.mode == NavigationRun.MODE.RUN || this.mode == NavigationRun.MODE.SEARCH)
        this.mode = NavigationRun.MODE.WARP;
      this.researchFlag = false;
    }

    public void Talk(string scName, MainPlayerCharacter pc)
    {
      string targetName = GuideArrow.GetTargetName();
      if (scName == null || targetName == null)
        return;
      // Talking to the arrow's target ends navigation; talking to anyone else pauses it by saving
      // the mode and switching to WAIT.
      if (scName == targetName)
      {
        MainPlayerCharacter.navi.Remove_AutoRun(pc);
      }
      else
      {
        this.modeReserve = this.mode;
        this.mode = NavigationRun.MODE.WAIT;
        this.nera_AimPosition = null;
      }
    }

    public void TalkEnd(MainPlayerCharacter pc)
    {
      // The saved mode is restored only if nothing changed the mode during the talk.
      if (this.mode != NavigationRun.MODE.WAIT)
        return;
      this.mode = this.modeReserve;
      this.modeReserve = NavigationRun.MODE.WAIT;
      if (this.mode != NavigationRun.MODE.RUN)
        return;
      pc.autoRunFlag = 3;
    }

    /// <summary>
    /// Tests whether a straight walk from nowPos to aimPosition is passable by stepping 0.0625
    /// units at a time. Both vectors are flattened to Y 0 so the distance test is horizontal.
    /// Heights are checked only when the integer X or Z cell changes, using isCheckMove against the
    /// last accepted height. On arrival within 1 unit the Y values are restored, and the end point
    /// is pushed into nodeArray when one is given.
    /// </summary>
    public static bool StraightSearch(
      Route[] nodeArray,
      Vector3D aimPosition,
      Vector3D nowPos,
      Heightmap hmap)
    {
      if (aimPosition == null)
        return false;
      float y1 = aimPosition.getY();
      float y2 = nowPos.getY();
      nowPos.setY(0.0f);
      aimPosition.setY(0.0f);
      Vector3D aL_V3D_MOVE = new Vector3D();
      int num1 = 0;
      // int.MinValue makes the first step always count as a cell change.
      int num2 = int.MinValue;
      int num3 = int.MinValue;
      while (NavigationRun.searchExe)
      {
        if ((aimPosition - nowPos).GetLength() <= 1.0)
        {
          aimPosition.setY(y1);
          nowPos.setY(y2);
          if (nodeArray != null)
            Route.PushNode(nowPos, nodeArray);
          return true;
        }
        // The direction is recomputed every 16 steps, and 16 steps of 0.0625 cover one unit.
        if (num1 % 16 == 0)
        {
          aL_V3D_MOVE = aimPosition - nowPos;
          aL_V3D_MOVE.normalize();
          aL_V3D_MOVE *= 0.0625f;
        }
        nowPos += aL_V3D_MOVE;
        int num4 = (int) nowPos.getX();
        int num5 = (int) nowPos.getZ();
        bool flag = false;
        if (num2 != num4)
        {
          num2 = num4;
          flag = true;
        }
        if (num3 != num5)
        {
          num3 = num5;
          flag = true;
        }
        if (flag)
        {
          float height = hmap.getHeight(num4, num5);
          if (!isCheckMove(y2 - height, height))
          {
            aimPosition.setY(y1);
            return false;
          }
          y2 = height;
        }
        ++num1;
      }
      return false;
    }

    /// <summary>
    /// Example: alpha = (sin + 1) * 80 / 2 + 175, so a sine between -1 and 1 gives an alpha from
    /// 175 to 255.
    /// </summary>
    private void SearchingMessage_AlphaControl()
    {
      if (this.scriptObj != null)
      {
        this.ang += 30;
        this.ang %= 360;
        int num = (int) (((double) FastMath.sin(this.ang) + 1.0) * 80.0 / 2.0);
        try
        {
          this.scriptObj.setColor(byte.MaxValue, byte.MaxValue, byte.MaxValue, (byte) (num + 175));
        }
        catch
        {
        }
      }
      else
        this.ang = 90;
    }

    /// <summary>
    /// Runs on the search thread. A failed straight-line test falls back to
    /// searchRoute.hiroseSearch, with a searching text shown from the UI thread, and then the route
    /// is shortened and optimized. The route is committed only if searchExe is still set, the route
    /// is not empty and mode is still SEARCH; a failed or empty route gives CANNOT.
    /// </summary>
    private void Search(
      bool plus,
      FieldScene fieldScene,
      Vector3D startPosition,
      Route[] routeArray)
    {
      bool flag = false;
      var stPosition = new Vector3D(startPosition);
      Heightmap hmap = fieldScene.field.hmap;
      NavigationRun.maxHeight = byte.MaxValue * FieldConfig.HEIGHTMAP_ACCURACY;
      float y = stPosition.getY();
      // StraightSearch steps stPosition, a copy, so the player's position is not moved; success
      // skips the path search and the searching text.
      if (!NavigationRun.StraightSearch(routeArray, this.aimPosition, stPosition, hmap))
      {
        if (!NavigationRun.searchExe)
          return;
        if (fieldScene.field == null)
          return;
        this.scriptObjCreatedFlag = false;
        Global_each_platform.RunOnUiThread(() =>
        {
          scriptObj = Tools_common.drawBigText("ﾙｰﾄを探索中", -1, 20000, 0, 1, -1);
          scriptObjCreatedFlag = true;
        });
        flag = true;
        for (int index = 0; index < 2; ++index)
          routeArray[index] = null;
        this.searchRoute.Set_SG(startPosition, this.aimPosition);
        bool flag2 = this.searchRoute.hiroseSearch(hmap, routeArray);
        // Waits up to 8000 ms, in 50 ms sleeps, for the UI thread to create the text so it can be
        // removed below.
        for (int index = 0; index < 8000; index += 50)
        {
          if (this.scriptObjCreatedFlag)
            break;
          Tools_common.ThreadSleep(50);
        }
        if (!flag2)
        {
          this.Remove_aimPosition(fieldScene.pc, NavigationRun.MODE.CANNOT);
          if (flag && this.scriptObj != null)
          {
            this.scriptObj.getAction().setLifeTime(0);
            this.scriptObj = null;
          }
          return;
        }
        Route.Put_Head_Forward(routeArray);
      }
      Tools_common.timeMeasurerStart("navigation:shortCut");
      Route vhead = null;
      // On a research, the VHead taken from the heightmap is passed to every shortcut pass.
      if (this.researchFlag)
        vhead = Route.GetVHead(routeArray, fieldScene.field.hmap);
      Route.ShortCutHip(routeArray, fieldScene.field.hmap, vhead);
      Route.ShortCut(routeArray, fieldScene.field.hmap, vhead, true);
      Route.ShortCut(routeArray, fieldScene.field.hmap, vhead, false);
      Route.Optimization(routeArray, vhead);
      Tools_common.timeMeasurerStop();
      Tools_common.timeMeasureDrawResult();
      if (flag && this.scriptObj != null)
      {
        this.scriptObj.getAction().setLifeTime(0);
        this.scriptObj = null;
      }
      if (!NavigationRun.searchExe)
        return;
      // A route shortened to nothing counts as unreachable; if Escape, FieldChange or Talk changed
      // the mode during the search, the route is not adopted.
      if (Route.Count(routeArray) == 0)
        this.Remove_aimPosition(fieldScene.pc, NavigationRun.MODE.CANNOT);
      else if (this.mode == NavigationRun.MODE.SEARCH)
      {
        this.mainRoute = routeArray;
        this.mode = NavigationRun.MODE.RUN;
      }
    }

    /// <summary>
    /// Steps the player along mainRoute and does nothing while a fade is running. In condition 1
    /// with no waypoint, it takes mainRoute[0], turns the player toward it by rotating (0,0,1)
    /// about Y by the 2D angle, and checks the goal. With a waypoint set, a distance unchanged
    /// within 1e-5 since the last call means no progress, so a research starts. Condition 3 ends
    /// navigation through Escape.
    /// </summary>
    private void AutoRun(FieldScene fieldScene)
    {
      if (fieldScene.displayFadeInOut.isProcessing())
        return;
      switch (fieldScene.pc.condition)
      {
        case 1:
          if (this.nera_AimPosition == null)
          {
            Route route = this.mainRoute[0];
            this.nera_AimPosition = route.Pos;
            Vector3D vector3D1 = new Vector3D(0.0f, 0.0f, 1f);
            Transform transform = new Transform();
            float num1 = VectorUtil.get2DDegree(fieldScene.pc.position, this.nera_AimPosition);
            // Converts degrees to radians.
            transform.rotate(0.0f, 1f, 0.0f, (float) ((double) num1 * 3.1415927410125732 / 180.0));
            transform.transPosition(vector3D1, vector3D1);
            fieldScene.pc.autoRunOrient = vector3D1;
            fieldScene.pc.degree = num1;
            this.lenLog = float.MaxValue;
            float len = (this.nera_AimPosition - fieldScene.pc.position).GetLength();
            if (this.CheckGoal(len, fieldScene))
              break;
            fieldScene.pc.autoRunFlag = 3;
            break;
          }
          float len1 = (this.nera_AimPosition - fieldScene.pc.position).GetLength();
          bool flag = false;
          if (Math.Abs(len1 - this.lenLog) < 1E-05f)
            flag = true;
          if (flag)
          {
            this.SetMode_RESEARCH(fieldScene);
            break;
          }
          this.CheckGoal(len1, fieldScene);
          break;
        case 3:
          this.Escape();
          break;
      }
    }

    /// <summary>
    /// A waypoint counts as reached when the distance stops shrinking, or, on the arrow's target
    /// field with at most one node left, when it is under 2 units. Example: with lenLog 4.2, len
    /// 4.3 gives 4.3 &gt;= 4.2, so the waypoint is reached; len 4.0 instead stores 4.0 in lenLog
    /// and returns false. With more than one node left, the player is placed on mainRoute[0] so any
    /// overshoot is removed.
    /// </summary>
    private bool CheckGoal(float len, FieldScene fieldScene)
    {
      if ((double) len >= lenLog || GuideArrow.GetAimFieldID() == fieldScene.masterField.id && Route.Count(this.mainRoute) <= 1 && (double) len < 2.0)
      {
        this.lenLog = float.MaxValue;
        if (Route.Count(this.mainRoute) > 1)
        {
          fieldScene.pc.position.setX(this.mainRoute[0].Pos.getX());
          fieldScene.pc.position.setY(this.mainRoute[0].Pos.getY());
          fieldScene.pc.position.setZ(this.mainRoute[0].Pos.getZ());
          fieldScene.pc.autoRunFlag = 1;
        }
        Route.Put_Head_Forward(this.mainRoute);
        this.nera_AimPosition = null;
        // No next node after the route advances: navigation ends, the NPC returned by SearchNPC,
        // if any, becomes a non-automatic target, and the end message is posted.
        if (this.mainRoute[1] == null)
        {
          this.Remove_aimPosition(fieldScene.pc, NavigationRun.MODE.WAIT);
          NonPlayerCharacter character = fieldScene.allCharacterList.SearchNPC();
          if (character != null)
          {
            fieldScene.target.character = character;
            fieldScene.target.isAuto = false;
            fieldScene.target.TargetColorSet(character);
          }
          this.NvigationEndMessage();
        }
        return true;
      }
      this.lenLog = len;
      return false;
    }

    private void NvigationEndMessage()
    {
      if (!Chat.isFilter(ChatLog.TYPE_SYSTEM))
        return;
      MessageLog log = ChatLog.createMessageLog(null, "ｵｰﾄﾅﾋﾞｹﾞｰｼｮﾝを終了しました。", ChatLog.TYPE_SYSTEM);
      garnorex.ellicia.data.field.FieldData.CHAT.addLog(CharacterBase.fieldScene, log);
    }

    /// <summary>
    /// Drops the aim, the waypoint and the main route, then sets the given mode: WAIT to stop, or
    /// CANNOT when no route exists.
    /// </summary>
    private void Remove_aimPosition(MainPlayerCharacter pc, NavigationRun.MODE mode)
    {
      this.nera_AimPosition = null;
      pc.autoRunFlag = 1;
      this.aimPosition = null;
      this.mode = mode;
      Route.Clear(this.mainRoute);
    }

    /// <summary>
    /// A move onto a cell is allowed only if its height is non-zero, differs from maxHeight by more
    /// than 0.01, and the height change dist lies strictly within plus or minus
    /// CHARACTER_DUMP_RANGE.
    /// </summary>
    public static bool isCheckMove(float dist, float hMapY) => 0.0 != (double) hMapY && (double) Math.Abs(NavigationRun.maxHeight - hMapY) > 0.01f && (double) dist < FieldConfig.CHARACTER_DUMP_RANGE && (double) dist > -(double) FieldConfig.CHARACTER_DUMP_RANGE;

    private static bool checkFloat(float a, float b, float min) => (double) Math.Abs(a - b) <= (double) min;

    private enum MODE
    {
      WAIT,
      SEARCH,
      RUN,
      CANNOT,
      STANDBY,
      CAN,
      WARP,
    }
  }
}
