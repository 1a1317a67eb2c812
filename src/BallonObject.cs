using System.Collections;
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

	/// <summary>Seconds a new balloon shows before it reports itself finished.</summary>
	const float SHOW_SECONDS = 1f;

	/// <summary>Set on the template before it is cloned, so only the clones report.</summary>
	[SerializeField]
	bool isSet;

	public void Set(string message, int index) {
		MessageText.text = message;
		MessageText.color = new Color(MessageText.color.r, MessageText.color.g, MessageText.color.b, 1f);
		TalkIndex = index;
		isSet = true;
	}

	/// <summary>
	/// A balloon cloned from a filled template tells Baloons when it has been shown, as CharacterStamp does for a stamp.
	/// </summary>
	IEnumerator Start() {
		if (!isSet) {
			yield break;
		}
		yield return new WaitForSeconds(SHOW_SECONDS);
		FindObjectOfType<Baloons>().FinishTalk(TalkIndex);
	}

	public void TextAlfa() {
		MessageText.color = new Color(MessageText.color.r, MessageText.color.g, MessageText.color.b, FADED_ALPHA);
	}
}
