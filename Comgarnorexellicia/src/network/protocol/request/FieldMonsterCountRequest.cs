/*
 * Requests monster counts for one monster or for all. The reply is a list of ints, each boxed as
 * an Integer into datas; on a read failure datas is left untouched.
 */
using System;

using java.io;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class FieldMonsterCountRequest : DataRequestProtocol
	{
		/// <summary>
		/// A positive monster id asks for that monster only; zero or negative asks for all.
		/// </summary>
		public FieldMonsterCountRequest(int mstMobId)
		{
			category = 6;
			command = 11;
			if (0 < mstMobId)
			{
				requestByIds(new int[1] { mstMobId });
			}
			else
			{
				requestAll();
			}
		}

		public override bool getParameter(DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				// The array length is the count the server reports. For example, a 3 is followed
				// by three ints.
				Integer[] counts = new Integer[dis.readInt()];
				for (int i = 0; i < counts.Length; i++)
				{
					counts[i] = new Integer(dis.readInt());
				}
				datas = counts;
			}
			catch (Exception t)
			{
				ExMethod.printStackTrace(t);
				return false;
			}
			return true;
		}

		protected override void setOriginalParameter(DataOutputStream dos)
		{
		}
	}
}
