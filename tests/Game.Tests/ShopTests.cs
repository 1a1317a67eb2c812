using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>J28 buy jewels, J29 drinks shop, J30 special sale, J31 presents, J37 use candy.</summary>
	public class ShopTests
	{
		/// <summary>Splash, Top, then the start button with a name already set leads to Mypage.</summary>
		static void ToMypage(Harness h)
		{
			h.Server.Player["first_name"] = "太郎";
			h.Load("Splash", () => Player.ActiveScene == "Top", 1200);
			h.Call("TopButtonController.OnClickGameStart");
			h.Run(() => Player.ActiveScene == "Mypage" && MypageSceneController.Instance != null, 600);
		}

		static bool Shown(GameObject popup)
		{
			return popup.activeInHierarchy && popup.GetComponent<CanvasGroup>().alpha == 1f;
		}

		static Transform[] Rows(GameObject contents)
		{
			return contents.transform.Cast<Transform>().Where(t => t.gameObject != null).ToArray();
		}

		static string RowText(Transform row, string child)
		{
			return row.Find(child).GetComponent<Text>().text;
		}

		static void Tap(Transform row, string button)
		{
			row.Find(button).GetComponent<Button>().onClick.Invoke();
			Player.Step(1);
		}

		/// <summary>My page with the age answered (as the age dialog stores it) and the jewel shop open.</summary>
		static ShopPopup OpenJewelShop(Harness h)
		{
			ToMypage(h);
			PlayerPrefs.SetString("age", "20");
			h.Call("CommonHeaderController.tappedShowShopCoinPopup");
			GameObject popup = CommonPopupManager.Instance.ShopCoinPopupObj;
			h.Run(() => Shown(popup), 60);
			return popup.GetComponent<ShopPopup>();
		}

		static Transform Product(ShopPopup shop, string price)
		{
			return Rows(shop.ScrollContents).First(r => RowText(r, "ItemPrice") == price);
		}

		[Fact]
		public void ShopAsksTheAgeFirst()
		{
			using (Harness h = new Harness())
			{
				ToMypage(h);
				h.Call("CommonHeaderController.tappedShowShopCoinPopup");
				h.Run(() => Shown(CommonPopupManager.Instance.AgeConfirmPopupObj), 60);
				Assert.False(CommonPopupManager.Instance.ShopCoinPopupObj.activeSelf);
			}
		}

		[Fact]
		public void HiddenAndExpiredProductsAreNotListed()
		{
			using (Harness h = new Harness())
			{
				ShopPopup shop = OpenJewelShop(h);
				Assert.Equal(new[] { "¥120", "¥240" }, Rows(shop.ScrollContents).Select(r => RowText(r, "ItemPrice")));
				Assert.Equal("10個", RowText(Product(shop, "¥120"), "ItemCount"));
				Assert.Equal("100個", shop.HaveCount.text);
			}
		}

		[Fact]
		public void UnpaidPurchaseEndsCancelled()
		{
			using (Harness h = new Harness())
			{
				ShopPopup shop = OpenJewelShop(h);
				Tap(Product(shop, "¥120"), "BuyBtn");
				h.Run(() => !LoadingManager.Instance.MiniLoading.activeSelf, 60);
				Player.Step(30);
				Assert.False(h.Sent("t_payment.php"));
				Assert.False(PlayerPrefs.HasKey("coin_1order_id"));
				Assert.True(Shown(shop.gameObject));
				Assert.Equal("100", Me.Instance.getCoin());
			}
		}

		[Fact]
		public void PaidPurchaseVerifiedWith1001AddsTheJewels()
		{
			using (Harness h = new Harness())
			{
				ShopPopup shop = OpenJewelShop(h);
				int listed = h.Server.Log.Count(r => r.Path.EndsWith("/t_product.php"));
				AndroidInAppPurchaseManager.TestNextPurchaseSucceeds = true;
				// The server credits the jewels once it has verified the receipt.
				h.Server.Player["coin"] = "110";
				Tap(Product(shop, "¥120"), "BuyBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "購入完了", 300);
				Assert.Equal("10ジュエルを購入しました。", PopupManager.Instance.AlertBody.text);
				Assert.True(h.Sent("t_payment.php", "product_identity", "coin_1"));
				Assert.True(h.Sent("t_payment.php", "product_id", "1"));
				Assert.StartsWith("GPA.", h.Server.Log.Last(r => r.Path.EndsWith("/t_payment.php")).Fields["order_id"]);
				Assert.False(PlayerPrefs.HasKey("coin_1order_id"));
				Assert.False(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("coin_1"));
				Assert.Equal("110", Me.Instance.getCoin());

				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => h.Server.Log.Count(r => r.Path.EndsWith("/t_product.php")) > listed, 120);
				Assert.Equal("110個", shop.HaveCount.text);
			}
		}

		[Fact]
		public void FailureCodeShowsItsAlertAndKeepsThePurchase()
		{
			using (Harness h = new Harness())
			{
				ShopPopup shop = OpenJewelShop(h);
				h.Server.SetReply("t_payment", "{\"t_user\": \"$t_user\", \"payment_status\": [{\"propaty_code\": \"2001\", \"product_identity\": \"$form.product_identity\"}]}");
				AndroidInAppPurchaseManager.TestNextPurchaseSucceeds = true;
				Tap(Product(shop, "¥240"), "BuyBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "購入エラー", 300);
				Assert.Equal("購入に失敗しました。\nエラーコード：2001", PopupManager.Instance.AlertBody.text);
				Assert.True(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("coin_2"));
				Assert.Equal("100", Me.Instance.getCoin());
			}
		}

		/// <summary>My page with the drinks shop open and its rows listed.</summary>
		static ShopNonProductPopup OpenDrinkShop(Harness h)
		{
			ToMypage(h);
			PlayerPrefs.SetString("age", "20");
			h.Call("CommonHeaderController.tappedShowShopItemPopup");
			ShopNonProductPopup shop = CommonPopupManager.Instance.ShopItemPopupObj.GetComponent<ShopNonProductPopup>();
			h.Run(() => Shown(shop.gameObject) && Rows(shop.ScrollContents).Length == 2, 120);
			return shop;
		}

		[Fact]
		public void DrinkShopExchangesJewelsForADrink()
		{
			using (Harness h = new Harness())
			{
				ShopNonProductPopup shop = OpenDrinkShop(h);
				h.Call("ShopNonProductPopup.OnClickTab", "18");
				h.Run(() => h.Sent("t_shop.php", "item_kind", "18"), 60);
				h.Run(() => Rows(shop.ScrollContents).Length == 2, 60);
				Transform skip = Rows(shop.ScrollContents).First(r => RowText(r, "ItemTitile") == "スキップドリンク");
				Assert.Equal("所持数:0", RowText(skip, "ItemHaving"));
				Assert.Equal("100個", shop.CoinCount.text);
				Tap(skip, "BuyBtn");
				h.Run(() => PopupManager.Instance.SelectTitle.text == "スキップドリンク交換", 60);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "スキップドリンク交換完了", 120);
				Assert.Equal("スキップドリンク×1に交換しました。", PopupManager.Instance.AlertBody.text);
				Assert.True(h.Sent("t_shop.php", "buy", "1"));
				Assert.True(h.Sent("t_shop.php", "shop_id", "2"));
			}
		}

		[Fact]
		public void TooFewJewelsForADrinkOffersTheJewelShop()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["coin"] = "20";
				ShopNonProductPopup shop = OpenDrinkShop(h);
				Tap(Rows(shop.ScrollContents).First(r => RowText(r, "ItemTitile") == "スキップドリンク"), "BuyBtn");
				h.Run(() => PopupManager.Instance.SelectTitle.text == "スキップドリンク交換", 60);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => PopupManager.Instance.Select2Title.text == "ジュエルが足りません" || PopupManager.Instance.SelectTitle.text == "ジュエルが足りません", 60);
				Assert.False(h.Sent("t_shop.php", "buy"));
			}
		}
	}
}
