/*
 * Queues resource references by id and, on each read, tries to build them from design files on the
 * SD card, passing any that are missing or fail to the network loader. References added while read
 * is running go to containerSub and are moved into container when it finishes, so the table being
 * walked is not changed. save builds a separate linked list of resources.
 */
namespace com.garnorex.ellicia.media.sd
{
	using System;
	using java.util;
	using ResourceList = com.garnorex.ellicia.data.ResourceList;
	using IDResource = com.garnorex.ellicia.media.IDResource;
	using com.garnorex.ellicia.media.reference;
	using NetworkThread = com.garnorex.ellicia.NetworkThread;
	using com.garnorex.ellicia.util;
	using System.Collections.Generic;

	public class SDResourceConnector
	{
		private Hashtable container;
		private Hashtable containerSub;
		public ResourceList saveList;
		public bool isAccessing;
		public bool isUpdate;
		public bool isStop;

		public SDResourceConnector()
		{
			container = new Hashtable();
			containerSub = new Hashtable();
			this.isUpdate = false;
			this.isStop = false;
			this.isAccessing = false;
			saveList = null;
		}

		/// <summary>
		/// A second add with the same id replaces the earlier reference. isUpdate stays true until
		/// the next read starts.
		/// </summary>
		public void add(RefBase refBase)
		{
			if (isAccessing)
			{
				containerSub.put(refBase.id, refBase);
			}
			else
			{
				container.put(refBase.id, refBase);
			}
			isUpdate = true;
		}

		/// <summary>
		/// Every entry walked ends up in removeIdList. Disposed or already created ones are
		/// dropped, and the rest are either built here or handed to the network loader, so
		/// afterwards container holds only the entries added during the run.
		/// </summary>
		public void read()
		{
			isAccessing = true;

			isUpdate = false;
			
			List<Integer> removeIdList = new List<Integer>();

			System.Collections.Hashtable table = container.getCsHashTable();
			foreach (object key in table.Keys)
			{
				Integer id = (Integer)key;
				RefBase refBase = (RefBase)container.get(id);

				if (refBase.isDispose == true)
				{
					removeIdList.Add(id);
				}
				else if (refBase.isCreated == true)
				{
					removeIdList.Add(id);
				}
				else
				{
					Resource res = new Resource(0);
					SDResourceManager.getInstance().openAsResource(id.ToString() + com.garnorex.ellicia.data.Extension.SD_DESIGN_FILE, res);

					// An empty or unreadable file counts as missing, and the entry is handed to
					// the network loader.
					if (res.data == null || res.data.Length == 0)
					{
						NetworkThread.netResConnector.add(id.ToString(), refBase);
						removeIdList.Add(id);
					}
					else
					{
						if (!refBase.isDispose)
						{
							try
							{
								refBase.create(res.data);
								
								// The method waits for texture creation so that a crashed texture
								// is caught here and sent to the network loader like any other
								// failure.
								if (refBase is RefTexture)
								{
									((RefTexture)refBase).waitCreate();
									if (((RefTexture)refBase).texture.isCrash == true)
									{
										throw new Exception();
									}
								}
							}
							catch (Exception)
							{
								if (refBase != null)
								{
									refBase.isCreated = false;
								}

								NetworkThread.netResConnector.add(id.ToString(), refBase);
							}
						}

						removeIdList.Add(id);
					}
				}
			}

			foreach (Integer i in removeIdList)
			{
				container.remove(i);
			}

			isAccessing = false;

			if (containerSub.size() != 0)
			{
				table = containerSub.getCsHashTable();
				foreach (object key in table.Keys)
				{
					Integer id = (Integer)key;
					RefBase refBase = (RefBase)containerSub.get(id);
					container.put(id, refBase);
				}
                containerSub.clear();
			}
		}

		public void save(IDResource res)
		{
			if (res.id == null)
			{
				return;
			}
			ResourceList resList = new ResourceList(res);

			if (saveList == null)
			{
				saveList = resList;
			}
			else
			{
				// Walks to the tail and links the new node there, so the list keeps the order of
				// the save calls.
				for (ResourceList l = saveList;l != null;l = l.next)
				{
					if (l.next == null)
					{
						resList.prev = l;
						l.next = resList;
                        break;
					}
				}
			}
		}
	}
}
