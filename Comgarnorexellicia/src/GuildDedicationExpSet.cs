/*
 * Sends a dedication experience value for the guild and, when the reply is handled, stores the
 * same value locally in the guild's first society entry. isSet is true from construction until
 * dispose clears it.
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
		public class GuildDedicationExpSet : DataSetProtocol
		{
			private int dedicationExp;
			private GuildData myGuild;
			public bool isSet = false;
			
			public GuildDedicationExpSet(int dedicationExp, GuildData myGuild)
			{
				category = 9;
				command = 11;
				this.myGuild = myGuild;
				this.dedicationExp = dedicationExp;
				isSet = true;
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
					dos.writeInt(dedicationExp);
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
				// The local value is the one that was sent, not one read from the stream, and it
				// is written only when both the guild and its society array exist. The society
				// array must then hold at least one entry.
				if (myGuild != null && myGuild.society != null)
				{
					myGuild.society[0].dedicationExp = dedicationExp;
				}
			}
			
			public override void  dispose()
			{
				isSet = false;
			}
		}

	}
}
