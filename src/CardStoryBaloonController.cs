using UnityEngine;

/// <summary>
/// The card-story balloon: the story balloon, whose shape also depends on whether the line has a
/// speaker, reporting its typing to CardStoryController.
/// </summary>
public class CardStoryBaloonController : StoryBaloonController {

	/// <summary>
	/// A line with no speaker (narration) keeps the shape of its id but hides the name plate.
	/// </summary>
	public void SettingBalloon(string story_balloon_id, string name) {
		SettingBalloon(story_balloon_id);
		NameBg.SetActive(StringUtil.isNotNullOrNotEmpty(name));
	}

	protected override void SetReading(bool isReading) {
		CardStoryController player = FindObjectOfType<CardStoryController>();
		if (player != null) {
			player._isReading = isReading;
		}
	}
}
