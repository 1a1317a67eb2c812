using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches what a main story (StoryController) or a kare story (KareStoryController) shows before
/// it starts: backgrounds, characters, voices, and the three "empty" marker sprites the character
/// areas compare names against; the player starts once AssetsDownloadFinished is called.
/// </summary>
public class StoryAssetsDownloader : StoryAssetsDownloaderBase
{
	static readonly string[] EMPTY_MARKERS = { "empty", "empty_left", "empty_right" };

	public void DownloadStart(Storys storys)
	{
		StartCoroutine(Download(storys));
	}

	public void DownloadStart(CharaStory storys)
	{
		StartCoroutine(Download(storys));
	}

	private IEnumerator Download(Storys storys)
	{
		List<string> sprites = new List<string>(EMPTY_MARKERS);
		List<string> voices = new List<string>();
		for (int i = 0; i < storys.story.Length; i++) {
			AddName(sprites, storys.story[i].background);
			AddName(sprites, storys.story[i].chara);
			AddName(sprites, storys.story[i].chara2);
			AddName(voices, storys.story[i].voice);
		}
		if (storys.voice != null) {
			for (int i = 0; i < storys.voice.Length; i++) {
				AddName(voices, storys.voice[i].voice);
			}
		}

		StoryController controller = SingletonMonoBehaviour<StoryController>.Instance;
		foreach (string name in sprites) {
			yield return StartCoroutine(LoadSprite(name, (sp) => controller.AddSpriteDict(name, Named(sp, name))));
		}
		foreach (string name in voices) {
			yield return StartCoroutine(LoadAudioClip(name, (clip) => controller.AddAudioClipDict(name, clip)));
		}
		controller.AssetsDownloadFinished();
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

		KareStoryController controller = SingletonMonoBehaviour<KareStoryController>.Instance;
		foreach (string name in sprites) {
			yield return StartCoroutine(LoadSprite(name, (sp) => controller.AddSpriteDict(name, Named(sp, name))));
		}
		foreach (string name in voices) {
			yield return StartCoroutine(LoadAudioClip(name, (clip) => controller.AddAudioClipDict(name, clip)));
		}
		controller.AssetsDownloadFinished();
	}

	/// <summary>
	/// The character areas tell a sprite by its name (an "empty" slot, the same portrait again), so
	/// each sprite carries the file name the lines use.
	/// </summary>
	private static Sprite Named(Sprite sp, string name)
	{
		if (sp != null) {
			sp.name = name;
		}
		return sp;
	}
}
