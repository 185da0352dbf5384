/*
 * Sends short command strings to the database server address in NetworkConfig over an HTTP
 * connection and returns the reply body decoded as UTF-8. Each public method builds a query from
 * NetworkConfig.DB_COMMAND plus a mode parameter, and the methods that take an id also add that id
 * percent-escaped. They all hand the query to request. request makes up to five attempts; a thrown
 * exception is logged and starts the next attempt, and null comes back only when all five fail.
 */
using System;
using System.Text;
using javax.microedition.io;
using java.io;
using com.garnorex.ellicia.config;
using com.tordetra.io;
using com.garnorex.ellicia.network;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace network
			{
				using NetworkConfig = com.garnorex.ellicia.config.NetworkConfig;
				public class DBServerHttpConnector
				{
					/// <summary>
					/// Each attempt writes the command as the request body, connects, and then
					/// reads into a buffer sized from getLength().
					/// </summary>
					private string request(string command)
					{
						for (int i = 0; i < 5; i++)
						{
							global::com.tordetra.io.HttpConnection httpConnection = null;
							global::java.io.OutputStream outputStream = null;
							global::java.io.InputStream inputStream = null;
							sbyte[] response = null;
							try
							{
								httpConnection = global::javax.microedition.io.Connector.open(global::com.garnorex.ellicia.config.NetworkConfig.DB_SERVER, 0, true);
								httpConnection.setRequestMethod(0);
								httpConnection.setRequestProperty(global::com.garnorex.ellicia.network.NetworkResourceRequest.REQUEST_PROPERTY_CONTENT_TYPE, global::com.garnorex.ellicia.network.NetworkResourceRequest.CONTENT_TYPE);
								outputStream = httpConnection.openOutputStream();
								outputStream.write(ExMethod.getBytes(command));
								outputStream.flush();
								outputStream.close();
								// Nulling each stream after a normal close keeps the finally block
								// from closing it a second time.
								outputStream = null;
								httpConnection.connect();
								response = new sbyte[httpConnection.getLength()];
								inputStream = httpConnection.openInputStream();
								inputStream.read(ref response);
								inputStream.close();
								inputStream = null;
								httpConnection.close();
								httpConnection = null;
							}
							catch (Exception ex)
							{
								ExMethod.printStackTrace(ex);
								response = null;
								// continue skips the return check below, so the loop goes on to
								// the next attempt after finally has closed whatever was opened.
								continue;
							}
							finally
							{
								try
								{
									if (null != outputStream)
									{
										outputStream.close();
										outputStream = null;
									}
									if (null != inputStream)
									{
										inputStream.close();
										inputStream = null;
									}
									if (null != httpConnection)
									{
										httpConnection.close();
										httpConnection = null;
									}
								}
								catch (Exception ex2)
								{
									ExMethod.printStackTrace(ex2);
								}
							}

							if (null != response)
							{
								// The sbyte buffer is reinterpreted as byte[] through object,
								// which the runtime allows for integer arrays of the same element
								// size.
								return global::System.Text.Encoding.UTF8.GetString((byte[])(object)response);
							}
						}

						return null;
					}

					private static string escape(string value)
					{
						// A null id becomes an empty parameter value. Other values are
						// percent-encoded so characters such as & or = cannot split the query; for
						// example "a&b" becomes "a%26b".
						return null == value ? string.Empty : global::System.Uri.EscapeDataString(value);
					}

					public string getUserState()
					{
						return request((global::com.garnorex.ellicia.config.NetworkConfig.DB_COMMAND + "&mode=check"));
					}

					public string createItemId(string id)
					{
						// createItemId sends the id as cid, while deleteItemId and regItemId send
						// it as pid.
						return request((global::com.garnorex.ellicia.config.NetworkConfig.DB_COMMAND + "&mode=create&cid=" + escape(id)));
					}

					public string getItemId()
					{
						return request((global::com.garnorex.ellicia.config.NetworkConfig.DB_COMMAND + "&mode=itemid"));
					}

					public string deleteItemId(string id)
					{
						return request((global::com.garnorex.ellicia.config.NetworkConfig.DB_COMMAND + "&mode=delete&pid=" + escape(id)));
					}

					public string regItemId(string id)
					{
						return request((global::com.garnorex.ellicia.config.NetworkConfig.DB_COMMAND + "&mode=reg&pid=" + escape(id)));
					}
				}
			}
		}
	}
}
