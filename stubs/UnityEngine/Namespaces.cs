// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
// Namespaces that src imports but uses nothing from.

namespace UnityEngine.Networking
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Rendering
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Profiling
{
	internal static class NamespaceMarker
	{
	}
}
