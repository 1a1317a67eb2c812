// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>A list of listeners.</summary>
	public abstract class UnityEventBase
	{
		internal readonly List<UnityAction> listeners = new List<UnityAction>();

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		/// <summary>Calls the listeners in the order they were added.</summary>
		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray())
			{
				a();
			}
		}
	}
}
