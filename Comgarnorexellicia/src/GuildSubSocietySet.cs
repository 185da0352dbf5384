/*
 * Asks the server to set a guild society to the given id. On success it resets the guild skills in
 * the player's skill inventory and then writes the id into society at indexNumber. On failure it
 * turns the error number into a system chat message for the field scene.
 */
using System;
using java.io;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.framework.job;
using com.garnorex.ellicia.network.protocol;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.change_types_of_machine;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.menu.field;
namespace com.garnorex.ellicia
{
	namespace network.protocol.set.player
	{
		public class GuildSubSocietySet : DataSetProtocol
		{
			private int societyId;
			private GuildData myGuild;
			private FieldScene fieldScene;
			private int indexNumber;
			
			public GuildSubSocietySet(FieldScene fs, int societyId, GuildData myGuild, int indexNum)
			{
				fieldScene = fs;
				category = 9;
				command = 16;
				this.myGuild = myGuild;
				this.societyId = societyId;
				indexNumber = indexNum;
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
					dos.writeInt(societyId);
				}
				catch (System.Exception e)
				{
					ExMethod.printStackTrace(e);
					return false;
				}
				return true;
			}
			
			protected override void  getOriginalParameter(DataInputStream dis)
			{
				// indexNumber must be a valid index into myGuild.society. A null guild skips both
				// the skill reset and the local id update.
				if (result == true)
				{
					if (myGuild != null)
					{

						FieldData.PLAYER_SKILL_INVENTORY.resetSkill(fieldScene, Skill.STATE_GUILD);
						Tools.trace("guildSkill resetted");
						myGuild.society[indexNumber].id = societyId;
                    }
				}
				else
				{
					MessageLog mlog = null;
					// Every failure logs a message. Errors 2 to 5 have their own texts: not the
					// master, no main society set yet, society already set as main, and society
					// already set as sub. Any other number gets a generic retry-later message.
					switch (error)
					{
						case 2:
							mlog = ChatLog.createMessageLog(null, "ﾏｽﾀｰでなければｿｻｴﾃｨを設定できません。", ChatLog.TYPE_SYSTEM);
							break;
						
						case 3:
							mlog = ChatLog.createMessageLog(null, "先にﾒｲﾝｿｻｴﾃｨを設定してください。", ChatLog.TYPE_SYSTEM);
							break;
						
						case 4:
							mlog = ChatLog.createMessageLog(null, "選択したｿｻｴﾃｨは既にﾒｲﾝｿｻｴﾃｨに設定されています。", ChatLog.TYPE_SYSTEM);
							break;
						case 5:
							mlog = ChatLog.createMessageLog(null, "選択したｿｻｴﾃｨは既にｻﾌﾞｿｻｴﾃｨに設定されています。", ChatLog.TYPE_SYSTEM);
							break;
						default:
							mlog = ChatLog.createMessageLog(null, "設定中にｴﾗｰが発生しました。少し時間をおいてから再度行ってください。", ChatLog.TYPE_SYSTEM);
							break;
					}
					FieldData.CHAT.addLog(fieldScene, mlog);
				}
			}
			
			public override void  dispose()
			{
			}
		}

	}
}
