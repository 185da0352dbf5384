using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.media;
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
			ByteDataOutputStream dos = new ByteDataOutputStream();
			dos.writeByte(1);
			dos.writeUTF("A0000001");
			dos.writeByte(0);
			dos.writeShort(1);
			Assert.True(request.setParameter(dos));

			byte[] reply = GameServer.GameProtocol.Handle(new GameServer.World(), (byte[])(object)dos.toByteArray(), "HTTP");
			java.io.DataInputStream dis = new java.io.DataInputStream(new java.io.ByteArrayInputStream(reply));
			dis.readByte();
			dis.readShort();
			Assert.True(request.getParameter(dis));

			MasterItem[] items = (MasterItem[])request.datas;
			Assert.Contains(items, i => i is MasterEquipment);
			Assert.Contains(items, i => i is MasterConsumption);
			Assert.Contains(items, i => i is MasterSphere);
			Assert.NotEmpty(request.mstFishingCostItems);
		}
	}
}
