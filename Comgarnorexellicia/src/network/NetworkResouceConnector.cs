/*
 * Queues resource downloads by key and fetches one pending resource per request call. Keys added
 * while a download is in flight go to a side table, which is merged back once the call ends.
 * isUpdate tells the caller whether another call is needed.
 */
namespace com.garnorex.ellicia.network
{
	using System;
	using Resource = com.garnorex.ellicia.media.Resource;
	using IDResource = com.garnorex.ellicia.media.IDResource;
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;

	public class NetworkResouceConnector
	{
		private java.util.Hashtable container;

		private java.util.Hashtable containerSub;

		public NetworkResourceRequest netResRequest;

		public bool isUpdate;


		public NetworkResouceConnector()
		{
			container = new java.util.Hashtable();
			containerSub = new java.util.Hashtable();
			netResRequest = new NetworkResourceRequest();
			isUpdate = false;
		}

		/// <summary>
		/// The container is never changed while a request is scanning or downloading from it.
		/// Either way isUpdate is set so that the next pass picks the key up.
		/// </summary>
		public virtual void add(string key, RefBase refBase)
		{
			if (netResRequest.isConnecting)
			{
				containerSub.put(key, refBase);
			}
			else
			{
				container.put(key, refBase);
			}
			isUpdate = true;
		}

		public virtual void request()
		{
			netResRequest.isConnecting = true;
			isUpdate = false;
			string key = null;
			RefBase refBase = null;
			System.Collections.Generic.List<string> removeKeys = new System.Collections.Generic.List<string>();
			System.Collections.Hashtable hashTable = container.getCsHashTable();

			// Drops entries that are disposed or already created, and picks the highest priority
			// of the rest. Ties keep the first one seen, because the comparison is strict.
			foreach (String stringKey in hashTable.Keys)
			{
				string k = stringKey;
				RefBase r = (RefBase)container.get(k);
				if (r.isDispose)
				{
					removeKeys.Add(k);
					continue;
				}
				if (r.isCreated)
				{
					removeKeys.Add(k);
					continue;
				}
				if (key == null)
				{
					key = k;
					refBase = r;
				}
				else
				{
					if (r.priority > refBase.priority)
					{
						key = k;
						refBase = r;
					}
					// More than one candidate remains, so another pass is needed after this
					// download. For example, with candidates at priority 1 and 3, the 3 is
					// downloaded and isUpdate stays true for the 1.
					isUpdate = true;
				}
			}
			// Removal is done after the scan so that the table is not changed while its keys are
			// being enumerated.
			foreach (string k in removeKeys)
			{
				container.remove(k);
			}
			if (key != null)
			{
				IDResource res = new IDResource(0, refBase.id);
				netResRequest.openAsGET(key, res);
				// Empty data counts as a failed download. The key stays in the container and
				// isUpdate is set, so it is retried on a later call.
				if (res.data.Length != 0)
				{
					Tools.trace("DL Succeed key=" + key);
					if (!refBase.isDispose)
					{
						refBase.create(res.data);
					}
					container.remove(key);
					if (Ellicia.isSupportSD)
					{
						SDThread.sdResConnector.save(res);
					}
				}
				else
				{
					Tools.trace("DL Failed");
					isUpdate = true;
				}
			}
			netResRequest.isConnecting = false;
			// Moves keys that arrived during this call into the main container for the next pass.
			if (0 != containerSub.size())
			{
				System.Collections.Hashtable hashTableSub = containerSub.getCsHashTable();
				foreach (String stringKey in hashTableSub.Keys)
				{
					string k = stringKey;
					RefBase r = (RefBase) containerSub.get(k);
					container.put(k, r);
				}
				containerSub.clear();
			}
		}
	}
}
