/*
 * Covers my page and what opens over it: the partner and voice, news, the login bonus, beginner
 * missions, the tutorial, level-up and server notices. Each test puts flags such as is_tutofinish
 * or master_level on the server's player record, or swaps a reply, before ToMypage, because the
 * replies fetched on the way to my page decide what appears there. Some replies are made by text
 * replacement on the JSON files in the server's data folder. Held reads a GameObject field of a
 * scene component by name through reflection, private ones included.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
	/// <summary>My page, tutorial, login bonus, beginner missions, level-up and system notices.</summary>
	public class MypageTests
	{
		/// <summary>A field the scene sets (serialized, maybe private).</summary>
		static GameObject Held(object owner, string field)
		{
			// The cast fails if the field holds something other than a GameObject, and GetValue
			// fails if the name is unknown.
			return (GameObject)owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
		}

		[Fact]
		public void MypageDressesThePartnerAndSpeaksWhenTapped()
		{
			using (Harness h = new Harness())
			{
				h.ToMypage();
				MypageSceneController mypage = MypageSceneController.Instance;
				// Sent matches any logged path that ends with the name, so image and voice fetches
				// can be waited on too.
				h.Run(() => h.Sent("naked_1.png"));
				// One partner is shown in the center; the left slot and the next-story button stay
				// hidden.
				Assert.True(Held(mypage, "Center").activeSelf);
				Assert.False(Held(mypage, "Left").activeSelf);
				Assert.False(mypage.NextStory.activeSelf);

				// The scene's time-of-day lines for the partner (index 0) are the same as the saved one.
				foreach (string[] lines in new[] { mypage.MorningText, mypage.NoonText, mypage.NightText }) lines[0] = "ボイス1";
				// Every time-of-day table is given the same first line and voice file, so the tap
				// plays voice_1_1 whatever hour the clock gives.
				foreach (string[] files in new[] { mypage.Morning, mypage.Noon, mypage.Night }) files[0] = "voice_1_1";
				h.Call("MypageSceneController.TappedCenter");
				// The partner's speech bubble fills with the line once the voice has been fetched.
				h.Run(() => mypage.CenterVoceText.text == "ボイス1", 300);
				Assert.True(h.Sent("voice_1_1"));
				Assert.True(mypage.CenterVoce.activeSelf);

				h.Call("MyPageBigButtonController.OnClickLoadGachaSecene");
				h.Run(() => Player.ActiveScene == "Gacha", 300);
			}
		}

		[Fact]
		public void NewsOpensOnTheFirstArrivalOnlyAndThenTheLevelPromptComes()
		{
			using (Harness h = new Harness())
			{
				// Level 25 and a finished tutorial lead to the level prompt once the news has been
				// shown.
				h.Server.Player["is_tutofinish"] = "1";
				h.Server.Player["master_level"] = "25";
				string top = System.IO.File.ReadAllText(System.IO.Path.Combine(h.Server.DataDir, "top.json"));
				// Replace changes every entry whose has_get is 0 and can_get is 1, so no
				// login-bonus day is left to claim and its popup does not come up.
				h.Server.SetReply("top", top.Replace("\"has_get\":\"0\",\"can_get\":\"1\"", "\"has_get\":\"1\",\"can_get\":\"0\""));
				h.ToMypage();
				GameObject news = CommonPopupManager.Instance.InformationPopupObj;
				// Shown needs full alpha, so the wait lasts until the news has faded in.
				h.Run(() => Shown(news), 120);
				h.Call("CommonPopupManager.hiddenInformationPopup");

				MypageSceneController first = MypageSceneController.Instance;
				h.Call("FooterButtonController.OnClickLoadMyPageSecene");
				// Loading my page again makes a new controller instance; the wait is for that one,
				// not the first.
				h.Run(() => MypageSceneController.Instance != first && MypageSceneController.Instance != null, 600);
				h.Run(() => PopupManager.Instance.SelectTitle.text == "LV25クリア!", 120);
				Assert.False(news.activeSelf);
				// Assert.Single with a predicate proves the news was fetched exactly once across
				// both arrivals.
				lock (h.Server.Log) Assert.Single(h.Server.Log, r => r.Path.EndsWith("/t_news.php"));
			}
		}

		[Fact]
		public void LoginBonusOffersTheDayAndSendsTheClaim()
		{
			using (Harness h = new Harness())
			{
				h.ToMypage();
				LoginBonusController board = Held(MypageSceneController.Instance, "LoginBouns").GetComponent<LoginBonusController>();
				h.Run(() => board.LoginBonusGetPopup.activeSelf, 120);
				// Day 1's reward is offered in the get popup.
				Assert.Equal("ジュエルx10GET！", board.ItemTextOnPopup.text);

				h.Call("LoginBonusController.OnClickGetPopupOk");
				h.Run(() => h.Sent("user_status.php", "update_login_bonus", "1"));
				// Mission 9 is the day-2 bonus's, so the day-1 claim leaves it.
				h.Run(() => UserStatusManager.Instance.getLoginBonus()[0].has_get == "1");
				Assert.False(h.Sent("beginner_mission.php", "beginner_mission_id", "9"));
				h.Call("MypageSceneController.CloseLoginBouns");
				h.Run(() => !MypageSceneController.Instance.LoginBouns.activeSelf, 60);
			}
		}

		[Fact]
		public void ADayAlreadyGotIsNotOfferedAgain()
		{
			using (Harness h = new Harness())
			{
				string top = System.IO.File.ReadAllText(System.IO.Path.Combine(h.Server.DataDir, "top.json"));
				// The same replacement as in the news test marks every claimable day as already
				// got.
				h.Server.SetReply("top", top.Replace("\"has_get\":\"0\",\"can_get\":\"1\"", "\"has_get\":\"1\",\"can_get\":\"0\""));
				h.ToMypage();
				LoginBonusController board = Held(MypageSceneController.Instance, "LoginBouns").GetComponent<LoginBonusController>();
				// Ninety frames give the get popup time to appear if it would.
				Player.Step(90);
				Assert.False(board.LoginBonusGetPopup.activeSelf);
				// The first day's cell shows its stamp instead.
				Assert.True(board.ItemGrid.transform.GetChild(0).Find("Stamp").gameObject.activeSelf);
				Assert.False(h.Sent("user_status.php", "update_login_bonus"));
			}
		}

		[Fact]
		public void BeginnerMissionButtonStampsAndTakesEachClearedReward()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["is_tutofinish"] = "1";
				h.ToMypage();
				BeginnerMButton button = UnityEngine.Object.FindObjectOfType<BeginnerMButton>();
				// The badge shows 2 once the mission list has been fetched with clear_all.
				h.Run(() => button.BagueCount.text == "2", 120);
				Assert.True(h.Sent("beginner_mission.php", "clear_all", "1"));

				h.Call("BeginnerMButton.Tapped");
				Transform panel = MypageSceneController.Instance.BeginnerMission.transform;
				// Mission 1 is cleared, so its stamp animates; mission 3 is not, so it shows its
				// try button and no stamp.
				Assert.True(panel.Find("Mission1").GetComponent<BeginerMissionNode>().Stamp.GetComponent<Animator>().enabled);
				Assert.True(panel.Find("Mission3").GetComponent<BeginerMissionNode>().TryButton.activeSelf);
				Assert.False(panel.Find("Mission3").GetComponent<BeginerMissionNode>().Stamp.activeSelf);
				h.Run(() => !button.Bague.activeSelf, 120);
				// The rewards of missions 1 and 2 are taken, and the badge hides once they have
				// been.
				Assert.True(h.Sent("user_status.php", "beginner_mission_id", "1") && h.Sent("user_status.php", "beginner_mission_id", "2"));
				Assert.False(h.Sent("user_status.php", "beginner_mission_id", "3"));
			}
		}

		[Fact]
		public void TutorialPartnerChoiceFinishesTheFirstTurn()
		{
			using (Harness h = new Harness())
			{
				// The first talk's reply carries its own badge counts (three presents).
				string status = System.IO.File.ReadAllText(System.IO.Path.Combine(h.Server.DataDir, "user_status.json"));
				// Only the text from the add_episode_talk+isTutorial entry on has its badge_gift
				// of 1 raised to 3; the part before it is kept as it was.
				int tutorial = status.IndexOf("\"add_episode_talk+isTutorial\"");
				h.Server.SetReply("user_status", status.Substring(0, tutorial) + status.Substring(tutorial).Replace("\"badge_gift\":1", "\"badge_gift\":3"));
				h.ToMypage();
				// In the tutorial the header's level and jewel buttons are locked and no limited offer is fetched.
				CommonHeaderController header = CommonHeaderController.Instance;
				// During the tutorial the limited-offer balloon must not show.
				h.Run(() => !header.RemainTimeBalloon.activeSelf, 10);
				Assert.False(header.CoinBtn.enabled);
				Assert.False(header.LoversLvBtn.enabled);
				// The tutorial's panels: step 0's, then the next one; the partner's profile, and its confirm (mypage.php) shows step 11's.
				TutorialController panels = UnityEngine.Object.FindObjectOfType<TutorialController>();
				h.Run(() => panels.Tutorials[0].activeSelf, 10);
				h.Call("TutorialController.TappedNext");
				// TappedNext hides panel 0 and shows panel 1; panel 23 stays hidden.
				Assert.True(panels.Tutorials[1].activeSelf && !panels.Tutorials[0].activeSelf && !panels.Tutorials[23].activeSelf);
				h.Call("TutorialController.TappedChractorDetail", "2");
				Assert.Equal("キャラ2", panels.profilePopup.Name.text);
				h.Call("TutorialController.TappedComfirm");
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				// Accepting the partner sends mypage.php and brings up panel 11.
				h.Run(() => panels.Tutorials[11].activeSelf, 120);
				Assert.True(h.Sent("mypage.php", "center_user_chara_id", "2"));
				MypageSceneController first = MypageSceneController.Instance;
				h.Call("CharaCommonController.OnClickFirstCharaSelectBtn");
				h.Run(() => MypageSceneController.Instance != first && MypageSceneController.Instance != null, 600);
				// The gift badge reads 3, the count put into the altered reply.
				h.Run(() => FooterController.instance != null && FooterController.instance.GiftBoxBadgeText.text == "3", 60);
				Assert.True(h.Sent("user_status.php", "isTutorial", "1"));
				Assert.True(h.Sent("t_user.php", "is_tutofinish", "1"));
				Assert.True(h.Sent("chara.php"));
				Assert.Equal("1", Me.Instance.getIsTutoFinish());
				// The tutorial's end leaves the push list non-empty.
				Assert.False(GaoTalkPushWrap.isEmpty);
			}
		}

		[Fact]
		public void PassingALevelShowsTheLevelUpPopup()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["is_tutofinish"] = "1";
				h.ToMypage();
				// The state the partner choice leaves: partner 1 chosen, the characters' status loaded (chara.php).
				Me.Instance.setPreCharaId("1");
				Chara.instance.UpdateCharaData();
				h.Run(() => h.Sent("chara.php") && Chara.instance.Status != null);
				// The server's player record is at level 2 before AddPoint, so the reply reports
				// the rise from 1.
				h.Server.Player["master_level"] = "2";
				h.Call("UserStatusManager.AddPoint", "100");
				GameObject popup = CommonMenuPopupAdapter.Instance.LevelUpPopup;
				h.Run(() => popup.activeSelf, 120);
				// The popup shows the old and the new level, 1 and 2.
				Assert.Equal("1 → 2", popup.GetComponent<LevelUpController>().LvSmallText.text);
			}
		}

		[Theory]
		[InlineData("mente")]
		[InlineData("update")]
		[InlineData("custom:ただいま混み合っています")]
		public void ServerNoticesOnBeginnerMissionsLeadBackToSplash(string reply)
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["is_tutofinish"] = "1";
				h.Server.SetReply("beginner_mission", reply);
				h.ToMypage();
				PopupManager popups = PopupManager.Instance;
				// The maintenance reply has its own popup and is not followed further.
				if (reply == "mente")
				{
					h.Run(() => popups.MentePopup.activeSelf, 120);
					return;
				}
				h.Run(() => popups.Alert.activeSelf && popups.AlertBody.text != "", 120);
				// For the update reply the game shows a fixed store message; a custom reply shows
				// the text that follows its prefix.
				Assert.Equal(reply == "update" ? "新しいバージョンがあります。\nストアへ移動します。" : "ただいま混み合っています", popups.AlertBody.text);
				h.Call("PopupManager.OnPressAcceptBtn");
				// Accepting either alert goes back to Splash.
				h.Run(() => Player.ActiveScene == "Splash", 300);
			}
		}

		[Fact]
		public void DayChangeShowsTheDialogAndLeadsBackToSplash()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["is_tutofinish"] = "4";
				h.ToMypage();
				// The server's clock (as Splash sets it from lastaccess) ten seconds before midnight.
				NtpDate.Instance.Set("2017-04-01 23:59:50");
				PopupManager popups = PopupManager.Instance;
				h.Run(() => popups.AlertTitle.text == "日付変更のお知らせ", 600);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => Player.ActiveScene == "Splash", 300);
			}
		}
	}
}
