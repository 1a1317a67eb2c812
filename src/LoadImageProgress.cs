using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads images one after another: each request waits until the previous one has answered,
/// so a long list never opens many connections at once. The download itself is Api.ResRequest's.
/// </summary>
public class LoadImageProgress : SingletonMonoBehaviour<LoadImageProgress> {

	public delegate void CallBackObjects(bool isSuccess, Sprite result);

	/// <summary>
	/// 画像の種類ごとのURL (1:アイテムサムネイル 2:アイテム 3:ガチャバナー 5:着せ替えサムネイル 6:着せ替え 7:誕生日)
	/// </summary>
	private static readonly Dictionary<int, string> URLS = new Dictionary<int, string>() {
		{ 1, "https://game.example/assets/item/itemthum/" },
		{ 2, "https://game.example/assets/item/" },
		{ 3, "https://game.example/assets/gacha/main/" },
		{ 5, "https://game.example/assets/item/avatar/itemthum/" },
		{ 6, "https://game.example/assets/item/avatar/image/" },
		{ 7, "https://game.example/assets/birthday/" },
	};

	private class ImageRequest {
		public int kind;
		public string fileName;
		public CallBackObjects callback;
	}

	private Queue<ImageRequest> requests = new Queue<ImageRequest>();
	private bool isRunning = false;
	private Api.ResRequest resRequest;

	protected override void Awake() {
		base.Awake();
		resRequest = gameObject.AddComponent<Api.ResRequest>();
	}

	/// <summary>
	/// Queues the image fileName (without ".png") of the given kind. An unknown kind answers false.
	/// </summary>
	public void ContinueRequest(int kind, string fileName, CallBackObjects callback) {
		ImageRequest request = new ImageRequest();
		request.kind = kind;
		request.fileName = fileName;
		request.callback = callback;
		requests.Enqueue(request);

		if (!isRunning) {
			StartCoroutine(RequestProgress());
		}
	}

	private IEnumerator RequestProgress() {
		isRunning = true;
		while (requests.Count > 0) {
			ImageRequest request = requests.Dequeue();

			string url;
			if (!URLS.TryGetValue(request.kind, out url)) {
				Debug.Log("LoadImageProgress unknown kind :: " + request.kind);
				request.callback(false, null);
				continue;
			}

			bool isDone = false;
			resRequest.GetImageByUrl(url, request.fileName + ".png", (bool isSuccess, Sprite sp) => {
				isDone = true;
				request.callback(isSuccess, sp);
			});
			while (!isDone) {
				yield return null;
			}
		}
		isRunning = false;
	}
}
