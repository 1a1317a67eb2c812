/*
 * Sets text on a sibling Text while restarting its TextAlphaSending effect, and marks the Text
 * dirty every frame until the effect reports finished so its mesh is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSending : MonoBehaviour
{
	private Text _text;
	public Text Text
	{
		get
		{
			return _text ?? (_text = GetComponent<Text>());
		}
	}

	private TextAlphaSending _textAlphaSending;
	public TextAlphaSending TextAlphaSending
	{
		get
		{
			return _textAlphaSending ?? (_textAlphaSending = GetComponent<TextAlphaSending>());
		}
	}

	public void SetText (string t)
	{
		TextAlphaSending.Initialize ();
		Text.text = t;
	}

	void Update ()
	{
		if (!TextAlphaSending.IsEnd ()) {
			Text.SetAllDirty ();
		}

	}
}
