/*
 * Tests the paid and in-game shops: jewel purchases through the Android store client, the drinks
 * shop, the special sale, presents and candy. Each purchase is driven by setting
 * AndroidInAppPurchaseManager.TestNextPurchaseSucceeds, tapping a product row's button, and then
 * reading the alert, the logged t_payment.php fields, PlayerPrefs and the store inventory. The
 * coins the game ends with come from the server's player record, so tests set Player["coin"] to
 * the post-purchase amount before the server is asked. Replies for t_product, t_payment and
 * t_prezent are swapped with SetReply to produce error codes, limited offers or an empty box. Rows
 * and Shown come from Harness through the static import.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
	/// <summary>Buy jewels, drinks shop, special sale, presents, use candy.</summary>
	public class ShopTests
	{
		/// <summary>The requests of that endpoint that reached the server so far.</summary>
		static GameServer.Request[] Requests(Harness h, string endpoint)
		{
			// The log is filtered under its lock and copied with ToArray, so the returned array
			// does not grow with later requests; the tests compare its length before and after an
			// action.
			lock (h.Server.Log)
			{
				return h.Server.Log.Where(r => r.Path.EndsWith("/" + endpoint)).ToArray();
			}
		}

		static string RowText(Transform row, string child)
		{
			return row.Find(child).GetComponent<Text>().text;
		}

		static void Tap(Transform row, string button)
		{
			// The button's onClick is invoked directly, then one frame lets its handler run.
			row.Find(button).GetComponent<Button>().onClick.Invoke();
			Player.Step(1);
		}

		/// <summary>The header's shop tap asks the age first; the answer stores it and closes the dialog, so the same tap then opens the shop.</summary>
		static void AnswerTheAge(Harness h, string tap)
		{
			h.Call(tap);
			h.Call("AgeConfirmPopup.TappedAge", "20");
			// Both the age dialog and the shared background must be hidden before the same tap is
			// repeated, so the second tap opens the shop itself.
			h.Run(() => !CommonPopupManager.Instance.AgeConfirmPopupObj.activeSelf && !CommonPopupManager.Instance.Bg.activeSelf, 30);
			h.Call(tap);
		}

		/// <summary>My page with the age answered in its dialog and the jewel shop open.</summary>
		static ShopPopup OpenJewelShop(Harness h)
		{
			h.ToMypage();
			AnswerTheAge(h, "CommonHeaderController.tappedShowShopCoinPopup");
			GameObject popup = CommonPopupManager.Instance.ShopCoinPopupObj;
			h.Run(() => Shown(popup), 60);
			return popup.GetComponent<ShopPopup>();
		}

		static Transform Product(ShopPopup shop, string price)
		{
			// First throws when no row shows that price, which fails the test.
			return Rows(shop.ScrollContents).First(r => RowText(r, "ItemPrice") == price);
		}

		[Fact]
		public void ShopAsksTheAgeFirstAndOpensOnceItIsAnswered()
		{
			using (Harness h = new Harness())
			{
				h.ToMypage();
				h.Call("CommonHeaderController.tappedShowShopCoinPopup");
				h.Run(() => Shown(CommonPopupManager.Instance.AgeConfirmPopupObj), 60);
				// The first tap shows only the age dialog; the shop stays closed.
				Assert.False(CommonPopupManager.Instance.ShopCoinPopupObj.activeSelf);

				h.Call("AgeConfirmPopup.TappedAge", "20");
				h.Run(() => !CommonPopupManager.Instance.AgeConfirmPopupObj.activeSelf, 30);
				// The answered age is stored in PlayerPrefs, so the next tap goes straight to the
				// shop.
				Assert.Equal("20", PlayerPrefs.GetString("age"));
				h.Call("CommonHeaderController.tappedShowShopCoinPopup");
				h.Run(() => Shown(CommonPopupManager.Instance.ShopCoinPopupObj), 60);
				Assert.False(CommonPopupManager.Instance.AgeConfirmPopupObj.activeSelf);
			}
		}

		[Fact]
		public void HeaderCountsDownTheLimitedOfferAfterTheTutorial()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["is_tutofinish"] = "4";
				// A single limited product with a second_span of 7200, and the tutorial marked
				// done with is_tutofinish 4, so the header fetches and counts down the offer.
				h.Server.SetReply("t_product", "[{\"product_id\":\"5\",\"product_identity\":\"coin_5\",\"product_name\":\"50\",\"second_span\":\"7200\",\"buy_limit\":\"1\",\"price\":\"600\",\"amount\":\"50\",\"price_ios\":\"600\",\"visible\":\"1\",\"discription\":\"期間限定\"}]");
				h.ToMypage();
				CommonHeaderController header = CommonHeaderController.Instance;
				h.Run(() => header.RemainTime.GetComponent<TimerText>().Timer.text == "1時間", 120);
				Assert.True(header.RemainTimeBalloon.activeSelf);
				// Outside the tutorial the jewel button stays enabled, unlike during it.
				Assert.True(header.CoinBtn.enabled);
			}
		}

		[Fact]
		public void HiddenAndExpiredProductsAreNotListed()
		{
			using (Harness h = new Harness())
			{
				ShopPopup shop = OpenJewelShop(h);
				// Only two of the served products are listed, in this order; the others are left
				// out.
				Assert.Equal(new[] { "¥120", "¥240" }, Rows(shop.ScrollContents).Select(r => RowText(r, "ItemPrice")));
				Assert.Equal("10個", RowText(Product(shop, "¥120"), "ItemCount"));
				// The shop shows the player's 100 jewels.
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
				// The tap without TestNextPurchaseSucceeds set ends the store's flow; the wait is
				// for the loading cover to go away.
				h.Run(() => !LoadingManager.Instance.MiniLoading.activeSelf, 60);
				Player.Step(30);
				Assert.False(h.Sent("t_payment.php"));
				// Nothing is verified and no order id is kept for a later restore; the jewel count
				// stays at 100.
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
				// The product list requests made so far, to spot the refresh after the alert.
				int listed = Requests(h, "t_product.php").Length;
				AndroidInAppPurchaseManager.TestNextPurchaseSucceeds = true;
				// The server credits the jewels once it has verified the receipt.
				h.Server.Player["coin"] = "110";
				Tap(Product(shop, "¥120"), "BuyBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "購入完了", 300);
				Assert.Equal("10ジュエルを購入しました。", PopupManager.Instance.AlertBody.text);
				Assert.True(h.Sent("t_payment.php", "product_identity", "coin_1"));
				Assert.True(h.Sent("t_payment.php", "product_id", "1"));
				// The order id sent to the server begins with GPA. as a Play order id does.
				Assert.StartsWith("GPA.", Requests(h, "t_payment.php").Last().Fields["order_id"]);
				Assert.False(PlayerPrefs.HasKey("coin_1order_id"));
				// After verification the order id is cleared and the product is consumed from the
				// store inventory.
				Assert.False(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("coin_1"));
				Assert.Equal("110", Me.Instance.getCoin());

				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				// Accepting the completion alert fetches the product list again, and the shop then
				// shows 110.
				h.Run(() => Requests(h, "t_product.php").Length > listed, 120);
				Assert.Equal("110個", shop.HaveCount.text);
			}
		}

		[Fact]
		public void FailureCodeShowsItsAlertAndKeepsThePurchase()
		{
			using (Harness h = new Harness())
			{
				ShopPopup shop = OpenJewelShop(h);
				// The reply carries status code 2001 for the product just sent.
				h.Server.SetReply("t_payment", "{\"t_user\": \"$t_user\", \"payment_status\": [{\"propaty_code\": \"2001\", \"product_identity\": \"$form.product_identity\"}]}");
				AndroidInAppPurchaseManager.TestNextPurchaseSucceeds = true;
				Tap(Product(shop, "¥240"), "BuyBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "購入エラー", 300);
				Assert.Equal("購入に失敗しました。\nエラーコード：2001", PopupManager.Instance.AlertBody.text);
				// On the error the purchase is not consumed, so coin_2 stays owned and no jewels
				// are added.
				Assert.True(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("coin_2"));
				Assert.Equal("100", Me.Instance.getCoin());
			}
		}

		[Fact]
		public void ProductStillOwnedIsSentAsRestoreWithoutTheEarlierPurchasesAlert()
		{
			using (Harness h = new Harness())
			{
				ShopPopup shop = OpenJewelShop(h);
				AndroidInAppPurchaseManager.TestNextPurchaseSucceeds = true;
				// A successful ¥120 purchase first, so its completion text exists to be looked for
				// later.
				Tap(Product(shop, "¥120"), "BuyBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "購入完了", 300);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Server.SetReply("t_payment", "{\"t_user\": \"$t_user\", \"payment_status\": [{\"propaty_code\": \"2001\", \"product_identity\": \"$form.product_identity\"}]}");
				AndroidInAppPurchaseManager.TestNextPurchaseSucceeds = true;
				// Then a ¥240 purchase that fails with 2001 and leaves coin_2 owned.
				Tap(Product(shop, "¥240"), "BuyBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "購入エラー", 300);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				Player.Step(30);

				// The store still holds the 240 pack: a tap sends it as a restore, no new purchase.
				h.Server.SetReply("t_payment", null);
				Tap(Product(shop, "¥240"), "BuyBtn");
				// Every distinct alert body shown over 120 frames is collected, so a message shown
				// only briefly is still caught.
				string[] seen = Enumerable.Range(0, 120).Select(f => { Player.Step(1); return PopupManager.Instance.AlertBody.text; }).Distinct().ToArray();
				// The owned product goes to the server as a restore rather than as a new purchase.
				Assert.True(h.Sent("t_payment.php", "order_id", "RESTORE"));
				Assert.DoesNotContain("10ジュエルを購入しました。", seen);
			}
		}

		[Fact]
		public void PurchaseLeftUnverifiedIsRestoredAtTheNextStart()
		{
			using (Harness h = new Harness())
			{
				// The server is stopped before the tap, so the store purchase succeeds but cannot
				// be verified.
				ShopPopup shop = OpenJewelShop(h);
				AndroidInAppPurchaseManager.TestNextPurchaseSucceeds = true;
				h.Server.Stop();
				Tap(Product(shop, "¥120"), "BuyBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "ジュエル購入失敗", 300);
				// The unverified order id is kept under the product's key for a later restore.
				Assert.True(PlayerPrefs.HasKey("coin_1order_id"));

				// The server is back and credits the jewels once it has verified the receipt.
				GameServer.Server back = GameServer.Server.Start(h.Server.Port);
				// The new server listens on the port the game already points at, so no other
				// setting changes.
				try
				{
					back.Player["coin"] = "110";
					Player.Step(10);
					h.Call("PopupManager.OnPressAcceptBtn");
					// Accepting the failure alert makes the game send the kept order again and
					// report the restore.
					h.Run(() => PopupManager.Instance.AlertTitle.text == "ジュエル復元完了", 600);
					Assert.Equal("購入エラーとなった10ジュエルを復元しました。", PopupManager.Instance.AlertBody.text);
					Assert.StartsWith("GPA.", back.Log.Last(r => r.Path.EndsWith("/t_payment.php")).Fields["order_id"]);
					// After the restore the kept id is removed and the coins come from the new
					// server's record.
					Assert.False(PlayerPrefs.HasKey("coin_1order_id"));
					Assert.Equal("110", Me.Instance.getCoin());
					Player.Step(5);
					Assert.False(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("coin_1"));
				}
				finally
				{
					// Harness.Dispose stops only the first server, so this one is stopped here.
					back.Stop();
				}
			}
		}

		[Fact]
		public void BeginnerPackReloadsThePlayersData()
		{
			using (Harness h = new Harness())
			{
				// The private static field holds the beginner pack's identity, so the reply uses
				// the value the shop checks.
				string beginner = (string)typeof(ShopPopup).GetField("BEGINNER_PRODUCT_1200", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
				h.Server.SetReply("t_product", "[{\"product_id\":\"11\",\"product_identity\":\"" + beginner + "\",\"product_name\":\"ビギナーセット\",\"second_span\":\"\",\"buy_limit\":\"1\",\"price\":\"1200\",\"amount\":\"1800\",\"price_ios\":\"1200\",\"visible\":\"1\",\"discription\":\"説明\"}]");
				ShopPopup shop = OpenJewelShop(h);
				AndroidInAppPurchaseManager.TestNextPurchaseSucceeds = true;
				// The price is shown with a thousands separator.
				Tap(Product(shop, "¥1,200"), "BuyBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "購入完了", 300);
				int users = Requests(h, "t_user.php").Length;
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				// Accepting the completion after the beginner pack sends one more t_user.php
				// request.
				h.Run(() => Requests(h, "t_user.php").Length > users, 120);
				GameServer.Request reload = Requests(h, "t_user.php").Last();
				Assert.Equal(Me.Instance.getUuId(), reload.Fields["uuid"]);
				// That reload is made by the device's uuid, not by user id.
				Assert.False(reload.Fields.ContainsKey("user_id"));
			}
		}

		/// <summary>My page with the drinks shop open and its rows listed.</summary>
		static ShopNonProductPopup OpenDrinkShop(Harness h)
		{
			h.ToMypage();
			AnswerTheAge(h, "CommonHeaderController.tappedShowShopItemPopup");
			ShopNonProductPopup shop = CommonPopupManager.Instance.ShopItemPopupObj.GetComponent<ShopNonProductPopup>();
			// The drinks shop is ready once it has faded in and holds its two rows.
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
				// Changing the tab to kind 18 asks t_shop.php for that kind's rows.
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
				// The exchange sends buy=1 for shop id 2.
				Assert.True(h.Sent("t_shop.php", "buy", "1"));
				Assert.True(h.Sent("t_shop.php", "shop_id", "2"));
			}
		}

		[Fact]
		public void TooFewJewelsForADrinkOffersTheJewelShop()
		{
			using (Harness h = new Harness())
			{
				// Twenty jewels are too few for the drink.
				h.Server.Player["coin"] = "20";
				ShopNonProductPopup shop = OpenDrinkShop(h);
				Tap(Rows(shop.ScrollContents).First(r => RowText(r, "ItemTitile") == "スキップドリンク"), "BuyBtn");
				h.Run(() => PopupManager.Instance.SelectTitle.text == "スキップドリンク交換", 60);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => PopupManager.Instance.Select2Title.text == "ジュエルが足りません", 60);
				// No buy is sent; accepting the shortfall question opens the jewel shop.
				Assert.False(h.Sent("t_shop.php", "buy"));
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => Shown(CommonPopupManager.Instance.ShopCoinPopupObj), 60);
			}
		}

		static SpecialSalePopupContoroller OpenSpecialSale(Harness h)
		{
			h.ToMypage();
			h.Call("CommonMenuPopupAdapter.ShowSpecialSalePopup");
			SpecialSalePopupContoroller sale = CommonMenuPopupAdapter.Instance.SpecialSalePopup.GetComponent<SpecialSalePopupContoroller>();
			h.Run(() => Shown(sale.gameObject), 120);
			return sale;
		}

		[Fact]
		public void SpecialSaleCountsDownAndSellsAnOffer()
		{
			using (Harness h = new Harness())
			{
				SpecialSalePopupContoroller sale = OpenSpecialSale(h);
				Assert.True(sale.NowOnSaleObj.activeSelf);
				Assert.Equal("限定スタンプ", sale.ItemName.text);
				Assert.Equal("×50", sale.Price.text);
				Assert.StartsWith("販売終了まであと1日と1時間", sale.Timer.text);
				// The sale has three pages of offers.
				Assert.Equal(3, Rows(sale.ScrollContents).Length);

				// The sold-out page.
				sale.ScrollSnap.SetPage(2);
				Player.Step(1);
				Assert.Equal("購入済み", sale.BuyBtn.transform.Find("Text").GetComponent<Text>().text);
				Assert.False(sale.BuyBtn.GetComponent<Button>().interactable);

				sale.ScrollSnap.SetPage(0);
				Player.Step(1);
				sale.BuyBtn.GetComponent<Button>().onClick.Invoke();
				h.Run(() => PopupManager.Instance.SelectBody.text.StartsWith("限定スタンプ"), 60);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "購入完了", 120);
				Assert.True(h.Sent("t_shop_special.php", "shop_special_id", "1"));
				Assert.True(h.Sent("t_shop_special.php", "buy", "1"));
				int listed = Requests(h, "t_shop_special.php").Length;
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				// Accepting the completion fetches the sale list again.
				h.Run(() => Requests(h, "t_shop_special.php").Length > listed, 120);
			}
		}

		[Fact]
		public void SpecialSaleLuckyBagDrawsItsItems()
		{
			using (Harness h = new Harness())
			{
				SpecialSalePopupContoroller sale = OpenSpecialSale(h);
				// Offer 1 is the lucky bag; buying it sends draw=1 and plays the draw animation.
				h.Call("SpecialSalePopupContoroller.OnClickBuy", "1");
				h.Run(() => PopupManager.Instance.SelectBody.text.StartsWith("限定福袋"), 60);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => sale.SpecialSaleAnime.activeSelf, 300);
				Assert.True(h.Sent("t_shop_special.php", "draw", "1"));
				// Six taps, 35 frames apart, move through the draw until the five-item result
				// shows.
				for (int i = 0; i <= 5; i++)
				{
					h.Call("SpecialSalePopupContoroller.tappedAnimation");
					Player.Step(35);
				}
				h.Run(() => sale.ItemGetFivePopup.activeSelf, 60);
				Assert.Equal("ボイス・アバター・スタンプゲット！", sale.FiveItemKindText.text);
				Assert.StartsWith("・アイテム401\n・アイテム402", sale.FiveItemGetText.text);
			}
		}

		[Fact]
		public void GiftBoxListsAndReceivesOnePresent()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["is_tutofinish"] = "1";
				h.ToMypage();
				h.Call("FooterButtonController.OnClickShowGiftBox");
				GiftPopup gifts = CommonPopupManager.Instance.GiftPopupObj.GetComponent<GiftPopup>();
				h.Run(() => Shown(gifts.gameObject) && Rows(gifts.ScrollContents).Length == 2, 120);
				Transform first = Rows(gifts.ScrollContents)[0];
				Assert.Equal("プレゼント1", RowText(first, "ItemTitile"));
				Assert.Equal("×1", RowText(first, "ItemCount"));
				Assert.True(first.Find("FromAdminmaster").gameObject.activeSelf);
				// The badge shows two presents before one is received.
				Assert.Equal(2, DataManeger.Instance.badge.badge_gift);
				Tap(first, "GetBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "アイテム受け取り完了", 120);
				Assert.Equal("プレゼント1を受け取りました。", PopupManager.Instance.AlertBody.text);
				Assert.True(h.Sent("t_prezent.php", "present_id", "1"));
				Assert.True(h.Sent("t_prezent.php", "receive", "1"));
			}
		}

		[Fact]
		public void ReceivingAllPresentsEmptiesTheBox()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["is_tutofinish"] = "1";
				h.ToMypage();
				h.Call("FooterButtonController.OnClickShowGiftBox");
				GiftPopup gifts = CommonPopupManager.Instance.GiftPopupObj.GetComponent<GiftPopup>();
				h.Run(() => Shown(gifts.gameObject) && Rows(gifts.ScrollContents).Length == 2, 120);
				// The server has given the presents and credited the jewels.
				h.Server.Player["coin"] = "150";
				h.Call("GiftPopup.ReceiveAll");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "アイテム受け取り完了", 120);
				Assert.True(h.Sent("t_prezent.php", "receive_all", "1"));
				Assert.Equal("150", Me.Instance.getCoin());
				// The refreshed list is empty, so after the alert the box shows its no-item image,
				// hides the receive-all button and clears the badge.
				h.Server.SetReply("t_prezent", "{\"prezents\": [], \"count\": 0}");
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => gifts.NoItemImg.activeSelf, 120);
				Assert.False(gifts.GrtBtn.activeSelf);
				Assert.Equal(0, DataManeger.Instance.badge.badge_gift);
				Assert.Empty(Rows(gifts.ScrollContents));
			}
		}

		static UseCandyPopup OpenUseCandy(Harness h)
		{
			h.ToMypage();
			h.Call("CommonHeaderController.OnClickLoversPlusBtn");
			UseCandyPopup popup = CommonMenuPopupAdapter.Instance.UseCandyPopup.GetComponent<UseCandyPopup>();
			h.Run(() => Shown(popup.gameObject), 60);
			return popup;
		}

		static void Press(Button button)
		{
			button.onClick.Invoke();
			// Fifteen frames let each press finish before the count is read.
			Player.Step(15);
		}

		[Fact]
		public void CandyRaisesTheAffection()
		{
			using (Harness h = new Harness())
			{
				UseCandyPopup popup = OpenUseCandy(h);
				Assert.Equal("所持数 : 5", popup.UseCandyCandyCount.text);
				Press(popup.UseCandyAddBtn);
				Press(popup.UseCandyAddBtn);
				Press(popup.UseCandyRemoveBtn);
				// Add, add, remove leaves 1.
				Assert.Equal("1", popup.UseCandyAddCount.text);
				Press(popup.UseCandyAllBtn);
				// All sets the count to the 5 held; Reset brings it back to 0.
				Assert.Equal("5", popup.UseCandyAddCount.text);
				Press(popup.UseCandyResetBtn);
				Assert.Equal("0", popup.UseCandyAddCount.text);
				Press(popup.UseCandyAddBtn);
				Press(popup.UseCandyAddBtn);
				Press(popup.UseCandyOkBtn);
				h.Run(() => PopupManager.Instance.SelectBody.text == "キャンディを2個使います。\nよろしいですか？", 60);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => h.Sent("master_level.php"), 120);
				// Two used out of five leaves 3, sent as the new candy count.
				Assert.True(h.Sent("t_user.php", "candy", "3"));
				// Two candies give 20 points, 10 each in this data.
				Assert.True(h.Sent("master_level.php", "add_master_point", "20"));
				h.Run(() => PopupManager.Instance.LoversEffect.transform.Find("Heart (15)/Text").GetComponent<Text>().text == "+20", 60);
				Assert.Equal("3", Me.Instance.getCandy());
			}
		}

		[Fact]
		public void NoCandyOffersTheCandyShop()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["candy"] = "0";
				UseCandyPopup popup = OpenUseCandy(h);
				// With none held, pressing add asks to buy candy instead, and accepting opens the
				// drinks and items shop with the candy popup closed.
				Press(popup.UseCandyAddBtn);
				h.Run(() => PopupManager.Instance.SelectTitle.text == "キャンディが足りません", 60);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => Shown(CommonPopupManager.Instance.ShopItemPopupObj), 60);
				Assert.False(popup.gameObject.activeSelf);
				Assert.False(h.Sent("t_user.php", "candy"));
			}
		}
	}
}
