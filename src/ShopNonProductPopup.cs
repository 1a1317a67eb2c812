/*
 * Lists the shop items of the kind held in ItemKind. Each enable or tab click refreshes the coin
 * count, destroys the old rows and requests items from TShopAPI; on success, it builds one row per
 * item from the ShopListNonProduct prefab. A row's buy button asks for confirmation, checks the
 * coins against the price, and either buys through RequestBuy or offers to buy coins. After a
 * purchase is confirmed, the list reloads, and a PlayerPrefs flag can make the list scroll to an
 * item once it is built.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Api;
using System.Collections.Generic;

public class ShopNonProductPopup : MonoBehaviour {

	public GameObject ScrollContents;
	public GameObject ShopListNonProduct;
	public Text CoinCount;
	
	public Sprite HPRecoverySprite;
	public Sprite TPRecoverySprite;	
	public int ItemKind = 0;

	private TShopAPI tShopAPI;
	private TShop[] shopItems;
	private Sprite IconSprite;
	
	private const string HINT_TICKET = "チケットを使ってストーリーを読むことができます。";
	private const string HINT_CANDY = "キャンディを使って親密度をアップすることができます。";
	private const string HINT_EVENT_CANDY = "イベントキャンディを使ってイベント親密度を\nアップすることができます。";
	private const string HINT_EVENT_GEM = "ジェムを使ってイベントストーリーを開放することができます。";
	
	public ScrollController scrollController;

	private void Awake()
	{
		// The API component is added once here, and every later OnEnable or tab click reuses it.
		tShopAPI = this.gameObject.AddComponent<TShopAPI>();
	}
	
	private void OnEnable()
	{
		this.InitScrollContents();
	}
	
	private void InitScrollContents()
	{
		this.SetHaveCount();
		this.RemoveScroll();
		
		this.tShopAPI.RequestAll(this.ItemKind, delegate(bool isSuccess, TShop[] shopItems_) {
			if(isSuccess)
			{
				shopItems = shopItems_;
				Debug.Log ("OKK");
				this.SetScrollView();
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		});
	}
	
	private void RemoveScroll()
	{
		foreach (Transform child in ScrollContents.transform)
		{
			// Destroy removes rows at the end of the frame, so the new rows are built after the
			// response while the old ones are already gone.
			Destroy(child.gameObject);
		}
	}
	
	private void SetScrollView()
	{
		if (shopItems != null)
		{
			for (int i = 0; i < shopItems.Length; i++)
			{
				GameObject shopList = Instantiate(ShopListNonProduct);
				
				shopList.transform.SetParent(ScrollContents.transform);
				// SetParent keeps world scale, so the local scale is reset to 1 to match the
				// content.
				shopList.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
				
				// イメージ、タイトル
				if (shopItems[i].item_kind.Equals("17"))
				{
					IconSprite = HPRecoverySprite;
				}
				else if (shopItems[i].item_kind.Equals("18"))
				{
					IconSprite = TPRecoverySprite;
				}
				
				shopList.transform.Find("ItemImage").GetComponent<Image>().sprite = this.IconSprite;
				shopList.transform.Find("ItemTitile").GetComponent<Text>().text = shopItems[i].title;
				
				// 個数、説明
				shopList.transform.Find("ItemCount").GetComponent<Text>().text = shopItems[i].amount + "個";
				shopList.transform.Find("ItemArticle").GetComponent<Text>().text = shopItems[i].description;
				
				// 所持数
				shopList.transform.Find("ItemHaving").GetComponent<Text>().text = "所持数:" + shopItems[i].having;
				
				// レート
				Text Rate = shopList.transform.Find("BuyBtn/Rate").GetComponent<Text>();
				Rate.text = shopItems[i].coin;
				
				// 「内容確認」ボタンの押下処理
				int index = i;
				shopList.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(delegate() {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect(
						shopItems[index].title + "交換", shopItems[index].coin + "ジュエルを" 
						+ shopItems[index].title + "×" + shopItems[index].amount + "に交換しますか？",					
						delegate(bool isSuccess) {
						if(isSuccess){
							// Coins are checked locally before any request; if they are short, the
							// buy-coin prompt opens instead. int.Parse throws on a non-numeric
							// value.
							if(int.Parse(Me.Instance.getCoin()) >= int.Parse(shopItems[index].coin)){
								this.buyItem(shopItems[index]);
							} else {
								SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectBuyCoin();
							}
						}
					});
				});
			}
			
			// ショッププレイヤープレフがある場合はスクロールセットをさせる
			if (PlayerPrefs.HasKey("SHOP_SKIPDRINK"))
			{
				// The key is deleted before scrolling, so only one build after the key is set
				// scrolls the list.
				PlayerPrefs.DeleteKey("SHOP_SKIPDRINK");
				// Starting by string name requires the method to be named exactly SetScroll.
				StartCoroutine("SetScroll");
			}
		}
	}
	
	private IEnumerator SetScroll()
	{
		// The short wait lets the new rows settle before item 5 is centred.
		yield return new WaitForSeconds(0.1f);
		scrollController.SetCenterItem(5);
	}
	
	private void buyItem(TShop shopItem)
	{
		Debug.Log("shopId: " + shopItem.shop_id);
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		this.tShopAPI.RequestBuy(
			shopItem.shop_id,
			delegate(bool isSuccess) {
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
			if(isSuccess) {
				SoundEffectPlayer.Instance.PlayItemGet();
				SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(shopItem.title + "交換完了", shopItem.title + "×" + shopItem.amount + "に交換しました。", "閉じる", delegate(bool isSuccessAlert) { 					
					if (isSuccessAlert)
					{
						// Reloading refreshes each row's having count and the coin total after the
						// purchase.
						this.InitScrollContents();
						SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
					}
				});
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		});
	}


	private void SetHaveCount()
	{
		// Parsing first drops any leading zeros, so "0012" shows as "12個".
		this.CoinCount.text = int.Parse(Me.Instance.getCoin()) + "個";
	}

	public void OnClickTab(int itemKind)
	{
		// Switching the tab stores the kind that the reload will request.
		this.ItemKind = itemKind;
		this.InitScrollContents();
	}
}
