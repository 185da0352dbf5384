using java.io;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network.protocol.request.master;
using Xunit;

namespace Ellicia.Tests
{
    // The item master table arrives as Item records, each ending with its master row; the layouts are the ones the read methods note.
    public class MasterItemTests
    {
        [Fact]
        public void ItemMasterTableReadsEquipmentConsumptionAndSphere()
        {
            var bytes = new ByteArrayOutputStream();
            var dos = new DataOutputStream(bytes);
            dos.writeShort(0); dos.writeShort(0);  // response header
            dos.writeInt(3);

            WriteItem(dos, 1, 1, "Sword", 100);
            dos.writeByte(1); dos.writeByte(4);    // equipmentSlot: right hand
            dos.writeByte(0);                      // slot
            dos.writeInt(1); dos.writeShort(10);   // weaponId, level
            dos.writeInt(25); dos.writeInt(0); dos.writeInt(0); dos.writeInt(0);
            dos.writeShort(5); dos.writeShort(0);  // useLevelMin, useLevelMax
            dos.writeByte(3); dos.writeByte(0);    // sex, userJobs
            dos.writeByte(0); dos.writeByte(2); dos.writeByte(1);
            dos.writeInt(1); dos.writeInt(0); dos.writeInt(7);
            dos.writeInt(0); dos.writeByte(0); dos.writeByte(0); dos.writeInt(0);
            dos.writeByte(1); dos.writeInt(11); dos.writeByte(1); dos.writeInt(12);
            dos.writeByte(0); dos.writeByte(0);

            WriteItem(dos, 2, 2, "Potion", 10);
            dos.writeShort(50); dos.writeShort(0); dos.writeShort(0); dos.writeShort(0);
            dos.writeInt(0); dos.writeInt(1000); dos.writeInt(0); dos.writeUTF("");

            WriteItem(dos, 3, 4, "Fire Sphere", 500);
            dos.writeInt(MasterSphere.SPHERE_WEAPON); dos.writeByte(1);
            dos.writeInt(3); dos.writeInt(2); dos.writeInt(0);

            for (int i = 0; i < 8; i++) dos.writeByte(0);  // side tables, all empty

            var req = new MasterItemRequest();
            Assert.True(req.getParameter(new DataInputStream(new ByteArrayInputStream(bytes.toByteArray()))));

            // As LoadMasterDataScene stores them: each row at its id minus 1 (in a table of the test's own, as the game
            // run in the test process keeps MasterData's).
            MasterItem[] rows = (MasterItem[]) req.datas;
            MasterItem[] items = new MasterItem[3];
            foreach (MasterItem row in rows) items[row.id - 1] = row;

            var sword = Assert.IsType<MasterEquipment>(items[0]);
            Assert.Equal("Sword", sword.getName());
            Assert.Equal(100, sword.buyPrice);
            Assert.Equal(new sbyte[] { 4 }, sword.equipmentSlot);
            Assert.Equal(25, sword.atk);
            Assert.Equal(3, sword.sphereSlotDefault + sword.sphereSlotRelease);
            Assert.Equal(11, (int) sword.maleMbacIds[0]);
            Assert.True(sword.isUseFlag(MasterItem.USE_SELL));
            Assert.False(sword.isUseFlag(MasterItem.USE_AVATAR));

            var potion = Assert.IsType<MasterConsumption>(items[1]);
            Assert.Equal(2, potion.categoryId);
            Assert.Equal(50, potion.recoveryHP);
            Assert.Null(potion.scriptFile);

            var sphere = Assert.IsType<MasterSphere>(items[2]);
            Assert.Equal("Fire Sphere", sphere.getName());
            Assert.True(sphere.isSphereFlag(MasterSphere.SPHERE_WEAPON));
            Assert.False(sphere.isSphereFlag(MasterSphere.SPHERE_HEAD));
            Assert.Equal(3, sphere.attributeId);
            Assert.Empty(req.mstItemSlotReleases);
        }

        // An Item record (no rental, bonus or spheres), then the master's category and MasterItem fields.
        private static void WriteItem(DataOutputStream dos, int id, int category, string name, int buyPrice)
        {
            dos.writeUTF("item" + id); dos.writeInt(id);
            dos.writeByte(0); dos.writeByte(0); dos.writeByte(0); dos.writeShort(1);
            dos.writeUTF(""); dos.writeByte(0); dos.writeByte(0); dos.writeByte(0);
            dos.writeByte(category); dos.writeByte(1); dos.writeUTF(name);
            dos.writeInt(0); dos.writeInt(buyPrice); dos.writeInt(buyPrice / 2);
            dos.writeInt(MasterItem.USE_DISCARD | MasterItem.USE_SELL);
        }
    }
}
