/*
 * Per-frame input job for the field macro box. While the box is closed it watches three virtual
 * keys that open it on page 0, 1 or 2. While the box is open it maps a key press to one of ten box
 * slots and hands that slot over to execution. It shares all of its state through
 * fieldScene.fieldMacroBox: it writes isActive, activePageIndex, activeBoxIndex and isExcecute,
 * which MacroBoxUpdate then reads to run the chosen slot's commands. Opening and selecting never
 * happen in the same frame, because they sit in opposite branches of the isActive test.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.macro;
namespace com.garnorex.ellicia.framework.job.field
{
    using Job = com.garnorex.ellicia.framework.job.Job;
	
	/// <summary>
	/// Job that turns key input into macro box open, select and close transitions; onExecute always
	/// returns true.
	/// </summary>
	public class MacroBoxControl : Job
	{
		/// <summary>
		/// Returns the fixed label that identifies this job.
		/// </summary>
		public System.String errorName()
		{
			return "MacroBoxControl";
		}

		/// <summary>
		/// Keeps the scene whose fieldMacroBox, dialog and player character are read on every
		/// frame.
		/// </summary>
		public MacroBoxControl(FieldScene fs)
		{
			fieldScene = fs;
		}

		public  bool onExecute(GameThread gt)
		{
            // While a dialog is active or the player's condition is 3, no key is read and the box
            // state is left untouched, so an open box stays open until this clears.
            if (this.fieldScene.dialog.isActive() || 3 == this.fieldScene.pc.condition)
            {
                return true;
            }
            FieldMacroBox fieldmacrobox = this.fieldScene.fieldMacroBox;
            // The number buttons and UI flag 1 are shown on every frame the box is open; on the
            // frame the box is opened below, they are not shown until the next call.
            if (fieldmacrobox.isActive)
            {
                SmartphoneUIFlag.show(1);
                Tools_common.show_number_buttons();
            }
            if (fieldmacrobox.isActive)
            {
                // Keys are tested in a fixed order and only the first pushed one counts. Key codes
                // 1 through 9 select slots 0 through 8 and key 0 selects slot 9, so pressing key 3
                // sets activeBoxIndex to 2. Each selection also sets isExcecute and closes the
                // box, leaving the run to MacroBoxUpdate.
                if (Key.isKeyPush(1))
                {
                    fieldmacrobox.activeBoxIndex = 0;
                    fieldmacrobox.isExcecute = true;
                    fieldmacrobox.isActive = false;
                }
                else
                {
                    if (Key.isKeyPush(2))
                    {
                        fieldmacrobox.activeBoxIndex = 1;
                        fieldmacrobox.isExcecute = true;
                        fieldmacrobox.isActive = false;
                    }
                    else
                    {
                        if (Key.isKeyPush(3))
                        {
                            fieldmacrobox.activeBoxIndex = 2;
                            fieldmacrobox.isExcecute = true;
                            fieldmacrobox.isActive = false;
                        }
                        else
                        {
                            if (Key.isKeyPush(4))
                            {
                                fieldmacrobox.activeBoxIndex = 3;
                                fieldmacrobox.isExcecute = true;
                                fieldmacrobox.isActive = false;
                            }
                            else
                            {
                                if (Key.isKeyPush(5))
                                {
                                    fieldmacrobox.activeBoxIndex = 4;
                                    fieldmacrobox.isExcecute = true;
                                    fieldmacrobox.isActive = false;
                                }
                                else
                                {
                                    if (Key.isKeyPush(6))
                                    {
                                        fieldmacrobox.activeBoxIndex = 5;
                                        fieldmacrobox.isExcecute = true;
                                        fieldmacrobox.isActive = false;
                                    }
                                    else
                                    {
                                        if (Key.isKeyPush(7))
                                        {
                                            fieldmacrobox.activeBoxIndex = 6;
                                            fieldmacrobox.isExcecute = true;
                                            fieldmacrobox.isActive = false;
                                        }
                                        else
                                        {
                                            if (Key.isKeyPush(8))
                                            {
                                                fieldmacrobox.activeBoxIndex = 7;
                                                fieldmacrobox.isExcecute = true;
                                                fieldmacrobox.isActive = false;
                                            }
                                            else
                                            {
                                                if (Key.isKeyPush(9))
                                                {
                                                    fieldmacrobox.activeBoxIndex = 8;
                                                    fieldmacrobox.isExcecute = true;
                                                    fieldmacrobox.isActive = false;
                                                }
                                                else
                                                {
                                                    if (Key.isKeyPush(0))
                                                    {
                                                        fieldmacrobox.activeBoxIndex = 9;
                                                        fieldmacrobox.isExcecute = true;
                                                        fieldmacrobox.isActive = false;
                                                    }
                                                    else
                                                    {
                                                        // Key 32 closes the box without choosing a slot, so
                                                        // isExcecute and activeBoxIndex keep their previous
                                                        // values.
                                                        if (Key.isKeyPush(32))
                                                        {
                                                            fieldmacrobox.isActive = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Stays null unless one of the opening keys is pushed, and that null is what
                // suppresses the chat message below.
                string macroName = null;
                // Virtual keys 34, 35 and 36 open the box on pages 0, 1 and 2 and are checked in
                // that order; macroName is the one-based page number used in the message. The page
                // cannot change while the box is open, because this branch is skipped then.
                if (ButtonManager.mVirtualKey.getPushState(34))
                {
                    fieldmacrobox.isActive = true;
                    fieldmacrobox.activePageIndex = 0;
                    macroName = "1";
                }
                else
                {
                    if (ButtonManager.mVirtualKey.getPushState(35))
                    {
                        fieldmacrobox.isActive = true;
                        fieldmacrobox.activePageIndex = 1;
                        macroName = "2";
                    }
                    else
                    {
                        if (ButtonManager.mVirtualKey.getPushState(36))
                        {
                            fieldmacrobox.isActive = true;
                            fieldmacrobox.activePageIndex = 2;
                            macroName = "3";
                        }
                    }
                }
                // The announcement is logged only when a page was opened, the macro chat-draw
                // parameter is ON and system messages pass the chat filter; PARAMETERS is indexed
                // by configuration ID minus one.
                if (macroName != null && Configuration.PARAMETERS[Configuration.ID_CHAT_DRAW_MACRO - 1].value == Configuration.ON && com.garnorex.ellicia.chat.Chat.isFilter(ChatLog.TYPE_SYSTEM))
                {
                    FieldData.CHAT.addLog(this.fieldScene, ChatLog.createMessageLog(null, macroName + "のｼｮｰﾄｶｯﾄを起動します", ChatLog.TYPE_SYSTEM));
                }
            }
            return true;
		}

		/// <summary>
		/// The scene passed to the constructor; it is never reassigned.
		/// </summary>
		private FieldScene fieldScene;
	}
}
