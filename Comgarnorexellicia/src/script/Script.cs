/*
 * Runs one event script in a field scene for the player and an optional NPC. create reads a table
 * of typed values and then the command list from a stream, and execute runs commands through
 * ScriptData until isPause is set or the list reports that it is finished. Commands keep a
 * reference to this object, so its public fields such as state, the dialog and input fields and
 * the wait values are state they share. At the end, execute either queues a follow-up ScriptDialog
 * for scriptFileName or removes the script state from the characters and camera.
 */
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.field;

using java.io;

namespace com.garnorex.ellicia.script
{
    /// <summary>
    /// Runs one event script for the player and an optional NPC, stepping commands until paused or
    /// ended.
    /// </summary>
    public class Script
    {
        /// <summary>
        /// fs and fs.fieldCamera must not be null, but npc may be null; scriptData already on a
        /// character is kept rather than replaced.
        /// </summary>
        public Script(FieldScene fs, NonPlayerCharacter npc)
        {
            // Starts in SKIP_OFF.
            this.skipMode = 1;
            this.fieldScene = fs;
            this.pc = fs.pc;
            this.npc = npc;
            this.isPause = false;
            this.isEnd = false;
            this.scriptFileName = null;
            // A script starts waiting for a fade, not in the default state.
            this.state = STATE_WAIT_FADE_INOUT;
            this.dialogMessages = null;
            this.dialogMessageColors = null;
            this.selectMessages = null;
            this.questClear = null;
            this.playerCheckField = null;
            this.playerJobChange = null;
            this.textWaitConnect = null;
            this.waitCharacter = null;
            // Both characters and the camera get script state here so commands can rely on it
            // being present.
            if (this.pc != null && this.pc.scriptData == null)
            {
                this.pc.scriptData = new CharacterScript();
            }
            if (this.npc != null && this.npc.scriptData == null)
            {
                this.npc.scriptData = new CharacterScript();
            }
            if (fs.fieldCamera.script == null)
            {
                fs.fieldCamera.script = new CameraScript();
            }
            this.dialogPosX = 0;
            // Matches dialogDefaultY; both fields are reset to the defaults.
            this.dialogPosY = 264;
            this.scriptObjManager = new ScriptObjManager();
        }

        /// <summary>
        /// Clears both flags, so until setSummonResult runs the connection reads as unfinished and
        /// the result as false.
        /// </summary>
        public void summonWaitStart()
        {
            this.summonConnectionFinishedFlag = false;
            this.summonResultFlag = false;
        }

        /// <summary>
        /// Sets finished together with the outcome; a second call keeps only the last result.
        /// </summary>
        public void setSummonResult(bool result)
        {
            this.summonConnectionFinishedFlag = true;
            this.summonResultFlag = result;
        }

        private void read(DataInputStream dis)
        {
            // Parameter table first, then commands, because commands are read with this script and
            // may refer to the table.
            this.parameterDatas = new ParameterData[dis.readInt()];
            // Each entry reads its own type byte, so the table can mix ints, floats, strings,
            // arrays and operators.
            for (int i = 0; i < this.parameterDatas.Length; i++)
            {
                this.parameterDatas[i] = new ParameterData();
                this.parameterDatas[i].read(dis);
            }
            this.scriptData = new ScriptData();
            this.scriptData.read(dis, this);
        }

        /// <summary>
        /// Must run before execute, which calls into scriptData; returnData and errorData start out
        /// null-typed.
        /// </summary>
        public void create(DataInputStream dis)
        {
            this.read(dis);
            this.returnData = new ParameterData();
            this.errorData = new ParameterData();
        }

        /// <summary>
        /// Returns true when paused and more remains, and false once the script ended and teardown
        /// ran.
        /// </summary>
        public bool execute()
        {
            while (true)
            {
                if (this.isEnd)
                {
                    // With a follow-up file the next dialog is queued and the character script
                    // data is left for it; only the references here are dropped.
                    if (this.scriptFileName != null)
                    {
                        ScriptDialog dg = new ScriptDialog(this.fieldScene, this.scriptFileName, this.npc);
                        dg.create();
                        this.fieldScene.dialog.addNext(dg);
                        this.pc = null;
                        this.npc = null;
                    }
                    else
                    {
                        if (this.pc != null && this.pc.scriptData != null)
                        {
                            this.pc.scriptData = null;
                        }
                        if (this.npc != null)
                        {
                            // An NPC flagged isScriptCharacter keeps its scriptData after the
                            // talk, but the player's is always cleared.
                            if (this.npc.scriptData != null && !this.npc.scriptData.isScriptCharacter)
                            {
                                this.npc.scriptData = null;
                            }
                            // The NPC becomes the target only within 15 units after the talk.
                            if (15f >= this.npc.distance && this.npc != null && this.npc.position != null)
                            {
                                this.fieldScene.target.character = this.npc;
                            }
                        }
                        // Makes every character visible and removes the camera script the
                        // constructor ensured, then resets the chat window offset and reports the
                        // end of the talk to the navigator.
                        this.fieldScene.allCharacterList.setView(AllCharacterList.VIEW_ALL, true);
                        this.fieldScene.fieldCamera.script = null;
                        NewChatWindow.resetOffsetFlag();
                        MainPlayerCharacter.navi.TalkEnd(this.fieldScene.pc);
                    }
                    return false;
                }
                // Checked after isEnd, so a command that both pauses and ends still gets teardown
                // and a false return.
                if (this.isPause)
                {
                    break;
                }
                // Commands run until one pauses or the script data reports no more; a script that
                // neither pauses nor ends loops here without returning.
                if (!this.scriptData.execute())
                {
                    // The next pass of the loop then takes the end branch.
                    this.isEnd = true;
                }
            }
            // The pause is consumed so the next call resumes.
            this.isPause = false;
            return true;
        }

