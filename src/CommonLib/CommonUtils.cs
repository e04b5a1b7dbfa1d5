/*
 * Shared static helpers: UTF-8 conversion between strings and bytes, untyped Json.NET conversion,
 * callback delegate types, and a logging flag.
 */
namespace CommonLib
{
	using System.Text;
	using Newtonsoft.Json;

	public class CommonUtils
	{
		public static bool SHOW_SIGNAL_LOGS;

		public delegate void GenericCallback();
		public delegate void GenericCallbackWithData(object data);

		public static string byteArrayToString(byte[] data)
		{
			return Encoding.UTF8.GetString(data);
		}

		public static byte[] stringToByteArray(string data)
		{
			return Encoding.UTF8.GetBytes(data);
		}

		/// <summary>
		/// With no target type, Json.NET returns its own token objects for JSON objects and arrays,
		/// not instances of any class here.
		/// </summary>
		public static object JsonToObject(string jsonString)
		{
			return JsonConvert.DeserializeObject(jsonString);
		}

		public static string ObjectToJson(object dataObj)
		{
			return JsonConvert.SerializeObject(dataObj);
		}
	}
}
