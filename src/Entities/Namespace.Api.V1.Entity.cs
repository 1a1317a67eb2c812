/// <summary>
/// Namespace that src imports with using but takes no type from; this marker only makes it exist.
/// </summary>
namespace Api.V1.Entity
{
	internal class NamespaceMarker_Api_V1_Entity
	{
	}
}
