using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One chat balloon of the group talk (Baloons): holds its message and the index of the talk line
/// it shows; when another member speaks, the older balloons are faded.
/// </summary>
public class BallonObject : MonoBehaviour {

	public Text		MessageText;
	public int		TalkIndex;

	/// <summary>Alpha of a balloon's text once another member has spoken.</summary>
	const float FADED_ALPHA = 0.5f;

	public void Set(string message, int index) {
		MessageText.text = message;
		MessageText.color = new Color(MessageText.color.r, MessageText.color.g, MessageText.color.b, 1f);
		TalkIndex = index;
	}

	public void TextAlfa() {
		MessageText.color = new Color(MessageText.color.r, MessageText.color.g, MessageText.color.b, FADED_ALPHA);
	}
}
