namespace CommonLib.Tests
{
	using UnityEngine;
	using Xunit;

	public class DeviceDataTests
	{
		[Fact]
		public void SetDeviceDataNamesTheOsByPlatformAndClearDataEmptiesIt()
		{
			Screen.width = 1080;
			Screen.height = 1920;
			RuntimePlatform desktop = Application.platform;
			// Application.platform is shared by every test, so the finally puts back the desktop
			// default even when an assertion fails.
			try
			{
				Application.platform = RuntimePlatform.Android;
				DeviceData.Instance.SetDeviceData();
				Assert.Equal("Android", DeviceData.Instance.os);
				Application.platform = RuntimePlatform.IPhonePlayer;
				DeviceData.Instance.SetDeviceData();
				Assert.Equal("iOS", DeviceData.Instance.os);
			}
			finally
			{
				Application.platform = desktop;
			}
			// Back on LinuxPlayer, which is neither Android nor iPhone, os reads "Desktop"; the
			// size is width x height, here 1080x1920.
			DeviceData.Instance.SetDeviceData();
			Assert.Equal("Desktop", DeviceData.Instance.os);
			Assert.Equal("1080x1920", DeviceData.Instance.screenSize);
			Assert.Contains("\"screenSize\":\"1080x1920\"", DeviceData.Instance.toJSON());
			Assert.Contains("\"os\":\"Desktop\"", DeviceData.Instance.toJSON());

			DeviceData.Instance.ClearData();
			Assert.Equal("", DeviceData.Instance.os);
			Assert.Equal("", DeviceData.Instance.deviceId);
			Assert.Equal("", DeviceData.Instance.screenSize);
		}
	}
}