        public void warpField(int fieldMasterId)
        {
            // Sets STATE_SCRIPT_END_AND_WARP_FIELD with the destination.
            this.state = 27;
            // Only records the state and the id; the script keeps running until it pauses or ends.
            this.nextFieldMasterId = fieldMasterId;
        }

        /// <summary>
        /// Holds one of the STATE_ constants below; the constructor sets STATE_WAIT_FADE_INOUT and
        /// warpField sets STATE_SCRIPT_END_AND_WARP_FIELD.
        /// </summary>
        public int state;

        public const int STATE_DEFAULT = 0;

        public const int STATE_DIALOG = 1;

        public const int STATE_SELECT = 2;

        public const int STATE_QUEST_CLEAR = 3;

        public const int STATE_WAIT_CONNECTED = 4;

        public const int STATE_INPUT_STRING = 5;

        public const int STATE_INPUT_NUMBER = 6;

        public const int STATE_CHECK_FIELD = 7;

        public const int STATE_JOB_CHANGE = 8;

        public const int STATE_ITEM_UPGRADE = 9;

        public const int STATE_ITEM_PRODUCTION = 10;

        public const int STATE_WAIT_FRAME = 11;

        public const int STATE_WAIT_FADE_INOUT = 12;

        public const int STATE_WAIT_MOTION_CHARACTER = 13;

        public const int STATE_WAIT_MOVE_CHARACTER = 14;

        public const int STATE_WAIT_MOVE_CAMERA = 15;

        public const int STATE_WAIT_TIME = 16;

        public const int STATE_WAIT_LOAD_CHARACTER = 17;

        public const int STATE_ITEM_SLOT_RELEASE = 18;

        public const int STATE_SAVE_POINT_SET = 19;

        public const int STATE_WARP_SAVE_POINT = 20;

        public const int STATE_MONSTER_COUNT = 21;

        public const int STATE_CHECK_CREATE_FIELD = 22;

        public const int STATE_ITEM_COMPOSE_NORMAL = 23;

        public const int STATE_BASE_TRANSMIGRATION = 24;

        public const int STATE_WAIT_SCREENTOUCH = 25;

        public const int STATE_WAIT_READIMAGE = 26;

        public const int STATE_SCRIPT_END_AND_WARP_FIELD = 27;

        public const int STATE_WAIT_MINIGAME = 28;

        public const int STATE_WAIT_SUMMON = 29;

        /// <summary>
        /// Either SKIP_OFF or SKIP_ON.
        /// </summary>
        public int skipMode;

        public const int SKIP_OFF = 1;

        public const int SKIP_ON = 2;

        public FieldScene fieldScene;

        public MainPlayerCharacter pc;

        public NonPlayerCharacter npc;

        public string[] dialogMessages;

        /// <summary>
        /// The constructor writes these same values as literals into dialogPosX and dialogPosY.
        /// </summary>
        public const int dialogDefaultX = 0;

        public const int dialogDefaultY = 264;

        public const int dialogWidth = 240;

        public const int dialogHeight = 50;

        public int dialogPosX;

        public int dialogPosY;

        public int[] dialogMessageColors;

        public string[] selectMessages;

        public int selectX;

        public int selectY;

        public int selectW;

        public int selectH;

        public string inputString;

        public long inputNumber;

        public int inputNumberMax;

        public string inputPoint;

        public QuestClear questClear;

        public PlayerCheckField playerCheckField;

        public PlayerJobChange playerJobChange;

        public PlayerBaseTransmigrationSet playerBaseTransmigrationSet;

        public MasterSavePointRequest mstSavePointReq;

        public FieldMonsterCountRequest fieldMobCountReq;

        public FieldCheckSet fieldCheckSet;

        public FieldItemUpgradeDialog itemUpgradeDialog;

        public FieldItemProductionDialog itemProductionDialog;

        public FieldItemSlotReleaseDialog itemSlotReleaseDialog;

        public FieldItemComposeNormalDialog itemComposeNormalDialog;

        public int waitFrame;

        public float waitTime;

        public CharacterBase waitCharacter;

        public string textWaitConnect;

        /// <summary>
        /// Stops the loop in execute, which clears it before returning true.
        /// </summary>
        public bool isPause;

        /// <summary>
        /// Once true, the next loop pass in execute runs the end branch and returns false.
        /// </summary>
        public bool isEnd;

        /// <summary>
        /// When non-null at the end of the script, names the script queued after this one.
        /// </summary>
        public string scriptFileName;

        /// <summary>
        /// Filled by read in stream order before any command is read.
        /// </summary>
        public ParameterData[] parameterDatas;

        /// <summary>
        /// Created by create, so it is null before that call.
        /// </summary>
        public ParameterData returnData;

        public ParameterData errorData;

        public ScriptData scriptData;

        public ScriptObjManager scriptObjManager;

        /// <summary>
        /// Set by warpField together with STATE_SCRIPT_END_AND_WARP_FIELD.
        /// </summary>
        public int nextFieldMasterId;

        /// <summary>
        /// Both summon flags are written only by summonWaitStart and setSummonResult.
        /// </summary>
        public bool summonConnectionFinishedFlag;

        public bool summonResultFlag;
    }
}
