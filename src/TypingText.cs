/*
 * Shows text in a UI Text component on the same object, either all at once with alpha raised to 1
 * after 0.3 seconds, or letter by letter in a coroutine that the caller starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TypingText : MonoBehaviour {

	private bool _isTyping = false;

	private float TypingDelay = 0.0f;
	private float TypingSpeed = 0.1f;

	public bool IsTyping {
		get {
			return _isTyping;
		}
	}

	void OnEnable () {
	}

	public void SetText (string text) {
		GetComponent<Text> ().text = text;
		StartCoroutine (TextTypingStart (text));
	}
	
	public IEnumerator TextTypingStart(string text) {

		yield return new WaitForSeconds (0.3f);
		GetComponent<Text>().color = new Color(GetComponent<Text>().color.r,GetComponent<Text>().color.g,GetComponent<Text>().color.b,1f);
	}
	
	public IEnumerator TextTypingStartNonDelay(string text) {
		
		if (!_isTyping)
		{
			
			_isTyping = true;
			GetComponent<Text>().text = string.Empty;
			
			// i runs up to and including text.Length, so the last step shows the whole string:
			// "abc" shows "", "a", "ab", "abc", 0.1 seconds apart.
			for (int i = 0; i <= text.Length; i++)
			{
				GetComponent<Text>().text = text.Substring(0, i);
				yield return new WaitForSeconds(TypingSpeed);
			}
			_isTyping = false;
		}
		else
		{
			_isTyping = false;
			GetComponent<Text>().text = text;
		}
		
		
	}
}
