/*
 * Holds one shared record of device details that SetDeviceData fills from Unity's SystemInfo,
 * Screen and Application, ClearData blanks to empty strings, and toJSON serializes with Json.NET.
 */
namespace CommonLib
{
	using Newtonsoft.Json;
	using UnityEngine;

	public class DeviceData
	{
		private static DeviceData instance = new DeviceData();

		public static DeviceData Instance
		{
			get { return instance; }
		}

		public string deviceId { get; set; }
		public string model { get; set; }
		public string manufacturer { get; set; }
		public string os { get; set; }
		public string osVersion { get; set; }
		public string screenSize { get; set; }

		public string toJSON()
		{
			return JsonConvert.SerializeObject(this);
		}

		public void ClearData()
		{
			deviceId = "";
			model = "";
			manufacturer = "";
			os = "";
			osVersion = "";
			screenSize = "";
		}

		public void SetDeviceData()
		{
			deviceId = SystemInfo.deviceUniqueIdentifier;
			model = SystemInfo.deviceModel;
			manufacturer = SystemInfo.deviceModel;
			osVersion = SystemInfo.operatingSystem;
			// Width comes first, so a 1080 by 1920 screen gives "1080x1920".
			screenSize = Screen.width + "x" + Screen.height;
			// Only Android and iPhone players get their own name; the editor and every other
			// platform report Desktop.
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					os = "Android";
					break;
				case RuntimePlatform.IPhonePlayer:
					os = "iOS";
					break;
				default:
					os = "Desktop";
					break;
			}
		}
	}
}
