
/*
 * An empty class whose only member is a constructor that does nothing.
 */
namespace com.garnorex.ellicia.data
{
    public class NetworkInitialData
    {
        public NetworkInitialData()
        {
        }
    }
}
