/// <summary>
/// Namespace that src imports with using but takes no type from; this marker only makes it exist.
/// </summary>
namespace Init
{
	internal class NamespaceMarker_Init
	{
	}
}
