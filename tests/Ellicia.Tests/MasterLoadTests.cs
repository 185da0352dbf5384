using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network.protocol.request.master;
using Xunit;

namespace Ellicia.Tests
{
	// LoadMasterDataScene's item page, as the client writes and reads it, answered by the server stand-in.
	public class MasterLoadTests
	{
		[Fact]
		public void ItemPageIsReadWithEveryItemKind()
		{
			MasterItemRequest request = new MasterItemRequest();
			request.requestPage(1, 200);
			Programs.Handle(new GameServer.World(), "A0000001", request);

			MasterItem[] items = (MasterItem[])request.datas;
			Assert.Contains(items, i => i is MasterEquipment);
			Assert.Contains(items, i => i is MasterConsumption);
			Assert.Contains(items, i => i is MasterSphere);
			Assert.NotEmpty(request.mstFishingCostItems);
		}
	}
}
