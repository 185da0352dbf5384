/*
 * Reads an extra int id ahead of the base Item record, and next links these items into ECItemBag's
 * chain.
 */
namespace com.garnorex.ellicia.item
{
	
	public class ECItem:Item
	{
		
		public int id;
		
		public ECItem next;
		
		public ECItem()
		{
			
			this.next = null;
			return ;
		}
		
		public override void read(java.io.DataInputStream dis)
		{
			
			this.id = dis.readInt();
			
			base.read(dis);
			return ;
		}
	}
}
