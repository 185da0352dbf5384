/*
 * A Resource of the given size, tagged with an Integer id.
 */
namespace com.garnorex.ellicia.media
{
	public class IDResource : Resource
	{
		public Integer id;

		public IDResource(long size, Integer _id) : base(size)
		{
			this.id = _id;
		}
	}
}
