/*
 * Handles the top screen's start button. The first tap sends a user whose first name is empty to
 * the DownLoad scene and everyone else to Mypage.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Top画面における開始ボタンのコントローラー
/// </summary>
public class TopButtonController : MonoBehaviour {

	private bool isStart;

	/// <summary>
	/// ゲームスタートをクリックした時のテキスト
	/// </summary>
	public void OnClickGameStart() {

		if (!isStart) {
			// Blocks repeat taps so only one scene load starts. Nothing in this class clears the
			// flag.
			isStart = true;

			//初回起動時はユーザ名が空欄
			if (Me.Instance.getFirstName().Equals(string.Empty)) {
				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("DownLoad");
			}
			else {
				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnimeWait("Mypage");
			}
		}
	}

	/// <summary>
	/// ゲームスタート後の処理
	/// ユーザ名が存在したらマイページへ。空欄だったらマイページシーンでユーザ情報を入力させる。
	/// </summary>
	IEnumerator WaitForSetUserStatus() {
		//初回起動時はユーザ名が空欄
		if (Me.Instance.getFirstName().Equals(string.Empty)) {
			// Unlike OnClickGameStart, this routine opens the profile popup in place for a user
			// without a name instead of changing scene.
			SingletonMonoBehaviour<CommonPopupManager>.Instance.viewProfileSettingPopup();
		}
		else {
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnimeWait("Mypage");
		}
		yield return null;
	}
}
