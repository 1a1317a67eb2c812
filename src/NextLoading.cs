/*
 * Shows the mini loading indicator and requests the initial top data through an added Api.TopAPI
 * component. On success it copies the user status into UserStatusManager and DataManeger, hides
 * the indicator and fades to the Mypage scene. On failure the callback does nothing, so the
 * indicator stays on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLoading : MonoBehaviour {

	void Start()
	{
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();

		Api.TopAPI API = this.gameObject.AddComponent<Api.TopAPI>();

		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();

		API.RequestInit((isSuccess, _top) => {

			if(isSuccess){

				this.SetTopData(_top);

				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();

				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Mypage");
			}
		});
	}
	
	private void SetTopData(Top top)
	{
		SingletonMonoBehaviour<UserStatusManager>.Instance.SetUserStatus(top.user_status);
		// isSetData is raised only after SetUserStatus has stored the status.
		SingletonMonoBehaviour<UserStatusManager>.Instance.isSetData = true;

		SingletonMonoBehaviour<DataManeger>.Instance.badge = top.user_status.badges;
		SingletonMonoBehaviour<DataManeger>.Instance.charaData = top.user_status.chara_data;
		// Only the first t_user_mypage entry is kept; an empty array would throw here.
		SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage = top.user_status.t_user_mypage[0];
		SingletonMonoBehaviour<DataManeger>.Instance.t_assete_bunlde = top.user_status.t_asset_bundle;

	}

	// Update is called once per frame
	void Update () {

	}
}
