/*
 * On start this shows a network error dialog and stops if there is no connection. Otherwise it
 * registers the device UUID and, separately, requests init data and stores the user status. The
 * two requests are not chained, so their callbacks may arrive in either order.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

/// <summary>
/// UI編集画面を管理するコントローラー
/// </summary>
public class UIEditSceneController : MonoBehaviour {

	// ロード時処理
	void Start() {

		if (!AppUtil.InternetReachability()) {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			return;
		}


		TUserAPI userAPI = gameObject.AddComponent<TUserAPI>();
		userAPI.UserRegist(Me.Instance.getUuId(), (isSuccess) => {
			if (isSuccess) {
				
			}
			else {
				// Only a failed registration shows the error dialog.
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		});


		TopAPI topAPI = gameObject.AddComponent<TopAPI>();
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		topAPI.RequestInit((isSuccess, _top) => {
			if (isSuccess) {
				Debug.Log(_top.ToString());
				SetTopData(_top);
			}
			// Loading is hidden whatever the init result, and a failed init shows no dialog here.
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
		});
	}

	/// <summary>
	/// 読み込みが終わったTopのデータをセットする
	/// </summary>
	/// <param name="top">Top.</param>
	private void SetTopData(Top top) {

		/// ステータスをセット
		SingletonMonoBehaviour<UserStatusManager>.Instance.SetUserStatus(top.user_status);
		SingletonMonoBehaviour<UserStatusManager>.Instance.isSetData = true;
	}
}
