using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
	/// <summary>The pushed talk from my page, the collection's chat with its phone call, the talk scene's group list, and the talk reply's error path.</summary>
	public class TalkTests
	{
		/// <summary>The pushed talk and its flags live on across scenes (statics): each test starts with none queued.</summary>
		static void NoPush()
		{
			GaoTalkPushWrap.push_story_talk_data = null;
			GaoTalkPushWrap.isEmpty = true;
			GaoTalkPushWrap.isShowing = false;
			TalkController.fromPush = false;
		}

		/// <summary>Splash, Top, then the collection with character 1's chat list built (t_collection.php chat).</summary>
		static CollectionSceneController ToChatList(Harness h)
		{
			h.Server.Player["first_name"] = "太郎";
			h.Load("Splash", () => Player.ActiveScene == "Top" && h.Sent("top.php"), 1200);
			Player.Step(5);
			h.Load("Collection", () => CollectionPopup.instance != null);
			CollectionSceneController book = UnityEngine.Object.FindObjectOfType<CollectionSceneController>();
			// The character's name, as the scene's inspector array holds it.
			book.Names[1] = "キャラ1";
			h.Call("CollectionSceneController.TappedChractorDetail", "1");
			h.Run(() => book.CharaDetail.activeSelf);
			h.Call("CollectionSceneController.TappedChractorChatList");
			h.Run(() => book.ChatList.GetComponent<CollectionChatList>().Grid.transform.childCount == 1);
			return book;
		}

		[Fact]
		public void PushedTalkOpensInTheTalkScene()
		{
			using (Harness h = new Harness())
			{
				NoPush();
				h.ToMypage();
				// The partner choice queues the first pushed talk (user_status.php isTutorial).
				MypageSceneController first = MypageSceneController.Instance;
				h.Call("CharaCommonController.OnClickFirstCharaSelectBtn");
				h.Run(() => MypageSceneController.Instance != first && MypageSceneController.Instance != null && !GaoTalkPushWrap.isEmpty, 600);
				// My page shows a queued push (MypageSceneController.SetUpMypage sets this flag).
				GaoTalkPushWrap.isShowing = true;
				GaoTalkPushWrap wrap = UnityEngine.Object.FindObjectOfType<MypagePopupController>().GaoTalk.GetComponent<GaoTalkPushWrap>();
				h.Run(() => wrap.GaoTalkPushTuto.activeSelf, 120);
				Assert.Contains("よろしくね", Texts(wrap.GaoTalkPushTuto));

				h.Call("GaoTalkPushWrap.startTalk");
				h.Run(() => Player.ActiveScene == "GroupTalk" && h.Sent("story_talk.php", "episode_talk_id", "1"), 600);
				GameObject talk = GroupTalkSceneController.Instance.Talk;
				h.Run(() => talk.activeSelf && Texts(talk.GetComponent<StoryTalkController>().Content).Contains("元気？"), 120);
				Assert.True(h.Sent("story_talk.php", "readed", "1"));
				Assert.False(TalkController.fromPush);
			}
		}

		[Fact]
		public void CollectionChatPlaysTheLinesAndTheCall()
		{
			using (Harness h = new Harness())
			{
				NoPush();
				CollectionSceneController book = ToChatList(h);
				h.Call("ChatList.Tapped");
				StoryTalkController story = book.Talk.GetComponent<StoryTalkController>();
				h.Run(() => book.Talk.activeSelf && story.InputField.text == "元気だよ、太郎です", 120);
				Assert.True(h.Sent("story_talk.php", "episode_talk_id", "2"));
				Assert.Contains("元気？", Texts(story.Content));
				Assert.True(story.SubmitButton.interactable);
				Assert.Equal("キャラ1", story.TitleText.text);

				// The player's line goes out with the tap; the next line rings the phone.
				h.Call("StoryTalkController.tappedNext");
				Assert.Contains("元気だよ、太郎です", Texts(story.Content));
				GameObject call = TalkPopupController.Instance.CallPopup;
				h.Run(() => call.activeSelf, 120);
				CallPopupController phone = call.GetComponent<CallPopupController>();
				Assert.True(phone.Calling.activeSelf);

				h.Call("CallPopupController.AnswerThePhone");
				h.Run(() => h.Sent("voice_call_1") && !call.activeSelf && !book.Talk.activeSelf, 120);
			}
		}

		[Fact]
		public void TalkPushedWithTheTopDataEndsBackOnMypage()
		{
			using (Harness h = new Harness())
			{
				NoPush();
				// top.php's user status names a pushed talk, which my page offers (PushBg) once the news closes.
				h.ToMypage();
				h.Call("MypageSceneController.CloseInfomationPopup");
				GameObject push = MypageSceneController.Instance.PushBg;
				h.Run(() => Shown(push), 60);
				Assert.Equal(new[] { "キャラ1", "電話" }, new[] { push.GetComponent<PushBg>().Name.text, push.GetComponent<PushBg>().Message.text });
				h.Call("MypageSceneController.GoToTalk");
				h.Run(() => Player.ActiveScene == "Collection" && h.Sent("story_talk.php", "episode_talk_id", "5"), 600);
				CollectionSceneController book = UnityEngine.Object.FindObjectOfType<CollectionSceneController>();
				StoryTalkController story = book.Talk.GetComponent<StoryTalkController>();
				Assert.Equal("キャラ1", story.TitleText.text);
				h.Run(() => story.SubmitButton.interactable, 120);
				h.Call("StoryTalkController.tappedNext");
				h.Run(() => TalkPopupController.Instance.CallPopup.activeSelf, 120);
				h.Call("CallPopupController.AnswerThePhone");
				// The push's call ends back on my page, once.
				h.Run(() => Player.ActiveScene == "Mypage" && MypageSceneController.Instance != null, 600);
				Assert.False(DataManeger.Instance.isPush);
			}
		}

		[Fact]
		public void TalkGroupListShowsTheGroupsWithTheirUnreadCounts()
		{
			using (Harness h = new Harness())
			{
				NoPush();
				h.Load("Splash", () => Player.ActiveScene == "Top" && h.Sent("top.php"), 1200);
				h.Call("LoadingManager.LoadLevelAnime", "GroupTalk");
				GroupListController list = null;
				h.Run(() => Player.ActiveScene == "GroupTalk" && (list = UnityEngine.Object.FindObjectOfType<GroupListController>()) != null
					&& list.ScrollContents.transform.childCount == 2, 300);
				Assert.True(h.Sent("story_talk.php", "group", "1"));
				// The group without talks gets no row; only the group with an unread talk shows a badge.
				Transform first = list.ScrollContents.transform.GetChild(0), second = list.ScrollContents.transform.GetChild(1);
				Assert.Equal(new[] { "グループ1", "はじめまして", "1" }, Texts(first.gameObject).Where(t => t != "").ToArray());
				Assert.True(first.Find("Badge").gameObject.activeSelf);
				Assert.Equal("グループ2", second.Find("Name").GetComponent<Text>().text);
				Assert.False(second.Find("Badge").gameObject.activeSelf);
			}
		}

		[Fact]
		public void TalkUnderMaintenanceShowsTheNoticeAndNoLines()
		{
			using (Harness h = new Harness())
			{
				NoPush();
				CollectionSceneController book = ToChatList(h);
				h.Server.SetReply("story_talk", "mente");
				h.Call("ChatList.Tapped");
				h.Run(() => PopupManager.Instance.MentePopup.activeSelf, 120);
				Player.Step(60);
				Assert.Empty(Texts(book.Talk.GetComponent<StoryTalkController>().Content));
			}
		}
	}
}
