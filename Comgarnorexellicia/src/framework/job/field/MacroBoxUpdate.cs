/*
 * Runs the commands of the macro slot chosen by MacroBoxControl, one step per frame, while
 * fieldMacroBox.isExcecute is set. It walks comList of boxes[activePageIndex][activeBoxIndex] with
 * its own commandIndex. A "/macrowait" line sets a delay before the next command, other prefixed
 * lines go through macroBox.execute, and plain lines are sent as chat. After
 * FieldMacro.COMMAND_NUM steps, or whenever isExcecute is cleared, the index returns to 0, so the
 * next run starts from the first command.
 */
using System;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.ui.field;
namespace com.garnorex.ellicia.framework.job.field
{
    using Job = com.garnorex.ellicia.framework.job.Job;
	
	public class MacroBoxUpdate : Job
	{
		public System.String errorName()
		{
			return "MacroBoxUpdate";
		}

		public MacroBoxUpdate(FieldScene fs)
		{
			fieldScene = fs;
			
			// Both counters start at zero; they persist across frames and are the only per-run
			// state.
			commandIndex = 0;
			macroWaitTime = 0;
		}

		public  bool onExecute(GameThread gt)
		{
            FieldMacroBox macroBox = this.fieldScene.fieldMacroBox;
            // Condition 3 aborts any run in progress and closes the box; the else branch below
            // then resets commandIndex on this same frame.
            if (3 == this.fieldScene.pc.condition)
            {
                macroBox.isExcecute = false;
                macroBox.isActive = false;
            }
            if (macroBox.isExcecute)
            {
                FieldCommandExecute excuteCommand = macroBox.boxes[macroBox.activePageIndex][macroBox.activeBoxIndex].comList[this.commandIndex];
                // A pending wait only counts down and does not advance commandIndex. The countdown
                // is clamped at zero, and the next command runs on the following frame.
                if (0f < this.macroWaitTime)
                {
                    this.macroWaitTime -= Ellicia.gameThread.elapseTimeBySec;
                    if (this.macroWaitTime < 0f)
                    {
                        this.macroWaitTime = 0f;
                    }
                }
                else
                {
                    // Null or empty commands are skipped but still use up one step of the index.
                    if (excuteCommand != null && excuteCommand.command != null && !"".Equals(excuteCommand.command))
                    {
                        if (ExMethod.startsWith(excuteCommand.command, FieldCommandExecute.COMMAND_PREFIX))
                        {
                            if (ExMethod.indexOf(excuteCommand.command, "/macrowait") != -1)
                            {
                                // The command must split into exactly two space-separated parts.
                                // "/macrowait 1.5" sets a 1.5 second wait, an unparsable number
                                // gives no wait, and any other part count leaves the wait at zero.
                                string[] retWaitTime = com.garnorex.ellicia.util.StringUtil.split(excuteCommand.command, ' ');
                                if (2 == retWaitTime.Length && retWaitTime[1] != null)
                                {
                                    try
                                    {
                                        this.macroWaitTime = Float.parseFloat(retWaitTime[1]);
                                    }
                                    catch (System.Exception)
                                    {
                                        this.macroWaitTime = 0;
                                    }
                                }
                            }
                            else
                            {
                                if (ExMethod.indexOf(excuteCommand.command, FieldCommandExecute.SKILL.command) != -1)
                                {
                                    // Returning here without incrementing commandIndex retries the
                                    // same skill command on the next frame, until the player has
                                    // no reserved action.
                                    if (this.fieldScene.pc.reserveAction != null)
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    if (ExMethod.indexOf(excuteCommand.command, FieldCommandExecute.ITEM.command) != -1)
                                    {
                                        // Same retry: an item command stays on this step while the
                                        // item bag reports that no consumable can be used.
                                        if (!FieldData.PLAYER_ITEMBAG.isUseConsumption(this.fieldScene))
                                        {
                                            return true;
                                        }
                                    }
                                }
                                macroBox.execute(this.fieldScene, this.commandIndex);
                            }
                        }
                        else
                        {
                            // Plain text goes out as chat in the current chat mode, except in
                            // whisper mode, where it is dropped and the index still advances.
                            if (ChatLog.TYPE_WISPER != ChatWindow.chatModeList[ChatWindow.chatMode])
                            {
                                ChatLog talkChatLog = new ChatLog(ChatWindow.chatModeList[ChatWindow.chatMode], excuteCommand.command, "");
                                FieldData.CHAT.addLog(this.fieldScene, talkChatLog.toMessageLog());
                                this.fieldScene.periodicConnect.playerChatLogSet.set(talkChatLog);
                                if (PopupChatManager.checkChatType(talkChatLog.type))
                                {
                                    this.fieldScene.pc.popupChatManager.add(excuteCommand.command);
                                }
                            }
                        }
                    }
                    this.commandIndex++;
                    // Once every one of the COMMAND_NUM slots has been stepped through, the run
                    // ends and the index resets for the next selection.
                    if (FieldMacro.COMMAND_NUM == this.commandIndex)
                    {
                        macroBox.isExcecute = false;
                        this.commandIndex = 0;
                    }
                }
            }
            else
            {
                this.commandIndex = 0;
            }
            return true;
		}

		private FieldScene fieldScene;

		private int commandIndex;

		private float macroWaitTime;
	}
}
