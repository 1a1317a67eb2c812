using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story message balloon: types a line character by character at the reading speed the
/// player chose (PlayerPrefs "speed", seconds per character), shows the speaker's name, the
/// balloon shape of the line and the end and voice icons. While a line types, the story player
/// in the scene is told so (its tap then shows the whole line). CardStoryBaloonController and
/// CharaStoryBaloonController are the same balloon for the card and character stories.
/// </summary>
public class StoryBaloonController : MonoBehaviour {

	public Text			MessageText;
	public Text			NameLabel;
	public GameObject	NameBg;
	public GameObject	RenderingEndIcon;
	public GameObject	VoiceSoundIcon;
	public Image		BalloonImage;
	/// <summary>Balloon shapes by story_balloon_id (0, 1, 2...).</summary>
	public Sprite[]		BalloonSprites;

	Coroutine			reading;

	/// <summary>
	/// Starts typing text; a line already typing is replaced.
	/// </summary>
	public void MessageReading(string text) {
		MessageRenderingStop();
		MessageText.text = string.Empty;
		SetReading(true);
		reading = StartCoroutine(TypeText(text ?? string.Empty));
	}

	IEnumerator TypeText(string text) {
		float speed = PlayerPrefs.GetFloat("speed");
		for (int i = 1; i <= text.Length; i++) {
			MessageText.text = text.Substring(0, i);
			yield return new WaitForSeconds(speed);
		}
		reading = null;
		SetReading(false);
	}

	/// <summary>
	/// Stops the typing where it is; MessageAllRendering then shows the whole line.
	/// </summary>
	public void MessageRenderingStop() {
		if (reading != null) {
			StopCoroutine(reading);
			reading = null;
		}
	}

	public void MessageAllRendering(string text) {
		MessageRenderingStop();
		MessageText.text = text ?? string.Empty;
		SetReading(false);
	}

	public void MessageReset() {
		MessageRenderingStop();
		MessageText.text = string.Empty;
		SetReading(false);
	}

	/// <summary>
	/// The speaker's name; "【私】" is the player. No name hides the name plate.
	/// </summary>
	public void setNameLable(string name) {
		if (StringUtil.isNotNullOrNotEmpty(name)) {
			NameLabel.text = name.Replace("【私】", SingletonMonoBehaviour<Me>.Instance.getFirstName());
			NameBg.SetActive(true);
		} else {
			NameLabel.text = string.Empty;
			NameBg.SetActive(false);
		}
	}

	/// <summary>
	/// Picks the balloon shape by its id; an id that is not a number or has no shape keeps the
	/// current one.
	/// </summary>
	public void SettingBalloon(string story_balloon_id) {
		int id;
		if (BalloonSprites != null && int.TryParse(story_balloon_id, out id) && id >= 0 && id < BalloonSprites.Length && BalloonSprites[id] != null) {
			BalloonImage.sprite = BalloonSprites[id];
		}
	}

	public void SetAcviveRenderingEndIcon(bool isActive) {
		RenderingEndIcon.SetActive(isActive);
	}

	public void SetAcviveVoiceSoundIcon(bool isActive) {
		VoiceSoundIcon.SetActive(isActive);
	}

	/// <summary>
	/// Japanese text has no spaces to break at: ASCII spaces are made non-breaking so the Text
	/// wraps a line only where it runs out of width, never at a space inside a phrase.
	/// </summary>
	public string doHyphenationJpn(string text) {
		if (text == null) {
			return string.Empty;
		}
		return text.Replace(' ', '\u00A0');
	}

	/// <summary>
	/// Tells the story player of the scene whether a line is typing.
	/// </summary>
	protected virtual void SetReading(bool isReading) {
		StoryController player = FindObjectOfType<StoryController>();
		if (player != null) {
			player._isReading = isReading;
		}
	}
}
