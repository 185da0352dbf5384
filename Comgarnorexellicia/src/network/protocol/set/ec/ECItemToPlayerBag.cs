/*
 * Moves EC items into the player's bag (category 13, command 2). Callers fill ecItems, and
 * setParameter sends the count as a byte followed by each item's id; no reply body is read.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.@set.ec
{
	public class ECItemToPlayerBag : DataSetProtocol
	{
		public com.garnorex.ellicia.item.ECItem[] ecItems;

		public com.garnorex.ellicia.item.ECItem[] returnECItems;

		public ECItemToPlayerBag()
		{
			ecItems = null;
			returnECItems = null;
			category = 13;
			command = 2;
		}

		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				setRequestHeader(dos);
				dos.writeByte(ecItems.Length);
				for (int i = 0; i < ecItems.Length; i++)
				{
					dos.writeInt(ecItems[i].id);
				}
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
			}
			return true;
		}

		protected override void getOriginalParameter(DataInputStream dis)
		{
		}

		public override void dispose()
		{
			// When result is false the items stay reachable through returnECItems; ecItems is
			// cleared in both cases.
			if (!result)
			{
				returnECItems = ecItems;
			}
			ecItems = null;
		}
	}
}
