// Stand-in for Unity's Screen (Unity is the host and is not rebuilt): the size the device
// reports, set by the caller of the stand-in; 0 when there is no screen.

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
	}
}
