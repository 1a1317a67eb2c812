/*
 * Waits for a WWW request one frame at a time, giving up after TIME_OUT_SEC seconds and showing
 * the shared network error dialog before handing the request back.
 */
using System.Collections;

using UnityEngine;

public class APIMonoBehaviour : MonoBehaviour {
	/// <summary>
	/// 通信のタイムアウトを設定します。
	/// </summary>
	public const float TIME_OUT_SEC = 20f;

	protected IEnumerator RequesProgress(WWW www) {
		float requestTime = Time.time;
		while (!www.isDone) {
			// Elapsed time is measured from the first call, so 20 seconds of waiting ends the loop
			// even if the request is still running.
			if (Time.time - requestTime < TIME_OUT_SEC) {
				yield return null;
			} else {
				Debug.Log("eee");
				ErrProgress();
				break;
			}
		}
		yield return www;
	}
	private void ErrProgress() {
		SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
	}
}
