using UnityEngine;

/// <summary>
/// Reads taps for the scene (the tap effect sits on the same object).
/// </summary>
public class InputManager : SingletonMonoBehaviour<InputManager> {

	/// <summary>
	/// True on the frame the screen is tapped.
	/// </summary>
	public bool Clicked() {
		return Input.GetMouseButtonDown(0);
	}

	/// <summary>
	/// The tap position in screen coordinates.
	/// </summary>
	public Vector3 GetCursorPosition() {
		return Input.mousePosition;
	}
}
