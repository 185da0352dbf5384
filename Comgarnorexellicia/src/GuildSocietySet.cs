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
		/// <summary>
		/// Sets the guild's society by id; on success it resets guild skills and records the id
		/// locally.
		/// </summary>
		public class GuildSocietySet : DataSetProtocol
		{
			private int societyId;
			private GuildData myGuild;
			private FieldScene fieldScene;
			private int indexNumber;
			
			public GuildSocietySet(FieldScene fs, int societyId, GuildData myGuild, int indexNum)
			{
				fieldScene = fs;
				category = 9;
				command = 10;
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
				// The local update runs only when the server accepted the change, and indexNumber has
				// to be a valid index into society.
				if (result == true && myGuild != null)
				{
					FieldData.PLAYER_SKILL_INVENTORY.resetSkill(fieldScene, Skill.STATE_GUILD);
					Tools.trace("guildSkill resetted");
					myGuild.society[indexNumber].id = societyId;
				}
			}
			
			public override void  dispose()
			{
			}
		}

	}
}
