/*
 * Sends a store purchase to a receipt check web API and turns the JSON answer into a yes or no.
 * initialize stores the platform, distribution, ID and token that requestWebAPI writes into every
 * request, so it has to run first. requestWebAPI posts a form-encoded body, reads the whole
 * response, and decides from receipt_result_code and the per-receipt result_code values. It copies
 * the last inspected codes into the caller's array. Transport failures are retried, while bad
 * input and unreadable answers end the call at once.
 */
using System;

using Org.Json;

namespace com.garnorex.android.android.Billing2020_sou
{
	public class WebApiConnection
	{
		const int RECEIPT_RESULT_CODE_SUCCESS = 0;
		const int RECEIPT_RESULT_CODE_ERROR_UNKNOWN = 10001;
		const int RECEIPT_RESULT_CODE_ERROR_RECEIPT = 20001;

		const int RESULT_CODE_SUCCESS = 0;
		const int RESULT_CODE_UNKNOWN = 10001;
		const int RESULT_CODE_DISABLE_USER = 10002;
		const int RESULT_CODE_ERROR_REGIST_RECEIPT = 20002;
		const int RESULT_CODE_ERROR_REGIST_COURSE = 20003;
		const int RESULT_CODE_ERROR_REGIST_COIN = 20004;
		const int RESULT_CODE_DISABLE_GARNOREX_ID = 30001;
		const int RESULT_CODE_NOTREGISTERED_GARNOREXID = 30002;
		const int RESULT_CODE_NOTFOUND_RECEIPT = 30003;
		const int RESULT_CODE_ALREADY_REGISTERED_RECEIPT = 40001;
		const int RESULT_CODE_ALREADY_REGISTERED_COURSE = 40002;
		const int RESULT_CODE_ALREADY_CANCELED = 40003;

		string m_platform;
		string m_distribution;
		string m_garnorexID;
		string m_garnorexToken;

		public void initialize(string argPlatform, string argDistribution, string argGarnorexID, string argGarnorexToken)
		{
			m_platform = argPlatform;
			m_distribution = argDistribution;
			m_garnorexID = argGarnorexID;
			m_garnorexToken = argGarnorexToken;
		}

