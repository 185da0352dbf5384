/*
 * Pairs the player's own party entry, myData, with the array of other members; Party.merge fills
 * both.
 */
using java.io;
using com.garnorex.ellicia.party;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace party
			{
				public class PartyData
				{
					public com.garnorex.ellicia.party.PartyMember myData;

					public com.garnorex.ellicia.party.PartyMember[] members;

					public PartyData()
					{
					}
				}
			}
		}
	}
}
