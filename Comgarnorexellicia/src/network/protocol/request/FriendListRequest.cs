/*
 * Requests the whole friend list under category 12 and command 3, and builds an array of Friend
 * objects that each read their own fields from the stream.
 */
using System;

using java.io;
using com.garnorex.ellicia.friend;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	/// <summary>
	/// Reads the full friend list; datas stays null on any read failure.
	/// </summary>
	public class FriendListRequest : DataRequestProtocol
	{
		/// <summary>
		/// Starts false; nothing in this class changes it afterward.
		/// </summary>
		public bool isUpdate;

		public FriendListRequest()
		{
			isUpdate = false;
			category = 12;
			command = 3;
			requestAll();
		}

		public override bool getParameter(DataInputStream dis)
		{
			Friend[] friends = null;
			try
			{
				getResponseHeader(dis);
				int count = dis.readInt();
				friends = new Friend[count];
				for (int i = 0; i < count; i++)
				{
					friends[i] = new Friend();
					friends[i].read(dis);
				}
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
				datas = null;
				return false;
			}
			// An empty list yields a zero-length array rather than null, which is how a successful
			// empty reply differs from a failure.
			datas = friends;
			return true;
		}

		protected override void setOriginalParameter(DataOutputStream dos)
		{
		}
	}
}
