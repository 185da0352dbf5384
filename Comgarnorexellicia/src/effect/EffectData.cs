/*
 * Pairs an effect resource id with its loaded Resource for the Effect queues. The finalizer
 * disposes the Resource when the object is collected.
 */
namespace com.garnorex.ellicia.effect
{
	using OpenTK.Graphics.ES11;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using RefBaseContainer = com.garnorex.ellicia.media.reference.RefBaseContainer;
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using Resource = com.garnorex.ellicia.media.Resource;

	public class EffectData
	{
		public Integer id;
        public Resource res;

		public EffectData(Integer i, Resource r)
		{
			id = i;
			res = r;
		}

		~EffectData()
		{
			res.dispose();
		}
	}
}
