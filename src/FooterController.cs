using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// My page footer: switches the my page panels (gacha, character story, album, profile) and keeps
/// the gift box badge and the special shop buttons. instance is null in scenes without a footer.
/// </summary>
public class FooterController : MonoBehaviour {

	public static FooterController instance;

	//マイページのパネル
	public GameObject GachaPanel;
	public GameObject CharaStoryPanel;
	public GameObject CharaAlbumPanel;
	public GameObject CharaProfilePanel;

	//特別ショップ
	public GameObject SpecialButton;
	public GameObject SpecialFukubukuroButton;
	public GameObject SpecialShopFukidashi;

	//プレゼントボックスのバッジ
	public GameObject GiftBoxBadge;
	public Text GiftBoxBadgeText;

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	void Start() {
		InitGiftBoxBadge();
		// 他の画面のガチャボタンから来た時はガチャを表示する
		if (MypageActiveController.toShowGacha) {
			MypageActiveController.toShowGacha = false;
			activeGacha();
		}
	}

	public void activeGacha() {
		ActivePanel(GachaPanel);
	}

	public void activeCharaStory() {
		ActivePanel(CharaStoryPanel);
	}

	public void activeCharaAlbum() {
		ActivePanel(CharaAlbumPanel);
	}

	public void activeCharaProfile() {
		ActivePanel(CharaProfilePanel);
	}

	/// <summary>
	/// Only the given panel stays active.
	/// </summary>
	private void ActivePanel(GameObject panel) {
		GachaPanel.SetActive(GachaPanel == panel);
		CharaStoryPanel.SetActive(CharaStoryPanel == panel);
		CharaAlbumPanel.SetActive(CharaAlbumPanel == panel);
		CharaProfilePanel.SetActive(CharaProfilePanel == panel);
	}

	public void HideSpecialShopFukidashi() {
		SpecialShopFukidashi.SetActive(false);
	}

	/// <summary>
	/// Shows the unclaimed gift count; 100 or more shows "99+".
	/// </summary>
	public void InitGiftBoxBadge() {
		int count = SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_gift;
		if (count > 0) {
			GiftBoxBadgeText.text = count <= 99 ? count.ToString() : "99+";
			GiftBoxBadge.SetActive(true);
		} else {
			GiftBoxBadge.SetActive(false);
		}
	}
}
