/*
 * Adds the isSet and setSendData hooks that periodic set requests implement.
 */
namespace com.garnorex.ellicia.network.protocol.set
{
    public abstract class PeriodicDataSetProtocol : DataSetProtocol
    {
        public abstract bool isSet();

        public abstract void setSendData();
    }
}
