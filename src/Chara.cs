using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The partner character and every character's status for the player (episodes, stills, items,
/// lovers level), kept across scene loads. Status is filled by Api.CharaAPI.CharaUpdate; the
/// lovers points are the master points held by Me.
/// </summary>
public class Chara : MonoBehaviour {

	private static Chara _instance;

	/// <summary>
	/// The live Chara; one is made on a new GameObject when none lives.
	/// </summary>
	public static Chara instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<Chara>();
				if (_instance == null) {
					_instance = new GameObject("Chara").AddComponent<Chara>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// One status per character, ordered by chara_id: Status[chara_id - 1].
	/// </summary>
	public CharaStatus[] Status;

	//キャラ名 (chara_id 1〜7)
	private static readonly string[] CHARA_NAMES = new string[] {
		"火之宮カイト", "水無月サクヤ", "風間ミカ", "夢幻堂ニキ", "才賀アラタ", "蔵主リン", "陸守ユウ"
	};

	//スタンプのitem_kind (スタンプ・会話スタンプ)
	private const string ITEM_KIND_STAMP = "4";
	private const string ITEM_KIND_CHAT_STAMP = "11";

	//親密度の内訳 (次の加算で表示)
	private int StandardPoint = 0;
	private int AvatarBonusPoint = 0;

	private Api.CharaAPI CharaAPI;

	void Awake() {
		if (_instance != null && _instance != this) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);

		CharaAPI = gameObject.AddComponent<Api.CharaAPI>();
		// A returning player's session has no status yet: it is loaded once when Chara is made. A
		// player still in the tutorial ("0") gets it when the partner is chosen.
		string tutoFinish = Me.Instance.getIsTutoFinish();
		if (tutoFinish != null && !tutoFinish.Equals("0")) {
			UpdateCharaData();
		}
	}

	#region キャラ情報

	public CharaStatus getCharaStatus() {
		return getCharaStatus(Me.Instance.getPreCharaId());
	}

	public CharaStatus getCharaStatus(string charaId) {
		return Status[int.Parse(charaId) - 1];
	}

	public string getCharaName() {
		return getCharaName(Me.Instance.getPreCharaId());
	}

	/// <summary>
	/// An id outside "1" to "7" gives an empty name.
	/// </summary>
	public string getCharaName(string charaId) {
		int index = int.Parse(charaId) - 1;
		if (index < 0 || index >= CHARA_NAMES.Length) {
			return string.Empty;
		}
		return CHARA_NAMES[index];
	}