		/// <summary>
		/// Returns true when the server accepted the receipt or reported it as already handled,
		/// false otherwise. outArray needs at least three slots. It is only written when a receipt
		/// entry with a result_code is found, so on other paths it keeps whatever the caller put
		/// there.
		/// </summary>
		public bool requestWebAPI(string purchaseURL, Com.Android.Billingclient.Api.Purchase purchase, int[] outArray)
		{
			debugLog("WebApiConnection requestWebAPI() start");
			// Up to three attempts: the first goes out at once and each later one waits 2000 ms. A
			// call whose attempts all fail at the transport level therefore waits about 4 seconds
			// plus network time.
			int retryCounter = 3;
			long retryWaitTime = 2000;

			if (purchase == null)
			{
				return false;
			}

			for (int retry = 0; retry < retryCounter; retry++)
			{
				debugLog("WebApiConnection requestWebAPI() retry = " + retry);
				if (retry > 0)
				{
					try
					{
						Java.Lang.Thread.Sleep(retryWaitTime);
					}
					catch (Java.Lang.Exception e)
					{
						// ignore.
					}
				}

				Java.Net.URL url = null;
				try
				{
					url = new Java.Net.URL(purchaseURL);
				}
				catch (Java.Net.MalformedURLException e)
				{
					url = null;
				}
				// A bad URL or a signature that cannot be encoded would fail the same way on every
				// attempt, so these return false instead of retrying.
				if (url == null)
				{
					debugLog("WebApiConnection requestWebAPI() url == null. return");
					return false;
				}

				string urlSignature = null;
				try
				{
					urlSignature = Java.Net.URLEncoder.Encode(purchase.Signature, "UTF-8");
				}
				catch (Java.IO.UnsupportedEncodingException e)
				{
					urlSignature = null;
				}
				if (urlSignature == null)
				{
					debugLog("WebApiConnection requestWebAPI() urlSignature == null. return");
					return false;
				}

				JSONObject jObject = null;
				Java.IO.OutputStreamWriter streamWriter = null;
				Java.IO.BufferedWriter bufferedWriter = null;
				Java.Net.URLConnection connection = null;

				try
				{
					connection = url.OpenConnection();
				}
				catch (Java.IO.IOException e)
				{
					debugLog("exception in openConnection");
					// Failing to open the connection moves on to the next attempt.
					continue;
				}

				bool isSuccessPostData = false;
				try
				{
					connection.DoOutput = true;

					streamWriter = new
					Java.IO.OutputStreamWriter(connection.
					OutputStream);
					bufferedWriter = new
					Java.IO.BufferedWriter(
					streamWriter);
					// Only the signature is URL-encoded; the IDs, the token and the receipt JSON
					// are written as they are.
					bufferedWriter.Write("platform_code=" + m_platform);
					bufferedWriter.Write("&distribution_code=" + m_distribution);
					bufferedWriter.Write("&garnorex_id=" + m_garnorexID);
					bufferedWriter.Write("&garnorex_token=" + m_garnorexToken);
					bufferedWriter.Write("&signature=" + urlSignature);
					bufferedWriter.Write("&receipt_data=" + purchase.OriginalJson);

					isSuccessPostData = true;
				}
				catch (Java.IO.IOException e)
				{
					debugLog("WebApiConnection requestWebAPI() exception 100");
				}
				finally
				{
					if (bufferedWriter != null)
					{
						try
						{
							bufferedWriter.Close();
						}
						catch (Java.IO.IOException e)
						{
							e.PrintStackTrace();
						}
						bufferedWriter = null;
					}
					if (streamWriter != null)
					{
						try
						{
							streamWriter.Close();
						}
						catch (Java.IO.IOException e)
						{
							e.PrintStackTrace();
						}
						streamWriter = null;
					}
				}

				// If writing the body failed, the else branch starts the next attempt. If reading
				// the response fails below, the inner flag stays false and the loop also moves on.
				if (isSuccessPostData)
				{
					isSuccessPostData = false;

					Java.IO.InputStreamReader streamReader = null;
					Java.IO.BufferedReader bufferedReader = null;
					Java.Lang.StringBuffer response = new Java.Lang.StringBuffer();

					try
					{
						streamReader = new
						Java.IO.InputStreamReader(
						connection.InputStream);
						bufferedReader = new
						Java.IO.BufferedReader(
						streamReader);
						string line;
						while ((line = bufferedReader.ReadLine()) != null)
						{
							response.Append(
							line);
						}
						isSuccessPostData = true;
					}
					catch (Java.IO.IOException e)
					{
						e.PrintStackTrace();
					}
					finally
					{
						if (bufferedReader != null)
						{
							try
							{
								bufferedReader.Close();
							}
							catch (Java.IO.IOException e)
							{
								e.PrintStackTrace();
							}
							bufferedReader = null;
						}
						if (streamReader != null)
						{
							try
							{
								streamReader.Close();
							}
							catch (Java.IO.IOException e)
							{
								e.PrintStackTrace();
							}
							streamReader = null;
						}
						((Java.Net.HttpURLConnection)connection).
						Disconnect();
					}

					if (isSuccessPostData)
					{
						debugLog("response.toString()=" + response.ToString());
						try
						{
							jObject = new JSONObject(response.ToString());
						}
						catch (JSONException e)
						{
							// An answer that is not JSON, or has no receipt_result_code, ends the
							// loop with break, so the method returns false without further
							// attempts.
							break;
						}

						int receipt_result_code = 0;
						try
						{
							receipt_result_code = jObject.GetInt("receipt_result_code");
						}
						catch (JSONException e)
						{
							debugLog("WebApiConnection requestWebAPI() exception in jObject.getInt");
							break;
						}

						JSONArray receipt_result = jObject.OptJSONArray("receipt_result");
						int jsonArrayCount = 0;
						debugLog("WebApiConnection requestWebAPI() receipt_result_code=" + receipt_result_code);
						// Code 10001 fails, code 0 checks each receipt entry, and 20001 or any
						// other code is taken as success.
						switch (receipt_result_code)
						{
							case RECEIPT_RESULT_CODE_ERROR_UNKNOWN:
								return false;

							case RECEIPT_RESULT_CODE_SUCCESS:

								if (receipt_result != null)
								{
									jsonArrayCount = receipt_result.Length();
								}
								// Entries that are not objects or that lack result_code are
								// skipped. If receipt_result is missing or empty, the loop does
								// nothing and the method returns true with outArray untouched.
								for (int count = 0; count < jsonArrayCount; count++)
								{
									JSONObject jsonElement = receipt_result.OptJSONObject(count);
									if (jsonElement != null)
									{
										int result_code = 0;
										try
										{
											result_code = jsonElement.GetInt("result_code");
										}
										catch (JSONException e)
										{
											continue;
										}

										// Rewritten for each entry, so after the loop it holds the
										// codes of the last entry checked. Slot 0 is set to 1 to
										// show that an entry was found.
										outArray[0] = 1;
										outArray[1] = receipt_result_code;
										outArray[2] = result_code;

										// Codes 10001, 10002 and 20002 to 20004 return false at
										// once. The others, including success and the
										// already-registered or canceled codes, fall through to
										// the next entry. For example, entries with result codes 0
										// then 40001 give true with outArray {1, 0, 40001}.
										switch (result_code)
										{
											case RESULT_CODE_SUCCESS:
												//1レシート確認成功
												JSONArray optionarg = new JSONArray();
												try
												{
													optionarg.Put(0, jObject);
												}
												catch (JSONException e)
												{
													e.PrintStackTrace();
												}
												break;

											case RESULT_CODE_DISABLE_GARNOREX_ID:
											case RESULT_CODE_NOTREGISTERED_GARNOREXID:
											case RESULT_CODE_NOTFOUND_RECEIPT:
												//ユーザIDがおかしい or アソビモIDではない or 指定したレシートがない場合は、直ダメ
												break;

											case RESULT_CODE_ALREADY_REGISTERED_RECEIPT:
											case RESULT_CODE_ALREADY_REGISTERED_COURSE:
											case RESULT_CODE_ALREADY_CANCELED:
												//既に登録済みかキャンセル済みならば、OK
												break;

											case RESULT_CODE_UNKNOWN:
											case RESULT_CODE_DISABLE_USER:
												return false;

											case RESULT_CODE_ERROR_REGIST_RECEIPT:
											case RESULT_CODE_ERROR_REGIST_COURSE:
											case RESULT_CODE_ERROR_REGIST_COIN:
												return false;
										}
									}
								}
								return true;

							case RECEIPT_RESULT_CODE_ERROR_RECEIPT:
							default:
								return true;
						}
					}

				}
				else
				{
					continue;
				}

			}
			debugLog("WebApiConnection requestWebAPI() return false");
			// リトライ終了。
			return false;
		}

		private void debugLog(string argStr)
		{
		}
	}
}
