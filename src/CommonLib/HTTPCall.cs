/*
 * Posts a dictionary as a JSON body to a URL and passes the reply text to an optional callback,
 * through a MonoBehaviour whose instance is published in Awake and cleared in OnDestroy.
 */
namespace CommonLib
{
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Text;
	using Newtonsoft.Json;
	using UnityEngine;

	public class HTTPCall : MonoBehaviour
	{
		private static HTTPCall instance;

		/// <summary>
		/// Null until a component has awoken, and null again after it is destroyed.
		/// </summary>
		public static HTTPCall Instance
		{
			get { return instance; }
		}

		private void Awake()
		{
			instance = this;
		}

		private void OnDestroy()
		{
			instance = null;
		}

		public void MakeHTTPCall(Dictionary<string, object> data, string urlPath, CommonUtils.GenericCallbackWithData httpCallback = null)
		{
			try
			{
				string requestJson = JsonConvert.SerializeObject(data);
				// UploadData blocks the calling thread until the reply arrives; failures,
				// including error status codes, end in the catch, and the callback is not called.
				using (WebClient client = new WebClient())
				{
					client.Headers.Add("content-type", "application/json");
					// The body is written and the reply read as UTF-8, as CommonUtils does.
					string response = Encoding.UTF8.GetString(client.UploadData(urlPath, "POST", Encoding.UTF8.GetBytes(requestJson)));
					if (httpCallback != null)
					{
						httpCallback(response);
					}
				}
			}
			catch (Exception e)
			{
				Debug.Log("HTTP Exception : " + e.Message);
			}
		}
	}
}
