/*
 * Fetches the list of assets from the server, downloads each listed asset bundle one after
 * another, shows progress while it runs, and then picks the next scene. Start either skips
 * straight to the scene choice, when the static flag shows the download already ran, or calls
 * GetData. On success GetData stores the list and starts the DownloadAssets coroutine, which first
 * counts every non-empty entry and then loads the bundles one at a time, waiting on isDownloading.
 * DownloadFinished clears that flag and lowers the remaining count. Update polls the shared flags
 * each frame to draw progress and to change scene exactly once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataDownloader : MonoBehaviour {
	// DL 済フラグ。ここが true の場合はスタートが押されてきているので、
	// DL 処理をスキップして Mypage へ遷移する。
	public static bool isFinishDL = false;
	// ダウンロード個数
	private int needAssetBundleCount = 0;
	// ダウンロードトータルの数
	private int totalAssetBundleCount = 0;
	// DL ロジックが処理中であるか
	private bool isDownloading = false;
	// AssetBundle 取得が終わって遷移できるかどうか
	private bool canLoad = false;
	// シーン遷移を一度だけにするためのフラグ
	private bool hasLoadScene = false;
	// AssetBundle 全ての ダウンロードが終わったかどうか
	private bool hasFinishedDownload = false;

	private CachingLoadAssetBundle cachingLoadAssetBundle;

	private Api.DownloadAPI downloadAPI;
	private Api.UserStatusAPI UserStatusAPI;
	private Downloads downloads;

	/// <summary>
	/// The API and caching helpers are added as components on this same GameObject, so they exist
	/// before Start runs.
	/// </summary>
	void Awake(){
		UserStatusAPI    = gameObject.AddComponent<Api.UserStatusAPI>();
		downloadAPI      = gameObject.AddComponent <Api.DownloadAPI>();
		cachingLoadAssetBundle = gameObject.AddComponent <CachingLoadAssetBundle>();
	}

	void Start () {
		if (isFinishDL) {
			hasFinishedDownload = true;
		} else {
			GetData();
		}
	}

	/// <summary>
	/// The progress display is shown before the request goes out; on failure only the network error
	/// dialog appears, and no download is retried here.
	/// </summary>
	private void GetData(){
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowProgress();

		downloadAPI.RequestAll(delegate(bool isSuccess, Downloads _downloads) {
			if(isSuccess){
				downloads = _downloads;
				canLoad = true;
				StartCoroutine("DownloadAssets");
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		});
	}

	void Update() {
		// 全てのダウンロードが終わったら次のシーンへ
		if (hasFinishedDownload && !hasLoadScene) {
			// hasLoadScene is set first so this block runs only once while Update keeps firing
			// during the fade; isFinishDL lets a later Start skip the whole download.
			hasLoadScene = true;
			isFinishDL = true;
			// A tutorial value of 4 or more goes to LoginBonus when a bonus can be claimed and to
			// Mypage otherwise; lower values take the tutorial route in LoadNextScene.
			if(int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4")){
				if(SingletonMonoBehaviour<UserStatusManager>.Instance.CheckCanGetLoginBonus()){
					SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("LoginBonus");
				} else {
					SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Mypage");
				}
			} else {
				// チュートリアル強制遷移
				LoadNextScene();
			}
			return;
		}

		// needAssetBundleCountは引かれるが、totalAssetBundleをくわないため
		// トータルケイスの数から引くことでパーセント計算する
		if (canLoad) {
			// For example, with 5 bundles in total and 3 still needed, cnt is 2, progress is 0.4
			// and the label reads "2/5".
			int cnt = totalAssetBundleCount - needAssetBundleCount;
			float progress = (float)cnt / (float)totalAssetBundleCount;
			SingletonMonoBehaviour<LoadingManager>.Instance.SetProgress(progress, cnt +"/"+ totalAssetBundleCount);
		}
	}

	/// <summary>
	/// Asks the server to update the login bonus; on success it uses the same tutorial routing as
	/// LoadNextScene, and the mini loading indicator is hidden whether the call succeeds or fails.
	/// </summary>
	private void UpdateUserStatus(){
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();

		UserStatusAPI.UpdateLoginBonus(delegate (bool isSuccess, UserStatus us) {
			if(isSuccess){
				for(int i=0; i<us.t_login_bonus.Length; i++){
					if(int.Parse(us.t_login_bonus[i].need_days) >= 1 && us.t_login_bonus[i].has_get.Equals("1")){
						break;
					}
				}
				LoadNextScene();
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
		});
	}

	/// <summary>
	/// Tutorial values "1" and "3" both lead to GroupTalk, and any other value leads to Mypage.
	/// </summary>
	private void LoadNextScene(){
		if (SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish().Equals("1")) {
			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("GroupTalk");
		} else if(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish().Equals("3")){
			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("GroupTalk");
		} else {
			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Mypage");
		}
	}

	private IEnumerator DownloadAssets(){
		// The counting pass must finish before any load starts, because DownloadFinished
		// decrements needAssetBundleCount. Avatars are counted twice, once for the file and once
		// for the parts file, and a null event list counts nothing.
		for (int i = 0; i < downloads.bgms.Length; i++) {
			Debug.Log(downloads.bgms[i].file_name);
			if (StringUtil.isNotNullOrNotEmpty(downloads.bgms [i].file_name)) {
				needAssetBundleCount += 1;
				totalAssetBundleCount += 1;
			}
		}
		for (int i = 0; i < downloads.avatars.Length; i++) {
			Debug.Log(downloads.avatars[i].file_name);
			if (StringUtil.isNotNullOrNotEmpty(downloads.avatars [i].file_name)) {
				needAssetBundleCount += 1;
				totalAssetBundleCount += 1;
			}
		}
		for (int i = 0; i < downloads.avatars.Length; i++) {
			if (StringUtil.isNotNullOrNotEmpty(downloads.avatars [i].parts_file)) {
				needAssetBundleCount += 1;
				totalAssetBundleCount += 1;
			}
		}
		for (int i = 0; i < downloads.profiles.Length; i++) {
			if (StringUtil.isNotNullOrNotEmpty(downloads.profiles [i].file_name)) {
				needAssetBundleCount += 1;
				totalAssetBundleCount += 1;
			}
		}
		if (downloads.event_master_ids != null) {
			for (int i = 0; i < downloads.event_master_ids.Length; i++) {
				if (StringUtil.isNotNullOrNotEmpty (downloads.event_master_ids [i].event_master_id)) {
					needAssetBundleCount += 1;
					totalAssetBundleCount += 1;
				}
			}
		}

		// With nothing to fetch, the scene change is flagged here, because no DownloadFinished
		// call will ever do it.
		if (needAssetBundleCount <= 0) {
			hasFinishedDownload = true;
		}

		// Each avatar bundle is requested with its file name as the cache key and its parsed
		// version string. The loop yields until the callback clears isDownloading, so only one
		// request runs at a time.
		for (int i = 0; i < downloads.avatars.Length; i++) {
			isDownloading = true;
			if (StringUtil.isNotNullOrNotEmpty (downloads.avatars [i].file_name)) {
				cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/item/avatar/assetbundle/"+downloads.avatars [i].file_name, downloads.avatars [i].file_name, int.Parse(downloads.avatars [i].version), delegate(bool isSuccess, AssetBundle bundle) {
					if (isSuccess) {
						DownloadFinished ();
						bundle = null;
					} else {
						DownloadFinished ();
					}
				});
			}else{
				// An empty name was not counted, so only the wait flag is cleared to keep the loop moving.
				isDownloading = false;
			}
			while(isDownloading) {
				yield return null;
			}
		}

		// Parts bundles sit under a path segment taken from the avatar's type_name.
		for (int i = 0; i < downloads.avatars.Length; i++) {
			isDownloading = true;
			if (StringUtil.isNotNullOrNotEmpty (downloads.avatars [i].parts_file)) {
				cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/item/parts/"+downloads.avatars [i].type_name+"/"+downloads.avatars [i].parts_file, downloads.avatars [i].parts_file, int.Parse(downloads.avatars [i].version), delegate(bool isSuccess, AssetBundle bundle) {
					if (isSuccess) {
						DownloadFinished ();
						bundle = null;
					} else {
						DownloadFinished ();
					}
				});
			}else{
				isDownloading = false;
			}
			while(isDownloading) {
				yield return null;
			}
		}

		// story
		for (int i = 0; i < downloads.profiles.Length; i++) {
			isDownloading = true;
			if (StringUtil.isNotNullOrNotEmpty (downloads.profiles [i].file_name)) {
				// Story and BGM bundles always use cache version 1.
				cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/story/"+downloads.profiles [i].file_name, downloads.profiles [i].file_name, 1, delegate(bool isSuccess, AssetBundle bundle) {
					if (isSuccess) {
						DownloadFinished ();
						bundle = null;
					} else {
						DownloadFinished ();
					}
				});
			}else{
				isDownloading = false;
			}
			while(isDownloading) {
				yield return null;
			}
		}

		// BGM
		for (int i = 0; i < downloads.bgms.Length; i++) {
			isDownloading = true;
			if (StringUtil.isNotNullOrNotEmpty (downloads.bgms [i].file_name)) {
				cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/bgm/"+downloads.bgms [i].file_name, downloads.bgms [i].file_name, 1, delegate(bool isSuccess, AssetBundle bundle) {
					if (isSuccess) {
						DownloadFinished ();
						bundle = null;
					} else {
						DownloadFinished ();
					}
				});
			}else{
				isDownloading = false;
			}
			while(isDownloading) {
				yield return null;
			}
		}

		// Event
		if (downloads.event_master_ids != null) {
			for (int i = 0; i < downloads.event_master_ids.Length; i++) {
				isDownloading = true;
				if (StringUtil.isNotNullOrNotEmpty (downloads.event_master_ids [i].event_master_id)) {
					string fileName = downloads.event_master_ids [i].event_master_id;
					// The event id is both the file name and the last URL segment, and the prefix
					// comes from the caching helper.
					string url = cachingLoadAssetBundle.GetEventTalkBgUrl(fileName, downloads.event_master_ids [i].event_master_id) + fileName;
					cachingLoadAssetBundle.LoadAssetBundle(url, fileName, 1, delegate(bool isSuccess, AssetBundle bundle) {
						if (isSuccess) {
							DownloadFinished ();
							bundle = null;
						} else {
							DownloadFinished ();
						}
					});
				}else{
					isDownloading = false;
				}
				while(isDownloading) {
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// Every load callback calls this on success and on failure alike, so a failed bundle still
	/// counts as done and cannot stall the scene change.
	/// </summary>
	private void DownloadFinished() {
		isDownloading = false;
		needAssetBundleCount--;
		if (needAssetBundleCount <= 0) {
			hasFinishedDownload = true;
		}
	}

}