	/// <summary>
	/// サーバーからキャラ情報を取り直す
	/// </summary>
	public void UpdateCharaData() {
		CharaAPI.CharaUpdate(delegate (bool isSuccess) {
			if (isSuccess) {
				Debug.Log("Chara Update Success!");
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		});
	}

	#endregion

	#region 親密度

	/// <summary>
	/// 現在の親密度ポイント（累計）
	/// </summary>
	public string getLoversPoint() {
		return Me.Instance.getMasterPoint();
	}

	/// <summary>
	/// 次のレベルになる累計ポイント
	/// </summary>
	public string getNextNecessaryPoint() {
		return Me.Instance.getNeedMasterPoint();
	}

	/// <summary>
	/// 今のレベルになった累計ポイント
	/// </summary>
	public string getPastNecessaryPoint() {
		return Me.Instance.getCurrentLevelStartMasterPoint();
	}

	/// <summary>
	/// Points gained within the current level, e.g. 130 total with the level starting at 100 gives "30".
	/// </summary>
	public string getNowPoint() {
		return (int.Parse(getLoversPoint()) - int.Parse(getPastNecessaryPoint())).ToString();
	}

	/// <summary>
	/// Points the current level spans, e.g. 100 to 150 gives "50".
	/// </summary>
	public string getNecessaryPoint() {
		return (int.Parse(getNextNecessaryPoint()) - int.Parse(getPastNecessaryPoint())).ToString();
	}

	/// <summary>
	/// Points still missing for the next level.
	/// </summary>
	public string getLevelUpNecessaryPoint() {
		return (int.Parse(getNextNecessaryPoint()) - int.Parse(getLoversPoint())).ToString();
	}

	public void SetStandardPoint(int point) {
		StandardPoint = point;
	}

	public void SetAvatarBonusPoint(int point) {
		AvatarBonusPoint = point;
	}

	/// <summary>
	/// Adds the points on the server through UserStatusManager, and shows the breakdown set just
	/// before (standard and avatar bonus) on the free talk's gain list when it is open.
	/// </summary>
	public void AddLoversPoint(int addPoint) {
		SingletonMonoBehaviour<UserStatusManager>.Instance.AddPoint(addPoint);

		if (FreeTalkGainListController.Instance != null) {
			if (StandardPoint > 0) {
				FreeTalkGainListController.Instance.ShowLoversPointStandard(StandardPoint);
			}
			if (AvatarBonusPoint > 0) {
				FreeTalkGainListController.Instance.ShowLoversPointAvatarBonus(AvatarBonusPoint);
			}
		}
		StandardPoint = 0;
		AvatarBonusPoint = 0;
	}

	/// <summary>
	/// Percentage added to talk points by the avatar items worn. The character status carries no
	/// effect amount for items, so worn items add nothing.
	/// </summary>
	public float getSumEffectAmount() {
		return 0f;
	}

	/// <summary>
	/// Lovers level that opens the last chapter (15) of the current character: the level of its
	/// first chapter 15 episode, or 0 when it has none.
	/// </summary>
	public int GetLoveEndConditionLv() {
		MapCell[] episodes = getCharaStatus().t_episode;
		if (episodes != null) {
			for (int i = 0; i < episodes.Length; i++) {
				if (episodes[i].chapter.Equals("15")) {
					return int.Parse(episodes[i].lovers_level);
				}
			}
		}
		return 0;
	}

	public bool IsClearLoveEndCondition() {
		return int.Parse(SingletonMonoBehaviour<UserStatusManager>.Instance.GetMasterLevel()) >= GetLoveEndConditionLv();
	}

	#endregion

	#region アイテム

	/// <summary>
	/// Every character's stamps, owned or not, so a stamp in a talk can be looked up by item_id.
	/// </summary>
	public TItem[] getAllCharaStamp() {
		List<TItem> stamps = new List<TItem>();
		for (int i = 0; i < Status.Length; i++) {
			AddStamps(stamps, Status[i].t_item, false);
		}
		return stamps.ToArray();
	}

	/// <summary>
	/// The stamps of one character that the player owns.
	/// </summary>
	public TItem[] getHaveCharaStamp(string charaId) {
		List<TItem> stamps = new List<TItem>();
		AddStamps(stamps, getCharaStatus(charaId).t_item, true);
		return stamps.ToArray();
	}

	private void AddStamps(List<TItem> stamps, CharaItem[] items, bool onlyHave) {
		if (items == null) {
			return;
		}
		for (int i = 0; i < items.Length; i++) {
			if (items[i].item_kind.Equals(ITEM_KIND_STAMP) || items[i].item_kind.Equals(ITEM_KIND_CHAT_STAMP)) {
				if (!onlyHave || "1".Equals(items[i].has_get)) {
					stamps.Add(items[i]);
				}
			}
		}
	}

	/// <summary>
	/// The first item of any character with that item_id, or null.
	/// </summary>
	public TItem GetItemDataById(string itemId) {
		for (int i = 0; i < Status.Length; i++) {
			CharaItem[] items = Status[i].t_item;
			if (items == null) {
				continue;
			}
			for (int j = 0; j < items.Length; j++) {
				if (items[j].item_id.Equals(itemId)) {
					return items[j];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Sets the current character's voices and outfit; itemIds is a comma-separated list of item ids.
	/// </summary>
	public void ChangeCharaItem(string itemIds) {
		StartCoroutine(SetItemProgress(itemIds));
	}

	/// <summary>
	/// フリートークの背景を設定する
	/// </summary>
	public void ChangeFreetalkBg(string itemId) {
		StartCoroutine(SetItemProgress(itemId));
	}

	/// <summary>
	/// Sends the items to wear for the current character; the reply is every character's status
	/// again, as CharaAPI's, and replaces Status.
	/// </summary>
	private IEnumerator SetItemProgress(string itemIds) {
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();

		WWWForm form = new WWWForm();
		form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
		form.AddField("chara_id", SingletonMonoBehaviour<Me>.Instance.getPreCharaId());
		form.AddField("set_item_ids", itemIds);

		WWW www = new WWW(WebData.URL + "/api/v2/chara.php", form);
		yield return www;

		if (www.error == null) {
			if (www.text.Equals(WebData.MENTE)) {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
			} else if (www.text.Equals(WebData.UPDATE)) {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
			} else if (www.text.IndexOf(WebData.CUSTOM) >= 0) {
				string errorMsg = www.text.Replace(WebData.CUSTOM, string.Empty);
				SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, errorMsg, "閉じる", (bool isAlertSuccess) => {
					SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
				});
			} else {
				Debug.Log("Chara: " + www.text);
				Status = JsonMapper.ToObject<CharaStatus[]>(www.text);
				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
			}
		} else {
			Debug.Log("ERROR :: " + www.error + " URL: " + www.url);
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
		}
	}

	#endregion
}
