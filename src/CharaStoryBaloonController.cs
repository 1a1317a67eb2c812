using UnityEngine;

/// <summary>
/// The character-story balloon: the story balloon reporting its typing to the character-story
/// player of the scene (CharaEpisodeController in CharaStory, KareStoryController in KareStory).
/// </summary>
public class CharaStoryBaloonController : StoryBaloonController {

	protected override void SetReading(bool isReading) {
		CharaEpisodeController episodePlayer = FindObjectOfType<CharaEpisodeController>();
		if (episodePlayer != null) {
			episodePlayer.IsReading = isReading;
		}
		KareStoryController karePlayer = FindObjectOfType<KareStoryController>();
		if (karePlayer != null) {
			karePlayer.IsReading = isReading;
		}
	}
}
