/*
 * Sends a crafting request (category 5, command 77) with recipe, product, stack, failure and
 * support item ids and an NPC flag. A successful reply gives success, high-quality and failure
 * counts plus a list of discarded items with their stacks. The fields in setParameter are written
 * in a fixed order, and that order must be kept. isReflect is set to false here and is not
 * otherwise touched in this class.
 */
using System;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerItemProduction : DataSetProtocol
	{
		public PlayerItemProduction(int recipeId, int productItemId, int stack, int failureItemId, int supportItemId, bool isNPC)
		{
			category = 5;
			command = 77;
			this.recipeId = recipeId;
			this.productItemId = productItemId;
			this.stack = stack;
			this.failureItemId = failureItemId;
			this.supportItemId = supportItemId;
			this.isNPC = isNPC;
			isEnd = false;
			isReflect = false;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeInt(recipeId);
				dos.writeInt(productItemId);
				dos.writeInt(stack);
				dos.writeInt(failureItemId);
				dos.writeInt(supportItemId);
				// The flag travels as one byte, 1 or 0.
				dos.writeByte((isNPC != false) ? 1 : 0);
			}
			catch (Exception ex)
			{
				ex.printStackTrace();
				return false;
			}
			return true;
		}
		protected override void getOriginalParameter(DataInputStream dis)
		{
			// Without a successful result, the counts keep their previous values and the discard
			// arrays keep their previous contents, which is null before any success.
			if (result)
			{
				successCount = dis.readInt();
				highQualityCount = dis.readInt();
				failureCount = dis.readInt();
				// One count sizes both parallel arrays, so entry i pairs discardItemIds[i] with
				// discardItemStacks[i]. A count of zero gives two empty arrays.
				int num = dis.readInt();
				discardItemIds = new string[num];
				discardItemStacks = new int[num];
				for (int i = 0; i < num; i++)
				{
					discardItemIds[i] = dis.readUTF();
					discardItemStacks[i] = dis.readInt();
				}
			}
		}
		public override void dispose()
		{
			isEnd = true;
		}
		public static int ERROR_BAG = 2;
		public static int ERROR_STACK = 3;
		private int recipeId;
		private int productItemId;
		private int stack;
		private int failureItemId;
		private int supportItemId;
		private bool isNPC;
		public bool isEnd;
		public int successCount;
		public int highQualityCount;
		public int failureCount;
		public string[] discardItemIds;
		public int[] discardItemStacks;
		public bool isReflect;
	}
}
