// Stand-in for the MiniJSON plug-in: src imports its namespace (SocketIOManager.cs) and uses nothing in it.
namespace MiniJSON
{
	internal static class NamespaceMarker
	{
	}
}
