// Stand-in for the HyphenationJpn script (Japanese line breaking for a UI Text): not the script.
using UnityEngine;

/// <summary>
/// The script breaks a text into lines that fit the Text's width by measuring each character in
/// its font. Nothing is measured or drawn here, so the text is given back as it is, with its own
/// line breaks.
/// </summary>
public class HyphenationJpn : MonoBehaviour
{
	public string doHyphenationJpn(string text)
	{
		return text;
	}
}
