// Stand-in for Unity's Debug (Unity is the host and is not rebuilt): writes to the console.

namespace UnityEngine
{
	using System;

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine(message);
		}
	}
}
