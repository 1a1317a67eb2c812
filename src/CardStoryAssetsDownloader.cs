using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches what a card story shows before it starts: backgrounds, characters and voices, handed to
/// CardStoryController, which starts the story once AssetsDownloadFinished is called.
/// </summary>
public class CardStoryAssetsDownloader : StoryAssetsDownloaderBase
{
	public void DownloadStart(CardStory storys)
	{
		StartCoroutine(Download(storys));
	}

	/// <summary>
	/// Character bundles stay loaded in the controller (it takes each sprite when shown and unloads
	/// them in ClearAllDict); backgrounds and the "empty" slots are sprites, as GetCharaDict looks
	/// the empty ones up in the sprites.
	/// </summary>
	private IEnumerator Download(CardStory storys)
	{
		List<string> sprites = new List<string>(EMPTY_MARKERS);
		List<string> charas = new List<string>();
		List<string> voices = new List<string>();
		for (int i = 0; i < storys.story.Length; i++) {
			AddName(sprites, storys.story[i].background);
			AddName(charas, storys.story[i].chara);
			AddName(charas, storys.story[i].chara2);
			AddName(voices, storys.story[i].voice);
		}

		CardStoryController controller = SingletonMonoBehaviour<CardStoryController>.Instance;

		foreach (string name in sprites) {
			yield return StartCoroutine(LoadSprite(name, (sp) => controller.AddSpriteDict(name, Named(sp, name))));
		}
		foreach (string name in charas) {
			if (!sprites.Contains(name)) {
				yield return StartCoroutine(LoadBundle(name, (bundle) => controller.AddCharaDict(name, bundle)));
			}
		}
		foreach (string name in voices) {
			yield return StartCoroutine(LoadAudioClip(name, (clip) => controller.AddAudioClipDict(name, clip)));
		}

		controller.AssetsDownloadFinished();
	}
}
