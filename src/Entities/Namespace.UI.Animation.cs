/// <summary>
/// Namespace that src imports with using but takes no type from; this marker only makes it exist.
/// </summary>
namespace UI.Animation
{
	internal class NamespaceMarker_UI_Animation
	{
	}
}
