// Stand-in for Unity's SystemInfo (Unity is the host and is not rebuilt): read from the machine
// the code runs on.

namespace UnityEngine
{
	using System;
	using System.IO;

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}

		public static string deviceModel
		{
			get { return Environment.MachineName; }
		}

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}
	}
}
