using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches what a character story shows before it starts: backgrounds, characters and the "empty"
/// slots as sprites, and voices, handed to CharaEpisodeController, which starts the story once
/// AssetsDownloadFinished is called.
/// </summary>
public class CharaStoryAssetsDownloader : StoryAssetsDownloaderBase
{
	public void DownloadStart(CharaStory storys)
	{
		StartCoroutine(Download(storys));
	}

	private IEnumerator Download(CharaStory storys)
	{
		List<string> sprites = new List<string>(EMPTY_MARKERS);
		List<string> voices = new List<string>();
		for (int i = 0; i < storys.story.Length; i++) {
			AddName(sprites, storys.story[i].background);
			AddName(sprites, storys.story[i].chara);
			AddName(sprites, storys.story[i].chara2);
			AddName(voices, storys.story[i].voice);
		}

		CharaEpisodeController controller = SingletonMonoBehaviour<CharaEpisodeController>.Instance;

		foreach (string name in sprites) {
			yield return StartCoroutine(LoadSprite(name, (sp) => controller.AddSpriteDict(name, Named(sp, name))));
		}
		foreach (string name in voices) {
			yield return StartCoroutine(LoadAudioClip(name, (clip) => controller.AddAudioClipDict(name, clip)));
		}

		controller.AssetsDownloadFinished();
	}
}
