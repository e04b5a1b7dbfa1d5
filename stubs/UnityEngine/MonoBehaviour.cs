// Stand-in for Unity's MonoBehaviour (Unity is the host and is not rebuilt): as Unity does when a
// component is added, creating one calls its Awake.

namespace UnityEngine
{
	using System.Reflection;

	public class MonoBehaviour
	{
		public MonoBehaviour()
		{
			MethodInfo awake = GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			awake?.Invoke(this, null);
		}
	}
}
