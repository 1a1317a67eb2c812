/*
 * Runs the gacha, gacha-result and exchange screens end to end through the Harness and checks what
 * they show and what they send to the server. Each test starts a Harness, can write fields into
 * the server's player record, goes from Splash to Top, then loads the scene under test. It drives
 * that scene with named calls, frame steps and reflection on controller fields. Results are read
 * from the scene dump, popup activity and the server's request log through Harness.Sent. DrawOne
 * and Row are shared by several tests: DrawOne brings an open Gacha scene to a finished single
 * draw, and Row finds an exchange item by its title.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Gacha, my page gacha tab, gacha result, exchange.</summary>
	public class GachaTests
	{
		/// <summary>Splash to Top (Me and top.php's status) with the player's record set first, then the scene.</summary>
		static Harness Open(string scene, Func<bool> until, params string[] record)
		{
			// A new Harness resets the player and starts its own server, so the record values
			// written below apply only to this test.
			Harness h = new Harness();
			// record is read as name, value pairs, so ("coin", "5") sets Player["coin"] to "5". It
			// must hold an even number of strings, because record[i + 1] is read for every name.
			for (int i = 0; i < record.Length; i += 2)
			{
				// The values are written before Splash loads, so they are in place for every
				// request the scenes make from the start.
				h.Server.Player[record[i]] = record[i + 1];
			}
			// Waiting for isSetData as well as Top means the target scene starts with the user
			// status already stored.
			h.Load("Splash", () => Player.ActiveScene == "Top" && UserStatusManager.Instance.isSetData);
			h.Load(scene, until);
			return h;
		}

		static Harness OpenGacha(params string[] record)
		{
			// The Gacha scene counts as ready once the scene dump contains its title text.
			return Open("Gacha", () => Player.Dump().Contains("GachaTitle text=\"ガチャ\""), record);
		}

		/// <summary>A single jewel draw of the first gacha, up to the result scene's start button.</summary>
		static void DrawOne(Harness h)
		{
			// These are the first test's three steps without its checks. SelectPay "true" pays
			// with jewels, while the ticket test passes "false".
			h.Call("GachaSelectViewController.Gacha1");
			h.Call("GachaSceneController.SelectPay", "true");
			h.Call("GachaPopupingController.GachaConfirmPopup");
			// StartButton is read by reflection, so it need not be public. The wait ends only when
			// the result scene has loaded and activated that button.
			h.Run(() => Player.ActiveScene == "GachaResult" && Field<GameObject>(GachaResultController.Instance, "StartButton").activeSelf);
		}

		/// <summary>
		/// Reads a public or non-public instance field by name. An unknown name makes GetField
		/// return null, so GetValue throws, and a wrong T throws InvalidCastException.
		/// </summary>
		static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
				| System.Reflection.BindingFlags.Public).GetValue(owner);
		}

		/// <summary>
		/// Looked up again on each access, so it always refers to the GachaPopUp of the current
		/// scene, or null if there is none.
		/// </summary>
		static GachaPopUp Popups
		{
			get { return UnityEngine.Object.FindObjectOfType<GachaPopUp>(); }
		}

		[Fact]
		public void GachaListsTheGachasAndDrawsOneWithJewels()
		{
			using (Harness h = OpenGacha())
			{
				// The dump is taken once and shows the gacha period, the ten-draw price and the
				// 100 jewels the default record holds.
				string dump = Player.Dump();
				Assert.Contains("GachaKikan text=\"4/1〜12/31\"", dump);
				Assert.Contains("GachaUseJuel10 text=\"90\"", dump);
				Assert.Contains("HaveJuel text=\"100\"", dump);

				h.Call("GachaSelectViewController.Gacha1");
				h.Call("GachaSceneController.SelectPay", "true");
				// Ten frames let the payment confirm popup open before it is checked.
				Player.Step(10);
				Assert.True(Popups.CoinBg.activeSelf);
				// AfterCoin shows the jewels left after this draw: with 100 held, it shows 90.
				Assert.Equal("90個", Popups.CoinBg.GetComponent<GachaCoinPopup>().AfterCoin.text);

				h.Call("GachaPopupingController.GachaConfirmPopup");
				// The draw request must be logged before going offline, so that only the later
				// image loads fail.
				h.Run(() => h.Sent("gacha.php"));
				// The result's item image cannot be loaded: the loading still ends with the start button.
				h.Offline();
				h.Run(() => Player.ActiveScene == "GachaResult" && Field<GameObject>(GachaResultController.Instance, "StartButton").activeSelf);
				// gem "1" and limit "1" are the fields of a single jewel draw. The ten-draw test
				// checks limit "10" instead.
				Assert.True(h.Sent("gacha.php", "gem", "1"));
				Assert.True(h.Sent("gacha.php", "limit", "1"));
				// The first drawn item id comes from the server's reply as it is stored in
				// UserStatusManager.
				Assert.Equal("101", UserStatusManager.Instance.GetGachaResults().t_item[0].item_id);
			}
		}

		[Fact]
		public void TooFewJewelsShowTheNotEnoughPopupAndDrawNothing()
		{
			// Setting coin to 5 overrides the record's jewels, so the draw cannot be paid.
			using (Harness h = OpenGacha("coin", "5"))
			{
				h.Call("GachaSelectViewController.Gacha1");
				h.Call("GachaSceneController.SelectPay", "true");
				Player.Step(10);
				Assert.True(Popups.NotEnoughJuelPopup.activeSelf);
				// The coin confirm popup stays hidden, so no confirm can be pressed.
				Assert.False(Popups.CoinBg.activeSelf);
				Assert.Equal("5個", Popups.NotEnoughJuelPopup.GetComponent<NotEnoughJuelPopup>().CountText.text);
				// With a field and no value, Sent matches any gacha.php request that carries a
				// draw field, whatever its value.
				Assert.False(h.Sent("gacha.php", "draw"));
			}
		}

		[Fact]
		public void TooFewTicketsForATicketDrawShowTheNotEnoughTicketPopup()
		{
			// Nine tickets are held, which the test expects to be fewer than this draw costs.
			using (Harness h = OpenGacha("gacha_ticket", "9"))
			{
				h.Call("GachaSelectViewController.Gacha1");
				h.Call("GachaSceneController.SelectPay", "false");
				Player.Step(10);
				Assert.True(Popups.NotEnoughTicketPopup.activeSelf);
				Assert.False(Popups.TicketBg.activeSelf);
				Assert.False(h.Sent("gacha.php", "draw"));
			}
		}

		[Fact]
		public void MypageGachaTabShowsPricesAndDrawsOne()
		{
			// Mypage counts as ready once the footer controller exists.
			using (Harness h = Open("Mypage", () => FooterController.instance != null))
			{
				h.Call("FooterController.activeGacha");
				GachaController gacha = UnityEngine.Object.FindObjectOfType<GachaController>();
				// The prices arrive with the server's reply, so the test waits for the single
				// price before reading the five-draw price.
				h.Run(() => gacha.SingleGachaPrice.text == "10");
				Assert.Equal("45", gacha.FiveGachaPrice.text);
				// Opening the tab fetches the limited gacha's settings with setting "1".
				Assert.True(h.Sent("limited_gacha.php", "setting", "1"));

				// The argument "1" is the draw count; the confirm body below quotes a cost of 10
				// jewels.
				h.Call("GachaController.tappedStartGacha", "1");
				Player.Step(10);
				Assert.Equal("10ジュエル消費してガチャを引きます。\nよろしいですか？", PopupManager.Instance.SelectBody.text);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => gacha.GachaAnime.activeSelf);
				Assert.True(h.Sent("gacha.php", "limit", "1"));
				// Two taps, 40 frames apart, carry the animation on to the single item popup.
				h.Call("GachaController.tappedAnimation");
				Player.Step(40);
				h.Call("GachaController.tappedAnimation");
				GachaPopupController popups = UnityEngine.Object.FindObjectOfType<GachaPopupController>();
				h.Run(() => popups.ItemGetSinglePopup.activeSelf);
				Assert.Equal("アイテム101\nをゲットしたよ！", gacha.SingleItemGetText.text);
				// The item's kind text is checked as well as its name.
				Assert.Equal("壁紙ゲット！", gacha.SingleItemKindText.text);
			}
		}

		[Fact]
		public void MypageGachaTabDrawsFiveOfTheNormalAndTheLimitedGacha()
		{
			using (Harness h = Open("Mypage", () => FooterController.instance != null))
			{
				h.Call("FooterController.activeGacha");
				GachaController gacha = UnityEngine.Object.FindObjectOfType<GachaController>();
				LimitedGachaController limited = UnityEngine.Object.FindObjectOfType<LimitedGachaController>();
				// Both controllers live in the tab at once; the wait holds until both show their
				// five-draw price of 45.
				h.Run(() => gacha.FiveGachaPrice.text == "45" && limited.FiveGachaPrice.text == "45");
				// A five-draw: confirm, open the five cards, then the result popup lists them (read before it is closed).
				string DrawFive(string controller, GameObject anime, GameObject popup, Text list)
				{
					h.Call(controller + ".tappedStartGacha", "5");
					Player.Step(10);
					h.Call("PopupManager.OnPressAcceptBtn");
					h.Run(() => anime.activeSelf);
					// Six taps, each followed by 40 frames, carry the animation through the five
					// cards to the result popup.
					for (int i = 0; i < 6; i++)
					{
						h.Call(controller + ".tappedAnimation");
						Player.Step(40);
					}
					h.Run(() => popup.activeSelf);
					string shown = list.text;
					h.Call(controller + ".tappedCloseResultPopup");
					return shown;
				}
				// The normal gacha's reply alternates items 101 and 102, and the list shows them
				// in the order drawn.
				Assert.Equal("・アイテム101\n・アイテム102\n・アイテム101\n・アイテム102\n・アイテム101", DrawFive("GachaController", gacha.GachaAnime,
					UnityEngine.Object.FindObjectOfType<GachaPopupController>().ItemGetFivePopup, gacha.FiveItemGetText));
				// The limited gacha returns item 201 five times, joined with line breaks just as
				// the list shows them.
				Assert.Equal(string.Join("\n", Enumerable.Repeat("・アイテム201", 5)), DrawFive("LimitedGachaController", limited.GachaAnime,
					UnityEngine.Object.FindObjectOfType<LimitedGachaPopupController>().ItemGetFivePopup, limited.FiveItemGetText));
				// Both five-draws reached the server with limit "5".
				Assert.True(h.Sent("gacha.php", "limit", "5") && h.Sent("limited_gacha.php", "limit", "5"));
			}
		}

		[Fact]
		public void GachaResultRevealsTheNewItemThenItsGridAndGoesBack()
		{
			using (Harness h = OpenGacha("is_tutofinish", "1"))
			{
				DrawOne(h);
				// Starts the reveal. The card may take up to 90 frames to appear, and its new mark
				// up to 10 more.
				h.Call("GachaResultController.ViewGachaResultSolo");
				GameObject card = Field<GameObject>(GachaResultController.Instance, "gacharesult");
				h.Run(() => card.activeSelf, 90);
				GachaResultDisplayController display = card.GetComponent<GachaResultDisplayController>();
				// gachanew is read by reflection on the display controller attached to the card
				// object.
				h.Run(() => Field<GameObject>(display, "gachanew").activeSelf, 10);

				// The tap leaves the card for the grid, whose GachaItemList rows are created
				// later; that is why the test waits for a child row.
				h.Call("GachaResultDisplayController.Tapped");
				GameObject grid = GachaResultController.Instance.gachagrid;
				h.Run(() => grid.activeInHierarchy && grid.GetComponentInChildren<GachaItemList>() != null, 60);
				Assert.True(grid.GetComponentInChildren<GachaItemList>().New.activeSelf);

				h.Call("GachaResultController.ReturnGachaSceme");
				h.Run(() => Player.ActiveScene == "Gacha");
			}
		}

		[Fact]
		public void TenDrawShowsTenCardsAndTheFragmentsOfTheRepeats()
		{
			using (Harness h = OpenGacha())
			{
				// Gacha10 goes straight to the confirm, with no SelectPay step.
				h.Call("GachaSelectViewController.Gacha10");
				h.Call("GachaPopupingController.GachaConfirmPopup");
				h.Run(() => Player.ActiveScene == "GachaResult" && Field<GameObject>(GachaResultController.Instance, "StartButton").activeSelf);
				Assert.True(h.Sent("gacha.php", "limit", "10"));
				h.Call("GachaResultController.ViewGachaResultSolo");
				h.Run(() => UnityEngine.Object.FindObjectOfType<GachaResultDisplayController>() != null, 90);
				// One tap for each of the ten cards.
				for (int i = 0; i < 10; i++)
				{
					h.Call("GachaResultDisplayController.Tapped");
				}
				// Ten cells, the three first draws new; the seven repeats each bring fragments.
				GameObject grid = GachaResultController.Instance.gachagrid;
				// GetComponentsInChildren(false) counts only active rows, so inactive cells do not
				// count toward the ten.
				h.Run(() => grid.activeInHierarchy && grid.GetComponentsInChildren<GachaItemList>(false).Length == 10, 60);
				// Three new out of ten leaves seven repeats, which is the fragment count checked
				// below.
				Assert.Equal(3, grid.GetComponentsInChildren<GachaItemList>(false).Count(c => c.New.activeSelf));

				// A new card's tap shows its detail with its image; the detail closes; a repeat's tap opens nothing.
				GameObject detail = Field<GameObject>(GachaResultController.Instance.gachaItemDetailPopup, "GachaDetailPopup");
				// Press picks a "Node(Clone)" by its second argument; the one picked here is
				// expected to be a new card, and the one at 9 a repeat.
				Assert.True(Player.Press("Node(Clone)", 1));
				// The detail must be fully faded in, and the item's image must have been
				// requested.
				h.Run(() => Harness.Shown(detail) && h.Sent("item_101.png"), 60);
				h.Call("GachaItemDetailPopup.CloseGachaDetail");
				h.Run(() => !detail.activeSelf, 60);
				Assert.True(Player.Press("Node(Clone)", 9));
				Player.Step(30);
				Assert.False(detail.activeSelf);
				GameObject popup = GachaResultController.Instance.KakeraCheckPopup;
				// The fragment popup may take up to 200 frames, and it needs one child per repeat,
				// which makes seven.
				h.Run(() => popup.activeSelf && GachaResultController.Instance.KakeraGrid.transform.childCount == 7, 200);
				// Empty texts are dropped, and each of the seven that remain reads "x3".
				Assert.Equal(Enumerable.Repeat("x3", 7), Harness.Texts(GachaResultController.Instance.KakeraGrid).Where(t => t != ""));
			}
		}

		/// <summary>
		/// Scans the direct children of the list content and returns the first row whose title
		/// matches, or null. Open uses that null as "not listed yet". Every child must carry an
		/// ExchangeContentController.
		/// </summary>
		static ExchangeContentController Row(string title)
		{
			foreach (Transform row in UnityEngine.Object.FindObjectOfType<ExchangeSceneController>().SetContent.transform)
			{
				ExchangeContentController c = row.GetComponent<ExchangeContentController>();
				if (c.title.text == title) return c;
			}
			return null;
		}

		[Fact]
		public void ExchangeTradesPointsForAnItem()
		{
			// The player starts with 30 points. The scene is ready once the last row, 302, has
			// been built.
			using (Harness h = Open("Exchange", () => Row("交換アイテム302") != null, "gache_point", "30"))
			{
				ExchangeSceneController scene = UnityEngine.Object.FindObjectOfType<ExchangeSceneController>();
				Assert.Equal("30", scene.GachaPoint.text);
				Row("交換アイテム301").ClickExchange();
				Player.Step(10);
				Assert.True(scene.PopupConfirm.activeSelf);
				// 20 are left of the 30 points, so item 301 costs 10.
				Assert.Equal("20", scene.afterexchange.text);

				// The record is set to 20 before the confirm, so the server's state after the
				// exchange matches the 20 expected on screen.
				h.Server.Player["gache_point"] = "20";
				h.Call("ExchangeSceneController.ConfirmPopup");
				h.Run(() => PopupManager.Instance.AlertBody.text == "交換しました！");
				Assert.True(h.Sent("t_exchanges.php", "item_id", "301"));
				h.Call("PopupManager.OnPressAcceptBtn");
				Assert.Equal("20", scene.GachaPoint.text);
				Assert.False(scene.PopupConfirm.activeSelf);
			}
		}

		[Fact]
		public void AnItemThePointsDoNotReachIsNotOffered()
		{
			using (Harness h = Open("Exchange", () => Row("交換アイテム302") != null, "gache_point", "30"))
			{
				ExchangeContentController row = Row("交換アイテム302");
				// With 30 points, row 302 shows only its disabled state, while row 301 is enabled.
				Assert.True(row.disable.activeSelf);
				Assert.False(row.enable.activeSelf);
				Assert.True(Row("交換アイテム301").enable.activeSelf);
			}
		}
	}
}
