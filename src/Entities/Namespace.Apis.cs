/// <summary>
/// Namespace that src imports with using but takes no type from; this marker only makes it exist.
/// </summary>
namespace Apis
{
	internal class NamespaceMarker_Apis
	{
	}
}
