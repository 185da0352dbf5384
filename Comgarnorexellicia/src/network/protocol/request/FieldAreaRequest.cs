/*
 * Fetches every field area. The constructor asks for all entries under category 6 and command 1.
 * getParameter reads a count followed by that many MasterArea records, each parsing itself from
 * the stream, into datas.
 */
using System;

using java.io;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.network.protocol;

namespace com.garnorex.ellicia.network.protocol.request
{
	public class FieldAreaRequest : DataRequestProtocol
	{
		public FieldAreaRequest()
		{
			category = 6;
			command = 1;
			requestAll();
		}

		/// <summary>
		/// Reads all areas; on failure datas keeps its previous value.
		/// </summary>
		public override bool getParameter(DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				// A count of zero yields an empty array in datas, not null.
				MasterArea[] areas = new MasterArea[dis.readInt()];
				for (int i = 0; i < areas.Length; i++)
				{
					areas[i] = new MasterArea();
					areas[i].read(dis);
				}
				datas = areas;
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
