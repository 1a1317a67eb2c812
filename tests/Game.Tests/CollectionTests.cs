/*
 * Drives the game headless through the Harness to test the character book, card detail, feeding,
 * card story, my-page voices and the character profile. Each test loads scenes, invokes game
 * handlers by name with h.Call, and steps frames with h.Run until a condition holds. It then
 * checks both the UI and the requests the harness's server logged. Helpers build on each other:
 * OpenFirstCard starts with OpenCharacter, and Card goes through Book. Tests that need other
 * server data rewrite a reply file from DataDir with SetReply before the first load.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The character book, a card's detail, feeding and card story, my-page voices, the character profile.
	/// </summary>
	public class CollectionTests
	{
		/// <summary>
		/// Looked up again on every call, so it follows the Collection scene when it is reloaded,
		/// as after the card story returns to it.
		/// </summary>
		static CollectionSceneController Book()
		{
			return UnityEngine.Object.FindObjectOfType<CollectionSceneController>();
		}

		static StoryCardPopup Card()
		{
			return Book().CardDetail.GetComponent<StoryCardPopup>();
		}

		/// <summary>
		/// A NullReferenceException while the status is still missing counts as not loaded, so the
		/// condition can be polled from the first frame on.
		/// </summary>
		static bool StatusLoaded()
		{
			try { return UserStatusManager.Instance.GetMasterLevel() != null; }
			catch (NullReferenceException) { return false; }
		}

		/// <summary>Splash to Top (until top.php's user status is in), then the Collection scene with character 1's detail open.</summary>
		static void OpenCharacter(Harness h)
		{
			h.Load("Splash", () => Player.ActiveScene == "Top" && StatusLoaded(), 900);
			h.Load("Collection", () => CollectionPopup.instance != null);
			h.Call("CollectionSceneController.TappedChractorDetail", "1");
			h.Run(() => Book().CharaDetail.activeSelf);
		}

		/// <summary>Opens the card list and taps its first card; runs until the card's detail (t_collection.php init) is shown.</summary>
		static void OpenFirstCard(Harness h)
		{
			OpenCharacter(h);
			h.Call("CollectionSceneController.TappedChractorCardList");
			GameObject grid = Book().CardList.GetComponent<CollectionCardList>().Grid;
			// Pressing "Node(Clone)" is only meaningful once the list's nodes exist, so the run
			// waits for both of them first.
			h.Run(() => grid.transform.childCount == 2);
			Assert.True(Player.Press("Node(Clone)"));
			// FoodText stays empty until the detail is filled from the t_collection.php reply, so
			// any text means the card is shown.
			h.Run(() => Card().FoodText.text != "");
		}

		/// <summary>Whether a request to the endpoint carried all the fields with those values.</summary>
		static bool SentAll(Harness h, string endpoint, params string[] fieldsAndValues)
		{
			// The log is read under its own lock, so the query sees one consistent list against
			// any writer that locks it too.
			lock (h.Server.Log)
			{
				// Arguments are name/value pairs checked against a single request:
				// ("readed","1","user_card_id","1") gives i = 0 and 1, testing fields readed and
				// user_card_id. With integer division an odd trailing name is ignored, and with no
				// pairs any request to the endpoint matches.
				return h.Server.Log.Any(r => r.Path.EndsWith("/" + endpoint) && Enumerable.Range(0, fieldsAndValues.Length / 2).All(i =>
					r.Fields.ContainsKey(fieldsAndValues[2 * i]) && r.Fields[fieldsAndValues[2 * i]] == fieldsAndValues[2 * i + 1]));
			}
		}

		static int Requests(Harness h)
		{
			lock (h.Server.Log)
			{
				// Counts only requests whose path starts with "/api/"; the profile test compares
				// this before and after to prove no request was made.
				return h.Server.Log.Count(r => r.Path.StartsWith("/api/"));
			}
		}

		/// <summary>Runs until the card story's balloon has typed the whole line.</summary>
		static void Line(Harness h, string text)
		{
			// The balloon types its line over several frames, so both the full text and _isReading
			// going false are required before the next tap.
			h.Run(() => UnityEngine.Object.FindObjectOfType<CardStoryBaloonController>().MessageText.text == text && !CardStoryController.Instance._isReading, 150);
		}

		static Transform Episode(int index)
		{
			return Card().EpisodeGrid.transform.GetChild(index);
		}

		[Fact]
		public void CharacterBookShowsTheListsAndClearsTheBadgesSeen()
		{
			using (Harness h = new Harness())
			{
				// top.php reports a new card of character 1.
				string top = File.ReadAllText(Path.Combine(h.Server.DataDir, "top.json"));
				// Relies on top.json holding exactly "itemBadges":[]; if it does not, Replace
				// changes nothing and the badge assertion below fails.
				h.Server.SetReply("top", top.Replace("\"itemBadges\":[]", "\"itemBadges\":[{\"key\":\"card_601_1\",\"value\":\"1\"}]"));
				OpenCharacter(h);
				// The profile that the book fills is the popup its profile button opens.
				Assert.Equal("キャラ1", Book().ChatListCharaName.text);
				h.Call("CollectionPopup.viewProfilePopup");
				h.Run(() => Harness.Shown(Book().profilePopup.gameObject));
				Assert.Equal("キャラ1", Book().profilePopup.Name.text);
				Assert.Equal("Heights1", Book().profilePopup.Height.text);
				h.Call("CollectionPopup.hiddenProfilePopup");
				// The badge is still 1 after the profile, so only opening the card list clears it,
				// as the assertion of 0 after the list confirms.
				Assert.Equal(1, DataManeger.Instance.GetCharaBadge("1", "card"));

				h.Call("CollectionSceneController.TappedChractorCardList");
				GameObject grid = Book().CardList.GetComponent<CollectionCardList>().Grid;
				h.Run(() => grid.transform.childCount == 2);
				Assert.True(SentAll(h, "t_collection.php", "story_card", "1", "chara_id", "1"));
				Assert.Equal(0, DataManeger.Instance.GetCharaBadge("1", "card"));

				h.Call("CollectionSceneController.TappedBack");
				h.Run(() => Book().CharaDetail.activeSelf);
				h.Call("CollectionSceneController.TappedChractorStillList");
				h.Run(() => UnityEngine.Object.FindObjectOfType<StillThum>() != null);
				h.Call("StillThum.Tapped");
				CollectionStillDetail still = Book().StillDetail.GetComponent<CollectionStillDetail>();
				h.Run(() => still.gameObject.activeInHierarchy);
				Assert.Equal("エピソード1", still.Title.text);
				Assert.Contains("こんにちは", still.StoryText.text);
				h.Call("CollectionStillDetail.TappedVoice");
				h.Run(() => h.Sent("voice_1_1"));
			}
		}

		[Fact]
		public void CardStoryIsReadAndTheBookReopensTheCard()
		{
			using (Harness h = new Harness())
			{
				OpenFirstCard(h);
				// The count is rich text: one food given out of three needed; feeding turns it
				// into 2/3.
				Assert.Equal("<color=#FF0A81FF>1</color>/3", Card().FoodText.text);
				Episode(0).GetComponent<CollectionStoryList>().Click();
				h.Run(() => Player.ActiveScene == "CardStory" && CardStoryController.Instance.IsAssetBundleDownloadFinish);
				Assert.True(h.Sent("t_card_story.php", "card_episode_id", "1"));

				// The title waits for a touch, then the first line; the second line is a choice.
				Player.Step(30);
				Player.Touch();
				Line(h, "カードのお話。");
				h.Call("CardStoryController.tappedScreen");
				GameObject select = CardStoryController.Instance.Select;
				h.Run(() => select.activeSelf);
				h.Call("CardStoryController.tappedSelect01");
				Line(h, "うれしい！");
				h.Call("CardStoryController.tappedScreen");
				Line(h, "またね。");
				h.Call("CardStoryController.tappedScreen");

				// The run waits for any "readed" request; SentAll then checks that one request
				// carried the card and episode ids as well.
				h.Run(() => h.Sent("t_collection.php", "readed", "1"));
				Assert.True(SentAll(h, "t_collection.php", "readed", "1", "user_card_id", "1", "card_episode_id", "1"));
				h.Run(() => Player.ActiveScene == "Collection" && Book() != null && Book().CardDetail.activeSelf && Card().Title.text == "カード1");
			}
		}

		[Fact]
		public void FeedingWithFoodRaisesTheCount()
		{
			using (Harness h = new Harness())
			{
				OpenFirstCard(h);
				h.Call("StoryCardPopup.TappedGiveFood");
				Assert.Equal("このカードのストーリーを解放してもいいですか？", PopupManager.Instance.SelectBody.text);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => PopupManager.Instance.AlertBody.text == "ごはんをあげました！");
				Assert.True(h.Sent("t_collection.php", "result", "1"));
				Assert.Equal("<color=#FF0A81FF>2</color>/3", Card().FoodText.text);
			}
		}

		[Fact]
		public void FeedingWithoutFoodLeadsToTheMiniGame()
		{
			using (Harness h = new Harness())
			{
				string reply = File.ReadAllText(Path.Combine(h.Server.DataDir, "t_collection.json"));
				// With is_give_food set to "0" the card lacks food, so accepting the popup leads
				// to the Game scene and no "result" field is sent.
				h.Server.SetReply("t_collection", reply.Replace("\"is_give_food\":\"1\"", "\"is_give_food\":\"0\""));
				OpenFirstCard(h);
				h.Call("StoryCardPopup.TappedGiveFood");
				Assert.Equal("解放に必要なごはんが足りないよ\n魔法演習で集めよう！", PopupManager.Instance.SelectBody.text);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => Player.ActiveScene == "Game");
				Assert.False(h.Sent("t_collection.php", "result"));
			}
		}

		[Fact]
		public void CardEpisodeNotYetReadableIsLocked()
		{
			using (Harness h = new Harness())
			{
				OpenFirstCard(h);
				Assert.Equal("<color=#FF0B85>カードエピソード2</color> 攻略中", Card().EpisodeHas.text);
				Assert.False(Episode(0).GetComponent<CollectionStoryList>().LockIconOn.activeSelf);
				Assert.True(Episode(1).GetComponent<CollectionStoryList>().LockIconOn.activeSelf);
				Assert.False(Episode(1).GetComponent<Button>().interactable);
			}
		}

		[Fact]
		public void ChoosingAMyPageVoiceSendsItAndKeepsTheNewMyPage()
		{
			using (Harness h = new Harness())
			{
				OpenCharacter(h);
				TUserMypage before = DataManeger.Instance.t_user_mypage;
				h.Call("CollectionSceneController.TappedChractorVoiceList");
				h.Run(() => UnityEngine.Object.FindObjectOfType<CollectionVoice>() != null);
				CollectionVoice voice = UnityEngine.Object.FindObjectOfType<CollectionVoice>();
				Assert.Equal("トーク1", voice.Title.text);
				h.Call("CollectionVoice.Tapped");
				// The stored my-page is replaced as a new object when the reply arrives, so a
				// change of reference marks the update.
				h.Run(() => DataManeger.Instance.t_user_mypage != before);
				Assert.True(SentAll(h, "t_collection.php", "update", "1", "voice", "1", "item_id", "701", "on", "1"));
				Assert.True(voice.IsSet.activeSelf);
				Assert.Equal("voice_1_1", DataManeger.Instance.t_user_mypage.center_user_chara_voice[0].file_name);
			}
		}

		[Fact]
		public void CharacterProfileTurnsBeastAndShowsTheDetailWithoutTheServer()
		{
			using (Harness h = new Harness())
			{
				h.Load("Splash", () => Player.ActiveScene == "Top" && StatusLoaded(), 900);
				h.Load("Mypage", () => FooterController.instance != null && MypagePopupController.instance != null);
				Me.Instance.setPreCharaId("1");
				// Taken after both scenes have loaded, so only requests caused by the profile
				// actions below would change the count.
				int requests = Requests(h);
				h.Call("FooterController.activeCharaProfile");
				CharaProfileController profile = FooterController.instance.CharaProfilePanel.GetComponent<CharaProfileController>();
				Assert.True(profile.ToBeastButton.activeSelf);
				h.Call("CharaProfileController.OnClickTransformation", "true");
				h.Run(() => profile.ToNormalButton.activeSelf && profile.AvaterBeast.GetComponent<Image>().enabled);
				Assert.False(profile.Avater.GetComponent<Image>().enabled);
				h.Call("CharaProfileController.OnClickCharaDetail");
				// The detail's child "Bg/1" follows the character id set by setPreCharaId above.
				Assert.True(MypagePopupController.instance.CharaDetail.transform.Find("Bg/1").gameObject.activeSelf);
				Assert.Equal(requests, Requests(h));
			}
		}
	}
}
