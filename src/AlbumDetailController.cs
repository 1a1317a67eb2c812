/*
 * Shows one album still with its story text and lets taps play the story's voice clips in turn.
 * DownloadAlbumDetailData fetches the image, then the story range for the still, then starts
 * DownloadVoiceAssets, which loads each voice asset bundle and counts them down. At zero,
 * OnFinishedDownload hides the loading indicator and SetAssetsToObject writes the story text and
 * calls back into MypagePopupController. OnEnable must run before a download, since it creates the
 * request and bundle-loading components.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class AlbumDetailController : MonoBehaviour {

	public Image StillImg;
	public GameObject UI;
	public Text EpisodeText;
	public Text StoryText;

	/// <summary>
	/// Counts voice bundles still pending; it is decremented only in successful load callbacks, and
	/// reaching zero starts OnFinishedDownload.
	/// </summary>
	int needAssetBundleCount = 0;
	int totalAssetBundleCount = 0;

	/// <summary>
	/// Filled in story order by DownloadVoiceAssets and read by OnClickScreenBtn; it and PlayCount
	/// are reset only in OnEnable.
	/// </summary>
	public List<string> VoiceClipList;
	public int PlayCount;
	public bool isEvent;

	CachingLoadAssetBundle cachingLoadAssetBundle;
	Api.ResRequest resRequest;
	Api.TStoryAPI tStoryAPI;
	Storys storys;

	void OnEnable () {
		if (resRequest == null) {
			resRequest = gameObject.AddComponent<Api.ResRequest> ();
		}
		if (cachingLoadAssetBundle == null) {
			cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle> ();
		}
		VoiceClipList = new List<string> ();
		PlayCount = 0;
	}

	//ダウンロード用の関数群----------------------------------
	//アルバム・詳細用ファイルのダウンロード
	public void DownloadAlbumDetailData (TStill still) {
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading ();
		isEvent = false;
		string fileName = still.file_name + ".png";
		//リクエスト投げる用意
		if (tStoryAPI == null) {
			tStoryAPI = gameObject.AddComponent<Api.TStoryAPI> ();
		}
		//ダウンロードリクエストを投げる前に先に投げておく
		resRequest.GetAlbumImage (fileName, (isSuccess, sp) => {
			if (isSuccess) {
				//ダウンロード完了
				StillImg.sprite = sp;
				sp = null;
				// The story request starts only after the image has arrived, so a failed image
				// load shows the network error dialog and requests neither story nor voices.
				tStoryAPI.RequestStillStory(still.start_story_id, still.end_story_id, (isStoryReqSuccess, _storys) => {
					if(isStoryReqSuccess){
						storys = _storys;
						StartCoroutine (DownloadVoiceAssets ());
					} else {
						FindObjectOfType<PopupManager> ().ShowNetWorkErrDialog ();
					}
				});
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
			}
		});
	}

	//ボイスのアセットバンドルの取得
	IEnumerator DownloadVoiceAssets () {
		// Entries with a non-null voice are counted before any load starts, so the target is known
		// before a callback can decrement it; four entries with two voices give a count of 2, and
		// the second successful callback finishes.
		needAssetBundleCount = 0;
		totalAssetBundleCount = 0;
		if (storys.voice.Length > 0) {
			for (int i = 0; i < storys.voice.Length; i++) {
				if (storys.voice [i].voice != null) {
					needAssetBundleCount++;
					totalAssetBundleCount++;
				}
			}
			// Entries exist but none carry a voice, so no load callback would ever reach zero;
			// finish directly instead.
			if (needAssetBundleCount == 0) {
				OnFinishedDownload ();
			}
			for (int i = 0; i < storys.voice.Length; i++) {
				//ボイスのアセットバンドルを取得
				if (storys.voice [i].voice != null) {
					VoiceClipList.Add (storys.voice [i].voice);
					cachingLoadAssetBundle.LoadAssetBundle ("https://game-server.example/assets/voice/" + storys.voice [i].voice, storys.voice [i].voice, 1, (isSuccess, bundle) => {
						if (isSuccess) {
							needAssetBundleCount--;
							if (needAssetBundleCount == 0) {
								OnFinishedDownload();
							}
							bundle = null;
						}
					});
				}
			}
		} else {
			OnFinishedDownload ();
		}
		yield return null;
	}

	void OnFinishedDownload() {
		SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
		SetAssetsToObject ();
	}

	//アセット等をオブジェクトにセット
	void SetAssetsToObject () {
		//テキストを削除(初期化)する
		StoryText.text = String.Empty;
		//ストーリーとボイスのセット
		for (int i = 0; i < storys.story.Length; i++) {
			// Each line becomes name, colon, message and a blank line; a fixed token in the name
			// and two bracketed tokens in the message are replaced with the player's first and
			// last names from Me.
			if (StringUtil.isNotNullOrNotEmpty (storys.story [i].name)) {
				StoryText.text = StoryText.text + storys.story[i].name.Replace("私", SingletonMonoBehaviour<Me>.Instance.getFirstName()) + ": ";
			}
			StoryText.text = StoryText.text + storys.story[i].message.Replace("【やよい】", SingletonMonoBehaviour<Me>.Instance.getFirstName ()).Replace ("【緒方】", SingletonMonoBehaviour<Me>.Instance.getLastName ());
			StoryText.text = StoryText.text + "\n\n";
		}
		//画像を表示
		StillImg.gameObject.SetActive (true);
		SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
		MypagePopupController.instance.ShowAlbumDetailCallBack ();
	}

	//ダウンロード用の関数群ここまで----------------------------------

	//クリック系
	//フルスクリーンのボタンを押した時
	public void OnClickFullScreenBtn () {
		UI.SetActive (false);
	}

	//画像をクリックした時
	public void OnClickStill () {
		UI.SetActive (true);
	}

	//閉じるをクリックした時
	public void OnClickCloseBtn () {
		gameObject.SetActive (false);
	}

	//ボイスを再生
	public void OnClickScreenBtn () {
		if (VoiceClipList.Count > 0) {
			// Wraps the play position: with three clips, PlayCount 3 goes back to 0, so the next
			// tap replays the first clip.
			if (PlayCount >= VoiceClipList.Count) {
				PlayCount = 0;
			}
			string clipName = VoiceClipList [PlayCount];
			cachingLoadAssetBundle.LoadAssetBundle ("https://game-server.example/assets/voice/" + clipName, clipName, 1, (isSuccess, bundle) => {
				if (isSuccess && bundle != null) {
					// The clip name is taken when the tap happens, so later changes to PlayCount
					// do not affect this load.
					VoicePlayer.instance.PlayVoice (bundle.LoadAsset<AudioClip> (clipName));
					// PlayCount advances only after a successful load, so taps made while a load
					// is pending request the same clip.
					PlayCount++;
				}
			});
		}
	}
}
