/*
 * Requests a sphere slot release for an item named by a string id and an int item id. On a
 * successful reply it reads back a failure type and a list of discarded items into public fields.
 * isEnd becomes true only when dispose runs.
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
namespace com.garnorex.ellicia
{
	namespace network.protocol.set.player
	{
		
		public class PlayerSphereSlotRelease : DataSetProtocol
		{
			private string id;
			private int itemId;
			public bool isEnd;
			public static int FAILURE_TYPE_NORMAL = 1;
			public static int FAILURE_TYPE_DELETE = 2;
			public sbyte failureType;
			public System.String[] discardItemIds;
			public int[] discardItemStacks;
			
			public bool isReflect;
			
			public PlayerSphereSlotRelease(string id, int itemId)
			{
				category = 5;
				command = 25;
				this.id = id;
				this.itemId = itemId;
				isEnd = false;
				isReflect = false;
			}
			
			public override bool setParameter(DataOutputStream dos)
			{
				try
				{
					setRequestHeader(dos);
					dos.writeUTF(id);
					dos.writeInt(itemId);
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
				// The reply body is read only when result is true: one signed byte, an int count,
				// then that many pairs of string id and int stack, which fill two arrays of equal
				// length. With a count of 0 both arrays are empty rather than null. On failure
				// both arrays keep their previous values.
				if (result)
				{
					failureType = dis.readByte();
					int length = dis.readInt();
					discardItemIds = new System.String[length];
					discardItemStacks = new int[length];
					for (int i = 0; i < length; i++)
					{
						discardItemIds[i] = dis.readUTF();
						discardItemStacks[i] = dis.readInt();
					}
				}
			}
			
			public override void  dispose()
			{
				isEnd = true;
			}
		}

	}
}
