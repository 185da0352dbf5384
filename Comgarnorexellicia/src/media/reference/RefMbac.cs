/*
 * Wraps an Mbac as a reference-counted resource. create builds it with Mbac.create, and dispose
 * releases it and requests a collection.
 */
using com.garnorex.ellicia.mascot;

namespace com.garnorex.ellicia.media.reference
{
    public class RefMbac : RefBase
    {
        public Mbac mbac;

        public RefMbac(Integer id, sbyte priority)	: base(id, priority)
        {
        }

        /// <summary>
        /// Wraps an existing Mbac at PRIORITY_MIN, leaving isCreated false.
        /// </summary>
        public RefMbac(Integer id, Mbac mbac) :
            base(id, RefBase.PRIORITY_MIN)
        {
            this.mbac = mbac;
        }

        public override void create(sbyte[] data)
        {
            mbac = Mbac.create(data);
            isCreated = true;
        }

        public override void dispose()
        {
            base.dispose();
            if (mbac != null)
            {
                mbac.dispose();
                mbac = null;
                Tools_common.SystemGCCollect();
            }
        }

        /// <summary>
        /// Returns each wrapper's mbac in the same order. A wrapper not yet created yields null at
        /// its index, and an empty input gives an empty array.
        /// </summary>
        public static Mbac[] getMbacs(RefMbac[] refMbacs)
        {
            Mbac[] mbacList = new Mbac[refMbacs.Length];
            for (int i = 0; i < refMbacs.Length; ++i)
            {
                mbacList[i] = refMbacs[i].mbac;
            }
            return mbacList;
        }
    }
}
