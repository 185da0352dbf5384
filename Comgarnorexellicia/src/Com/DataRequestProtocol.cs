/*
 * Serves as the base for game-server requests that fetch data in one of three modes: everything,
 * one page, or a list of ids. Callers pick the mode through requestAll, requestPage, requestByIds
 * or requestByUUIds before the request is sent. setParameter then writes the base header, a
 * one-byte mode, the arguments for that mode, and finally the subclass's own fields from
 * setOriginalParameter. Subclasses supply getParameter to read the reply. isAutoDispose returns
 * false, and dispose drops the id lists.
 */
using System;
using java.io;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.util;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace network
			{
				using ByteUtil = com.garnorex.ellicia.util.ByteUtil;
				public abstract class DataRequestProtocol : com.garnorex.ellicia.network.GameServerProtocol
				{
					/// <summary>
					/// Mode codes written as the byte after the base header; the setters and
					/// setParameter use the literal values 1, 2 and 3 rather than these names.
					/// </summary>
					protected internal const int REQUEST_ALL = 1;

					protected internal const int REQUEST_PAGE = 2;

					protected internal const int REQUEST_BY_ID = 3;

					public object[] datas;

					protected internal int page;

					protected internal int length;

					protected internal int[] requestIds;

					protected internal string[] requestUUIds;

					protected internal int mode;

					protected internal DataRequestProtocol()
					{
						requestIds = null;
						requestUUIds = null;
					}

					public override void dispose()
					{
						requestIds = null;
						if (null != requestUUIds)
						{
							for (int i = 0; i < requestUUIds.Length; i++)
							{
								requestUUIds[i] = null;
							}
							requestUUIds = null;
						}
					}

					public override void setRequestHeader(java.io.DataOutputStream dos)
					{
						base.setRequestHeader(dos);
						// The mode byte follows whatever the base class writes, so the mode comes
						// before any mode arguments.
						dos.writeByte(com.garnorex.ellicia.util.ByteUtil.intTo1Byte(mode));
					}

					protected abstract void setOriginalParameter(java.io.DataOutputStream dos);

					public virtual void requestAll()
					{
						mode = 1;
					}

					public virtual void requestPage(int page, int length)
					{
						mode = 2;
						this.page = page;
						this.length = length;
					}

					/// <summary>
					/// Setting numeric ids clears any string ids, and requestByUUIds does the
					/// reverse, so only one list is active in mode 3.
					/// </summary>
					public virtual void requestByIds(int[] ids)
					{
						mode = 3;
						requestIds = ids;
						requestUUIds = null;
					}

					public virtual void requestByUUIds(string[] uuids)
					{
						mode = 3;
						requestUUIds = uuids;
						requestIds = null;
					}

					private bool writeRequestByIDParam(java.io.DataOutputStream dos)
					{
						// With no numeric ids the string list is tried instead. If that list is
						// empty too, false comes back and setParameter abandons the request.
						if (null == requestIds || 0 == requestIds.Length)
						{
							return writeRequestByUUIDParam(dos);
						}
						// Layout is one count byte, then each id as a 4-byte int; ids {7, 9} write
						// the count 2 followed by 7 and 9.
						dos.writeByte(com.garnorex.ellicia.util.ByteUtil.intTo1Byte(requestIds.Length));
						for (int i = 0; i < requestIds.Length; i++)
						{
							dos.writeInt(requestIds[i]);
						}
						return true;
					}

					private bool writeRequestByUUIDParam(java.io.DataOutputStream dos)
					{
						if (null == requestUUIds || 0 == requestUUIds.Length)
						{
							return false;
						}
						try
						{
							dos.writeByte(com.garnorex.ellicia.util.ByteUtil.intTo1Byte(requestUUIds.Length));
							for (int i = 0; i < requestUUIds.Length; i++)
							{
								// writeUTF prefixes each string with its 2-byte length.
								dos.writeUTF(requestUUIds[i]);
							}
						}
						catch (Exception ex)
						{
							ExMethod.printStackTrace(ex);
							return false;
						}
						return true;
					}

					public override bool setParameter(java.io.DataOutputStream dos)
					{
						try
						{
							setRequestHeader(dos);
							// Mode 1 writes no arguments, so the subclass fields follow the mode
							// byte directly.
							if (3 == mode)
							{
								if (!writeRequestByIDParam(dos))
								{
									return false;
								}
							}
							else if (2 == mode)
							{
								dos.writeInt(page);
								dos.writeInt(length);
							}
							setOriginalParameter(dos);
						}
						catch (Exception ex)
						{
							ExMethod.printStackTrace(ex);
							return false;
						}
						return true;
					}

					public abstract override bool getParameter(java.io.DataInputStream dis);

					public override bool isAutoDispose()
					{
						return false;
					}
				}
			}
		}
	}
}
