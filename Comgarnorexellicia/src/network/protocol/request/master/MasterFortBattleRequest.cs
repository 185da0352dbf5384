/*
 * Requests fort battle master data and decodes a count of MasterFortBattle entries, each of which
 * reads itself. Results land in datas only after every entry succeeds. The constructor sets only
 * category and command and chooses no page range.
 */
using System;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.protocol.request;
using java.io;

namespace com.garnorex.ellicia.network.protocol.request.master
{
public class MasterFortBattleRequest : DataRequestProtocol
{

	public MasterFortBattleRequest()
	{
		category = 2;
		command = 44;
	}

	public override bool getParameter(DataInputStream dis)
	{
		MasterFortBattle[] ashMasterFortBattle = null;
		try
		{
			getResponseHeader(dis);
			int i = dis.readInt();
			Tools.trace("number of data : " + i);
			ashMasterFortBattle = new MasterFortBattle[i];
			for(int j = 0; j < i; j++)
			{
				ashMasterFortBattle[j] = new MasterFortBattle();
				ashMasterFortBattle[j].read(dis);
				Tools.trace("i=" + j);
				// Traces each team's start position. startPosition must hold at least
				// numberOfTeams entries; otherwise the index error is caught and the parse returns
				// false.
				for(int k = 0; k < ashMasterFortBattle[j].numberOfTeams; k++)
				{
					Tools.trace(" information of team[" + k + "]'s StartPositon");
					Tools.trace("  id=" + ashMasterFortBattle[j].startPosition[k].fieldId);
					Tools.trace("  teamNumber=" + ashMasterFortBattle[j].startPosition[k].teamNumber);
					Tools.trace("  x=" + ashMasterFortBattle[j].startPosition[k].x);
					Tools.trace("  y=" + ashMasterFortBattle[j].startPosition[k].y);
					Tools.trace("  z=" + ashMasterFortBattle[j].startPosition[k].z);
					Tools.trace("  direction=" + ashMasterFortBattle[j].startPosition[k].direction);
				}

			}

		}
		catch(Exception exception)
		{
			ExMethod.printStackTrace(exception);
			datas = null;
			return false;
		}
		datas = ashMasterFortBattle;
		return true;
	}

	/// <summary>
	/// This request sends no extra parameters.
	/// </summary>
	protected override void setOriginalParameter(DataOutputStream dos)
	{
	}

	/// <summary>
	/// Adds nothing beyond the base dispose.
	/// </summary>
	public override void dispose()
	{
		base.dispose();
	}
}
}
