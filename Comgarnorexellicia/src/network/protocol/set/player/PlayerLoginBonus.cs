/*
 * Asks the server for the login bonus and parses the reply into public fields, signalling the
 * owning PlayerLoginBonusJob. The reply holds the last points given, the current total, and two
 * counted lists of LoginBonusItem: items obtained and items still ahead. A last grant of at least
 * 1 sets the job's needStartScriptFlag.
 */
using System;
using java.io;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.network.protocol;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.change_types_of_machine;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.ui.menu.field;
namespace com.garnorex.ellicia.network.protocol.set.player
{
	
	public class PlayerLoginBonus : DataSetProtocol
	{
		private com.garnorex.ellicia.framework.job.field.PlayerLoginBonusJob playerLoginBonusJob;
		
		public int lastGivenPoint;
		public int currentPoint;
		public int obtainedItemNumber;
		public LoginBonusItem[] obtainedItem;
		public int nextObtainedItemNumber;
		public LoginBonusItem[] nextObtainedItem;
		
		public PlayerLoginBonus(com.garnorex.ellicia.framework.job.field.PlayerLoginBonusJob job)
		{
			playerLoginBonusJob = job;
			category = 5;
			command = 87;
		}
		
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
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
			// Error 2 returns before reading anything, so every field keeps its earlier value. Any
			// other error still tries to parse the body.
			if (error == 2)
			{
				Tools.trace("already you got login bonus today");
				return;
			}

			try
			{
				lastGivenPoint = dis.readUnsignedByte();
				currentPoint = dis.readInt();
				obtainedItemNumber = dis.readUnsignedByte();
				// An empty list is stored as null, not as a zero-length array. Counts are unsigned
				// bytes, so each list holds 0 to 255 items.
				if (obtainedItemNumber == 0)
				{
					obtainedItem = null;
				}
				else
				{
					obtainedItem = new LoginBonusItem[obtainedItemNumber];
					for (int i = 0; i < obtainedItemNumber; i++)
					{
						obtainedItem[i] = new LoginBonusItem(dis);
					}
				}
				nextObtainedItemNumber = dis.readUnsignedByte();
				if (nextObtainedItemNumber == 0)
				{
					nextObtainedItem = null;
				}
				else
				{
					nextObtainedItem = new LoginBonusItem[nextObtainedItemNumber];
					for (int i = 0; i < nextObtainedItemNumber; i++)
					{
						nextObtainedItem[i] = new LoginBonusItem(dis);
					}
				}

				if (lastGivenPoint >= 1)
				{
					playerLoginBonusJob.needStartScriptFlag = true;                    
				}
			}
            catch (System.Exception)
			{
				// A read that fails part-way keeps whatever fields were filled before the failure,
				// and needStartScriptFlag is left unset.
				Tools.trace("exception in PlayerLoginBonus:getOriginalParameter()");
				return;
			}
		}
		
		public override void  dispose()
		{
		}
	}
	
	public class LoginBonusItem
	{
		public int neededBonusPoint;
		public System.String name;
		public System.String imageFileName;
		public bool randomFlag;
        public String comment;
		
		/// <summary>
		/// Reads one item in wire order: needed points as an int, then name, comment and image file
		/// name as strings, then a byte where any nonzero value makes randomFlag true.
		/// </summary>
		public LoginBonusItem(DataInputStream dis)
		{

			neededBonusPoint = dis.readInt();
			name = dis.readUTF();

            comment = dis.readUTF();
			imageFileName = dis.readUTF();
			randomFlag = dis.readByte() != 0;
		}
	}
}
