using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
	/// <summary>Group talk, free talk (and the tutorial's end in it), skip drink, screenshot share, on the chat socket of the server stand-in.</summary>
	public class ChatTests
	{
		/// <summary>Splash and Top (registration, top.php), then the talk scene with its room list built.</summary>
		static GroupTalkSceneController ToGroupTalk(Harness h)
		{
			h.Load("Splash", () => Player.ActiveScene == "Top", 1200);
			h.Run(() => h.Sent("top.php"));
			h.Call("LoadingManager.LoadLevelAnime", "GroupTalk");
			h.Run(() => Player.ActiveScene == "GroupTalk" && GroupTalkSceneController.Instance.GroupData != null
				&& GroupTalkSceneController.Instance.Grid.transform.childCount == 3);
			Player.Step(2);
			return GroupTalkSceneController.Instance;
		}

		/// <summary>Splash and Top, then room 1 talked through half an hour ago (its life spent, 30 minutes of cooldown left).</summary>
		static void CoolDownRoom1(Harness h)
		{
			h.Load("Splash", () => Player.ActiveScene == "Top", 1200);
			Me.Instance.setGroupTalkLifeArea("1", "0");
			Me.Instance.SetRestLifeTimerArea("1", 1800f);
			Me.Instance.setDateOfExitArea("1");
		}

		/// <summary>Taps the first room and waits until the login popup has gone and the opening line is shown.</summary>
		static void EnterRoom(Harness h, GroupTalkSceneController talk)
		{
			h.Call("RoomList.Tapped");
			h.Run(() => talk.Chat.activeSelf && !talk.LoginPopup.activeSelf);
		}

		/// <summary>The lines of the balloons in one member's grid.</summary>
		static string[] Lines(GameObject grid)
		{
			return grid.GetComponentsInChildren<BallonObject>(true).Select(b => b.MessageText.text).ToArray();
		}

		/// <summary>What the player's own balloon shows (the scene's private MyBaloon).</summary>
		static string MyBaloonText(GroupTalkSceneController talk)
		{
			Component baloon = (Component)typeof(GroupTalkSceneController).GetField("MyBaloon", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(talk);
			Text text = baloon.gameObject.GetComponentInChildren<Text>(true);
			return text == null ? null : text.text;
		}

		static void Send(Harness h, string text)
		{
			Play.Program.Set("GroupTalkFormController.InputText", text);
			h.Call("GroupTalkFormController.OnClickSendBtn");
		}

		[Fact]
		public void GroupTalkSendsOverTheSocketAndEndsWithTheResult()
		{
			using (Harness h = new Harness())
			{
				GroupTalkSceneController talk = ToGroupTalk(h);
				EnterRoom(h, talk);
				Baloons baloons = UnityEngine.Object.FindObjectOfType<Baloons>();

				// A stamp goes out as its message form and is used up for the room.
				h.Call("GroupPopup.TappedStampSelctPopup");
				h.Run(() => talk.StampSelctPopup.gameObject.activeSelf && talk.StampSelctPopup.Grid.transform.childCount == 2);
				h.Call("GroupTalkStamp.Tapped");
				h.Call("StampSelctPopup.Send");
				h.Run(() => h.Sent("groupTalkEmitMe", "value", "[stamp:801]") && h.Sent("user_talk_status.php"));

				for (int i = 1; i <= 5; i++)
				{
					Send(h, "message " + i);
					h.Run(() => h.Sent("groupTalkGetReply", "value", "message " + i));
					h.Run(() => MyBaloonText(talk) == "message " + i || i == 5);
					Player.Step(150);
				}
				// One group reply for each message: the second member's line once each.
				Assert.Equal(5, Lines(baloons.CD0302GRID).Count(l => l == "いいね"));

				h.Run(() => PopupManager.Instance.AlertBody.text == "トークが終了したよ！", 900);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => h.Sent("group_talk.php", "result", "1") && talk.ResultPopup.GetComponent<GroupTalkResultPopup>().Grid.transform.childCount == 3);
				Assert.True(h.Sent("group_talk.php", "stamp", "1"));
				Assert.Equal("0", Me.Instance.getGroupTalkLifeArea("1"));
			}
		}

		[Fact]
		public void RoomAboveThePlayersLevelIsLocked()
		{
			using (Harness h = new Harness())
			{
				GroupTalkSceneController talk = ToGroupTalk(h);
				Transform room2 = talk.Grid.transform.GetChild(1);
				Assert.Equal("LimitedRoomList(Clone)", room2.name);
				Assert.Contains("ルーム2", Texts(room2.gameObject));
				Assert.Equal("RoomList(Clone)", talk.Grid.transform.GetChild(0).name);
			}
		}

		[Fact]
		public void RestingRoomShowsItsCooldown()
		{
			using (Harness h = new Harness())
			{
				CoolDownRoom1(h);
				GroupTalkSceneController talk = ToGroupTalk(h);
				Transform room1 = talk.Grid.transform.GetChild(0);
				Assert.Equal("NoRoomList(Clone)", room1.name);
				Assert.Contains(Texts(room1.gameObject), t => t.StartsWith("あと 0:"));
			}
		}

		[Fact]
		public void SentTextIsEscapedAndShownPlain()
		{
			using (Harness h = new Harness())
			{
				GroupTalkSceneController talk = ToGroupTalk(h);
				EnterRoom(h, talk);
				Send(h, "<b>\"A&B\"</b>");
				h.Run(() => h.Sent("groupTalkEmitMe", "value", "&lt;b&gt;&quot;A&amp;B&quot;&lt;&#x2F;b&gt;"));
				h.Run(() => MyBaloonText(talk) == "<b>\"A&B\"</b>");
			}
		}

		[Fact]
		public void FirstFreeTalkLineEndsTheTutorial()
		{
			using (Harness h = new Harness())
			{
				// The partner chosen (the record's chara 1, tutorial step 1), the free talk's first line levels up.
				h.Server.Player["is_tutofinish"] = "1";
				ToGroupTalk(h);
				h.Call("GroupListController.tappedFreeTalk");
				Assert.Equal("よろしくお願いします", FreeTalkController.Instance.InputText.text);
				h.Call("FreeTalkController.tappedSend");
				GameObject levelUp = CommonMenuPopupAdapter.Instance.LevelUpPopup;
				h.Run(() => Shown(levelUp) && h.Sent("t_user.php", "is_tutofinish", "4") && Me.Instance.isFinishTutorial(), 300);
				Assert.True(h.Sent("master_level.php", "add_master_point", "100"));
				Assert.Equal("1 → 2", levelUp.GetComponent<LevelUpController>().LvSmallText.text);

				// Its close opens the first level-up popup, which ends on my page with the header's buttons on.
				Assert.True(Player.Press("CloseBtn"));
				h.Run(() => Shown(CommonMenuPopupAdapter.Instance.FirstLevelUpPopup), 60);
				h.Call("FirstLevelUpPopupController.OnClickTutorialAllFinish");
				h.Call("LevelUpController.OnClickTutorialAllFinish");
				h.Run(() => Player.ActiveScene == "Mypage" && MypageSceneController.Instance != null, 600);
				CommonHeaderController header = CommonHeaderController.Instance;
				Player.Step(2);
				Assert.True(header.CoinBtn.enabled && header.LoversLvBtn.enabled);
				PlayerPrefs.SetString("age", "20");
				h.Call("CommonHeaderController.tappedShowShopCoinPopup");
				h.Run(() => CommonPopupManager.Instance.ShopCoinPopupObj.activeSelf, 60);
			}
		}

		[Fact]
		public void FreeTalkRepliesReachTheTalk()
		{
			using (Harness h = new Harness())
			{
				// A player past the tutorial (the server's record), whose partner is the record's chara 1.
				h.Server.Player["is_tutofinish"] = "4";
				ToGroupTalk(h);
				h.Run(() => Chara.instance.Status != null && Chara.instance.Status.Length == 7);
				h.Call("GroupListController.tappedFreeTalk");
				FreeTalkController free = FreeTalkController.Instance;
				Assert.Equal(Chara.instance.getCharaName("1"), free.TitleText.text);
				free.InputText.text = "こんにちは";
				h.Call("FreeTalkController.tappedSend");
				h.Run(() => h.Sent("publish", "value", "こんにちは"));
				h.Run(() => Texts(free.Content).Contains("うん") && Texts(free.Content).Contains("そうだね"), 300);
				Assert.Contains("こんにちは", Texts(free.Content));
				Assert.True(h.Sent("user_talk_status.php", "add_count", "1"));

				// Each reply's point is added once to the total the server keeps (1, then 2), below the next level's need.
				h.Run(() => h.Sent("master_level.php", "add_master_point", "1"), 120);
				free.InputText.text = "またね";
				h.Call("FreeTalkController.tappedSend");
				h.Run(() => h.Sent("master_level.php", "add_master_point", "2"), 300);
				h.Run(() => Me.Instance.getMasterPoint() == "2", 60);
				Assert.Equal("1", h.Server.Player["master_level"]);

				// A stamp from the strip shows as sent (the echo "[stamp:101]").
				h.Call("FreeTalkController.tappedOpenStampList", "1");
				Assert.True(Player.Press("StampList(Clone)"));
				h.Run(() => h.Sent("publish", "item_id", "101") && Rows(free.Content).Any(r => r.name == "ListMeImg(Clone)"), 120);
			}
		}

		[Fact]
		public void SkipDrinkIsUsedOnceThenTheShopIsOffered()
		{
			using (Harness h = new Harness())
			{
				// A new player holds one drink; its use sends the count left and opens the cooling room 1 again.
				CoolDownRoom1(h);
				GroupTalkSceneController talk = ToGroupTalk(h);
				Assert.Equal("NoRoomList(Clone)", talk.Grid.transform.GetChild(0).name);
				Assert.False(talk.TradeItemPopup.activeSelf || talk.PopupBg.activeSelf);
				h.Call("GroupTalkSceneController.TappedTradeItem");
				h.Run(() => talk.PopupBg.activeSelf, 60);
				h.Call("GroupTalkSceneController.UsedItem", "0");
				h.Run(() => h.Sent("t_user.php", "tp_recovery_count", "0") && !talk.TradeItemPopup.activeSelf);
				Assert.Equal("0", Me.Instance.getTpRecoveryCount());
				Assert.Equal("RoomList(Clone)", talk.Grid.transform.GetChild(0).name);

				h.Call("GroupTalkSceneController.TappedTradeItem");
				h.Run(() => PopupManager.Instance.SelectBody.text.StartsWith("スキップドリンクを持ってないよ！"), 60);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => CommonPopupManager.Instance.ShopItemPopupObj.activeSelf, 60);
			}
		}

		[Fact]
		public void ScreenshotShareAsksTheServerForTheReward()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["is_tutofinish"] = "4";
				SharePopupController.WasShow = false;
				ToGroupTalk(h);
				h.Run(() => Chara.instance.Status != null && Chara.instance.Status.Length == 7);
				h.Call("GroupListController.tappedFreeTalk");
				GameObject share = TalkPopupController.Instance.SharePopup;
				Assert.True(share.activeSelf);
				Assert.Equal("10<size=40>ジュエル</size>", share.GetComponent<SharePopupController>().TextObj.text);

				h.Call("ScreenshotUtill.saveScreenshot");
				h.Run(() => PopupManager.Instance.SelectTitle.text == "Twitter投稿", 120);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => h.Sent("user_status.php", "add_share_item", "1"));

				// A maintenance notice in place of the status fails the request: the loading goes and the error dialog opens.
				h.Server.SetReply("user_status", "mente");
				h.Call("ScreenshotUtill.saveScreenshot");
				h.Run(() => PopupManager.Instance.SelectTitle.text == "Twitter投稿", 120);
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "通信エラー", 120);
				Assert.False(LoadingManager.Instance.MiniLoading.activeSelf);
			}
		}
	}
}
