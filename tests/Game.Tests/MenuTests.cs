/*
 * Runs the menu popups opened from Mypage's footer and the requests made at startup. Most tests go
 * through ToMenu, which reaches Mypage with a preset name and opens the footer menu, then work
 * from the CommonPopupManager singleton. Popups count as open when Shown reports them fully faded
 * in, and list rows are read with Rows. Server traffic is checked with Sent or read from the
 * request log under its lock. Settings are read back from PlayerPrefs and from the audio sources,
 * and links from the player's list of opened URLs.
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
	/// <summary>News, help, settings, other menu (popups from my page's footer and menu); push registration, advertising id (at the start).</summary>
	public class MenuTests
	{
		/// <summary>Splash, Top, then the start button with a name already set leads to Mypage, where the footer's menu opens.</summary>
		static CommonPopupManager ToMenu(Harness h)
		{
			// ToMypage writes a first name into the record before Splash, so the start button
			// leads to Mypage.
			h.ToMypage();
			h.Call("FooterButtonController.OnClickShowMenu");
			// The same instance is used by each test to reach every popup below.
			return CommonPopupManager.Instance;
		}

		[Fact]
		public void NewsListsTheServersNewsAndShowsOneMarkedRead()
		{
			using (Harness h = new Harness())
			{
				CommonPopupManager menu = ToMenu(h);
				h.Call("FooterButtonController.OnClickShowInfo");
				InformationPopup news = menu.InformationPopupObj.GetComponent<InformationPopup>();
				// The wait needs both a fully faded-in popup and the two news rows from the
				// server.
				h.Run(() => Shown(menu.InformationPopupObj) && Rows(news.ScrollContents).Length == 2, 120);
				Transform[] rows = Rows(news.ScrollContents);
				Assert.Equal("お知らせ1", rows[0].Find("Title").GetComponent<Text>().text);
				// The rows keep the server's order, so the second row carries the second item's
				// date.
				Assert.Equal("2017-04-02", rows[1].Find("Date").GetComponent<Text>().text);

				// The row's click is invoked directly rather than pressed.
				rows[1].GetComponent<Button>().onClick.Invoke();
				h.Run(() => Shown(news.InfomationDetailPopup), 30);
				Assert.Equal("お知らせ2", news.InfomationDetailPopupTitle.text);
				Assert.Equal("本文2", news.InfomationDetailPopupBody.text);
				// The read report for the second item may follow the detail's display, so the test
				// waits for it.
				h.Run(() => h.Sent("t_news.php", "news_id", "2"));
				h.Call("CommonPopupManager.hiddenInformationDetailPopup");
				h.Run(() => !news.InfomationDetailPopup.activeSelf, 30);
				// Closing the detail leaves the list popup open.
				Assert.True(Shown(menu.InformationPopupObj));

				// The news page in the web view.
				h.Call("CommonPopupManager.ViewInformationAuto");
				WebInformationPopup web = menu.WebInformationPopupObj.GetComponent<WebInformationPopup>();
				h.Run(() => Shown(menu.WebInformationPopupObj), 30);
				Assert.Equal("お知らせ", web.title.text);
				// The web view's URL carries the player's uuid from Me.
				Assert.Equal("https://app.game.example/news/?uuid=" + Me.Instance.getUuId(), web.WebViewObject.currentUrl);
			}
		}

		[Fact]
		public void HelpListsTheServersContentsShowsOneAndCloses()
		{
			using (Harness h = new Harness())
			{
				CommonPopupManager menu = ToMenu(h);
				// The help list is reached through the other-menu popup.
				h.Call("CommonPopupManager.viewOtherPopup");
				h.Call("OtherPopup.TappedHelp");
				HelpPopup help = menu.HelpPopupObj.GetComponent<HelpPopup>();
				h.Run(() => Shown(menu.HelpPopupObj) && Rows(help.ScrollContents).Length == 2, 120);
				Assert.Equal("遊び方2", Rows(help.ScrollContents)[1].Find("Title").GetComponent<Text>().text);

				// The first row is pressed by its object name.
				Assert.True(Player.Press(Rows(help.ScrollContents)[0].name, 1));
				h.Run(() => Shown(help.HelpDetailPopup), 30);
				Assert.Equal("遊び方1", help.HelpTitle.text);
				Assert.Equal("説明1", help.HelpContent.text);

				// The detail is closed first, then the list, and each is waited on until it is
				// inactive.
				h.Call("CommonPopupManager.hiddenHelpDetailPopup");
				h.Run(() => !help.HelpDetailPopup.activeSelf, 30);
				h.Call("CommonPopupManager.hiddenHelpPopup");
				h.Run(() => !menu.HelpPopupObj.activeSelf, 30);
			}
		}

		[Fact]
		public void AHelpPageMessageLeadsToItsScene()
		{
			using (Harness h = new Harness())
			{
				CommonPopupManager menu = ToMenu(h);
				h.Call("CommonPopupManager.viewHelpWebPopup");
				UniWebView view = menu.WebInformationPopupObj.GetComponent<WebInformationPopup>().WebViewObject;
				h.Run(() => Shown(menu.WebInformationPopupObj), 30);
				// The help page's URL also carries the player's uuid.
				Assert.Equal("https://app.game.example/help/index.php?uuid=" + Me.Instance.getUuId(), view.currentUrl);

				// A voice the page asks for that cannot be loaded leaves the page's later messages working.
				h.Offline();
				// SimulateMessage hands the view a message URL, as the page itself would send.
				view.SimulateMessage("uniwebview://audio?file_name=voice_1");
				Player.Step(30);
				// The network comes back before the transition, so the Gacha scene's loads reach
				// the server.
				h.Online();
				view.SimulateMessage("uniwebview://transition?page=gacha");
				h.Run(() => Player.ActiveScene == "Gacha", 300);
				// Moving to Gacha closes both the web popup and the global menu.
				Assert.False(menu.WebInformationPopupObj.activeSelf);
				Assert.False(menu.GrobalMenu.activeSelf);
			}
		}

		[Fact]
		public void SettingsKeepTheChoicesAndTheCacheClearGoesBackToSplash()
		{
			using (Harness h = new Harness())
			{
				CommonPopupManager menu = ToMenu(h);
				h.Call("CommonPopupManager.viewSettingPopup");
				SettingPopup settings = menu.SettingPopupObj.GetComponent<SettingPopup>();
				h.Run(() => Shown(menu.SettingPopupObj), 30);

				// The slider value is set first because the handler called next takes it from the
				// slider.
				settings.VOICESlider.value = 0.6f;
				h.Call("SettingPopup.OnValueChengeVOICE");
				h.Call("SettingPopup.SetSpeedSlow");
				h.Call("SettingPopup.SetVibrationOff");
				Assert.Equal(0.6f, PlayerPrefs.GetFloat("voice"));
				Assert.Equal(0.6f, VoicePlayer.instance.GetComponent<AudioSource>().volume);
				// The slow speed is stored as 0.1 and vibration off as 0.
				Assert.Equal(0.1f, PlayerPrefs.GetFloat("speed"));
				Assert.Equal(0, PlayerPrefs.GetInt("vibration"));

				h.Call("SettingPopup.OnClickCacheCler");
				h.Run(() => PopupManager.Instance.SelectTitle.text == "ダウンロードデータの削除", 30);
				// Ten frames let the select popup open before it is accepted.
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				// Clearing the cache returns to Splash, and the settings popup ends closed.
				h.Run(() => Player.ActiveScene == "Splash", 120);
				h.Run(() => !menu.SettingPopupObj.activeSelf, 30);
			}
		}

		[Fact]
		public void AVolumeSetBelowTheLowestStaysAtTheLowest()
		{
			using (Harness h = new Harness())
			{
				CommonPopupManager menu = ToMenu(h);
				h.Call("CommonPopupManager.viewSettingPopup");
				SettingPopup settings = menu.SettingPopupObj.GetComponent<SettingPopup>();

				// 0 is below the lowest volume: the handler raises the slider, the stored
				// preference and the BGM volume all to 0.1.
				settings.BGMSlider.value = 0f;
				h.Call("SettingPopup.OnValueChengeBGM");
				Assert.Equal(0.1f, settings.BGMSlider.value);
				Assert.Equal(0.1f, PlayerPrefs.GetFloat("bgm"));
				Assert.Equal(0.1f, BgmPlayer.Instance.GetComponent<AudioSource>().volume);
			}
		}

		[Fact]
		public void OtherMenuOpensThePagesReplaysTheMovieAndGoesBackToTheTitle()
		{
			using (Harness h = new Harness())
			{
				CommonPopupManager menu = ToMenu(h);
				h.Call("CommonPopupManager.viewOtherPopup");
				string uuid = Me.Instance.getUuId();
				// Each tap opens one URL, so the seven taps produce the seven expected URLs in the
				// same order.
				foreach (string tap in new[] { "Official", "Twitter", "Contect", "Kiyaku", "Policy", "Law", "Credit" })
					h.Call("OtherPopup.Tapped" + tap);
				Assert.Equal(new[] {
					"http://www.game.example", "https://twitter.com/official_account",
					"https://app.game.example/contact/inquiry.php?uuid=" + uuid, "https://app.game.example/help/kiyaku.php?uuid=" + uuid,
					"https://app.game.example/help/policy.php?uuid=" + uuid, "https://app.game.example/help/law.php?uuid=" + uuid,
					"http://www.game.example/credit/" }, Player.OpenedUrls);

				OtherPopup other = menu.OtherPopupObj.GetComponent<OtherPopup>();
				h.Call("OtherPopup.TappedMovie");
				// While the movie plays, BLACK is shown in landscape; within 180 frames it hides
				// and the screen is back in portrait.
				Assert.True(other.BLACK.activeSelf);
				Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
				h.Run(() => !other.BLACK.activeSelf, 180);
				Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
				Assert.Equal("1", PlayerPrefs.GetString("has_not_first_access"));

				// Top takes the player back to the title and closes the other-menu popup.
				h.Call("OtherPopup.TappedTop");
				h.Run(() => Player.ActiveScene == "Top", 300);
				Assert.False(menu.OtherPopupObj.activeSelf);
			}
		}

		[Fact]
		public void TheStartRegistersThePushTokenAndReportsTheAdvertisingId()
		{
			using (Harness h = new Harness())
			{
				// The load ends only when both the push registration and the advertising id report
				// have been logged.
				h.Load("Splash", () => h.Sent("t_user.php", "is_push", "1") && h.Sent("t_user_ad.php"), 300);
				GameServer.Request push, ad;
				// The log is read under the same lock that Sent takes.
				lock (h.Server.Log)
				{
					push = h.Server.Log.First(r => r.Path.EndsWith("/t_user.php") && r.Fields.ContainsKey("is_push"));
					ad = h.Server.Log.First(r => r.Path.EndsWith("/t_user_ad.php"));
				}
				Assert.Equal(Me.Instance.getUuId(), push.Fields["uuid"]);
				Assert.False(string.IsNullOrEmpty(push.Fields["device_token"]));
				Assert.False(string.IsNullOrEmpty(ad.Fields["advertising_id"]));
				Assert.Equal(h.Server.Player["user_id"], ad.Fields["user_id"]);
				// The server stores the device token in the player record a little later, so the
				// test waits for it.
				h.Run(() => h.Server.Player["device_token"] == push.Fields["device_token"], 300);
			}
		}
	}
}
