/*
 * Tests my page's story tab, the album, the map's episode save and resume, and a kare story
 * choice. The tests drive scenes through the Harness and its server, and check what the server was
 * sent. ToMypage takes a returning player from Splash to a loaded Mypage. Live finds the running
 * controllers, and Cells flattens paged lists.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Story tab on my page, album, and the choice of a kare story.</summary>
	public class StoryTabTests
	{
		/// <summary>A returning player (tutorial done, name set): Splash, Top, start, Mypage with the characters' status loaded.</summary>
		static Harness ToMypage()
		{
			// Setting first_name and is_tutofinish before Splash loads makes the player a
			// returning one. The caller owns the returned Harness and disposes it.
			Harness h = new Harness();
			h.Server.Player["first_name"] = "太郎";
			h.Server.Player["is_tutofinish"] = "1";
			h.Load("Splash", () => Player.ActiveScene == "Top", 1200);
			h.Call("TopButtonController.OnClickGameStart");
			// Mypage counts as ready only once its controller exists and Chara.instance.Status is
			// loaded, because the tests read character data right after.
			h.Run(() => Player.ActiveScene == "Mypage" && MypageSceneController.Instance != null && Chara.instance.Status != null);
			return h;
		}

		static T Live<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		/// <summary>The cells of a paged list, page by page.</summary>
		static Transform[] Cells(GameObject contents)
		{
			// This flattens two levels: the contents' children are pages and their children are
			// cells. Cell indexes therefore run across pages in order.
			return contents.transform.Cast<Transform>().SelectMany(page => page.Cast<Transform>()).ToArray();
		}

		[Fact]
		public void StoryTabListsThePartnersEpisodesAndATicketOpensTheNextOne()
		{
			using (Harness h = ToMypage())
			{
				h.Call("MypageSceneController.OnClickStoryBtn");
				CharaStoryController tab = Live<CharaStoryController>();
				Transform[] cells = Cells(tab.ScrollContents);
				// The partner has three episodes. 1-1 has no NowIcon, 1-2 is current, and 1-3 is
				// locked, which shows in its object name.
				Assert.Equal(new[] { "1-1", "1-2", "1-3" }, cells.Select(c => c.Find("Text").GetComponent<Text>().text));
				Assert.False(cells[0].Find("NowIcon").gameObject.activeSelf);
				Assert.True(cells[1].Find("NowIcon").gameObject.activeSelf);
				Assert.StartsWith("EpisodeListLocked", cells[2].name);
				Assert.Equal("第1章", tab.EpisodeName.text);
				Assert.Equal("1/3", tab.EpisodeCount.text);

				// Tapping the current episode opens the ticket popup a few steps later.
				cells[1].GetComponent<Button>().onClick.Invoke();
				Player.Step(10);
				MypagePopupController popups = MypagePopupController.instance;
				Assert.True(popups.TicketConsumePopup.activeSelf);
				Assert.Equal("第2話 - エピソード2", popups.TicketConsumeStoryTitle.text);
				Assert.Equal("チケットを1枚消費して\nストーリーを開始しますか？", popups.TicketConsumeDescription.text);
				popups.TicketConsumeOkBtn.onClick.Invoke();
				h.Run(() => Player.ActiveScene == "Story");
				// Confirming sends consume_ticket=1 with episode_id 102 and saves 102 in
				// PlayerPrefs.
				Assert.True(h.Sent("t_episode.php", "consume_ticket", "1"));
				Assert.True(h.Sent("t_episode.php", "episode_id", "102"));
				Assert.Equal("102", StoryController.episode.episode_id);
				Assert.Equal(102, PlayerPrefs.GetInt("save_episode_id"));
			}
		}

		/// <summary>An episode opened on the map is saved; after a restart the story button's はい resumes it with no ticket.</summary>
		[Fact]
		public void StoryButtonResumesTheEpisodeSavedOnTheMap()
		{
			using (Harness h = ToMypage())
			{
				h.Call("MyPageBigButtonController.OnClickLoadStorySelectSecene");
				// The lookup is re-run on each call, because it returns null until the map has
				// built an active cell for episode 4.
				Func<MapCellController> cell = () => Live<MapSceneController>()?.gameObject.GetComponentsInChildren<MapCellController>(false).FirstOrDefault(c => c.CellData != null && c.CellData.episode_id == "4");
				h.Run(() => cell() != null);
				cell().OnClickCell();
				h.Call("MapConfirmTicketController.OnClickLoadStory");
				h.Run(() => Player.ActiveScene == "Story");
				Assert.Equal(4, PlayerPrefs.GetInt("save_episode_id"));

				// Player.Reset and clearing the static episode act as a restart. The resume must
				// come from save_episode_id, which is still 4.
				Player.Reset();
				StoryController.episode = null;
				h.Load("Splash", () => Player.ActiveScene == "Top", 1200);
				h.Call("TopButtonController.OnClickGameStart");
				h.Run(() => Player.ActiveScene == "Mypage" && MypageSceneController.Instance != null && Chara.instance.Status != null);
				h.Call("MypageSceneController.OnClickStoryBtn");
				Player.Step(10);
				Assert.Equal("ストーリーの再開", PopupManager.Instance.SelectTitle.text);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => Player.ActiveScene == "Story" && StoryController.episode != null);
				Assert.Equal("4", StoryController.episode.episode_id);
				// Only one t_episode.php request appears over the whole test, which means the
				// resume sent none.
				Assert.Equal(1, h.Server.Log.Count(r => r.Path.EndsWith("/t_episode.php")));
			}
		}

		[Fact]
		public void AlbumShowsTheOpenStillWithItsLinesAndPlaysItsVoice()
		{
			using (Harness h = ToMypage())
			{
				h.Call("CharaCommonController.OnClickCharaAlbumBtn");
				CharaAlbumController album = Live<CharaAlbumController>();
				Assert.Equal("1/2", album.PageCount.text);
				Transform[] cells = Cells(album.ScrollContents);
				Assert.StartsWith("AlbumOffList", cells[1].name);
				// Run waits until the thumbnail of the open still has been requested.
				h.Run(() => h.Sent("thum/still_1_1.png"));

				cells[0].GetComponent<Button>().onClick.Invoke();
				AlbumDetailController detail = Live<AlbumDetailController>();
				h.Run(() => detail.GetComponent<CanvasGroup>().alpha == 1f && detail.StoryText.text != "");
				Assert.True(h.Sent("still/still_1_1.png"));
				// The detail's lines come from t_story.php for story ids 1 through 4.
				Assert.True(h.Sent("t_story.php", "start_story_id", "1"));
				Assert.True(h.Sent("t_story.php", "end_story_id", "4"));
				Assert.StartsWith("キャラ1: こんにちは、太郎さん。", detail.StoryText.text);

				h.Call("AlbumDetailController.OnClickScreenBtn");
				// The screen tap plays the voice once, so PlayCount reaches 1.
				h.Run(() => detail.PlayCount == 1);
				Assert.True(h.Sent("voice_1_1"));
			}
		}

		[Fact]
		public void KareStoryChoiceGoesToTheKareStoryAndFollowsItsBranch()
		{
			using (Harness h = new Harness())
			{
				// This test skips Mypage: Map is loaded straight after Top, once user status data
				// is set.
				h.Load("Splash", () => Player.ActiveScene == "Top" && UserStatusManager.Instance.isSetData);
				h.Load("Map", () => Live<MapSceneController>() != null);
				h.Call("MapSceneController.ChangeKare", "1");
				h.Run(() => Live<MapSceneController>().episodes != null);
				// KareStorys is a private instance field, so reflection reads it.
				StoryScrollViewController list = (StoryScrollViewController)typeof(MapSceneController).GetField("KareStorys",
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Live<MapSceneController>());
				list.gameObject.GetComponentInChildren<StoryScrollContetController>().SelectStory();
				h.Run(() => Player.ActiveScene == "KareStory");
				KareStoryController kare = Live<KareStoryController>();
				// The player taps through the lines until the choice opens.
				h.Run(() => {
					// Taps happen only while the choice is hidden, so the pass that finds it open
					// does not tap past it. The loop is capped at 300.
					if (!kare.Select.activeSelf) Play.Program.Call("KareStoryController.tappedScreen");
					return kare.Select.activeSelf;
				}, 300);
				Assert.EndsWith("どうする？", kare.LogText.text);

				h.Call("StorySelectController.OnClickSelect01");
				h.Call("StorySelectController.OnClickSelectDecision");
				Assert.False(kare.Select.activeSelf);
				// Choosing the first option stores selected=1, and the log goes on with that
				// branch's line.
				Assert.Equal(1, PlayerPrefs.GetInt("selected"));
				Assert.EndsWith("ありがとう。", kare.LogText.text);
			}
		}
	}
}
