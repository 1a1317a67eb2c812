// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.

namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI components.</summary>
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 delta { get; set; }
	}
}
