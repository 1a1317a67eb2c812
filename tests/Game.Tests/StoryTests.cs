/*
 * Plays the prologue and a main-story episode in the Story scene and checks the lines, speakers,
 * choices and requests. OpenStory waits for Top's user status, then sets the static
 * StoryController.episode before loading Story, so the scene starts with that episode. The episode
 * comes from Prologue or from MainEpisode; MainEpisode also marks the prologue as done in
 * PlayerPrefs and resets StoryController's static route fields. Tap moves on one line and waits
 * until it is fully typed. Each test ends on the finish panel and the scene it leads to, or on the
 * chosen branch.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>The prologue (digest) and a main-story episode, played in the Story scene.</summary>
	public class StoryTests
	{
		/// <summary>
		/// Looked up on each call, so it returns null until a balloon exists.
		/// </summary>
		static StoryBaloonController Balloon()
		{
			return UnityEngine.Object.FindObjectOfType<StoryBaloonController>();
		}

		static StoryFinishController FinishPanel()
		{
			return UnityEngine.Object.FindObjectOfType<StoryFinishController>();
		}

		/// <summary>
		/// GetMasterLevel throws NullReferenceException until the status has arrived; catching it
		/// returns false, so polling goes on.
		/// </summary>
		static bool StatusLoaded()
		{
			try { return UserStatusManager.Instance.GetMasterLevel() != null; }
			catch (NullReferenceException) { return false; }
		}

		/// <summary>Taps the screen and runs until the balloon has typed the whole line.</summary>
		static void Tap(Harness h, string expected)
		{
			h.Call("StoryController.tappedScreen");
			// The line counts as done when the text matches and _isReading is false, which means
			// typing has finished; the wait allows 150 frames.
			h.Run(() => Balloon().MessageText.text == expected && !StoryController.Instance._isReading, 150);
		}

		static string Text(string name)
		{
			// Throws if no object has the given name.
			return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
		}

		/// <summary>Splash to Top (until top.php's user status is in), then the Story scene with the caller's episode; runs until the title shows.</summary>
		static void OpenStory(Harness h, MapCell episode)
		{
			// Allows up to 900 frames for Splash and Top.
			h.Load("Splash", () => Player.ActiveScene == "Top" && StatusLoaded(), 900);
			// Set between the two loads, so Story reads it when it starts.
			StoryController.episode = episode;
			// The scene is ready once the title text is no longer empty.
			h.Load("Story", () => Text("Title") != "");
		}

		/// <summary>The prologue's episode as DownLoadSceneController.StartDidestStory leaves it.</summary>
		static MapCell Prologue()
		{
			MapCell cell = new MapCell();
			cell.can_read = "1";
			cell.chapter = "1";
			cell.chapter_list = "1";
			cell.episode_id = "1";
			cell.episode_name = "ダイジェストストーリー";
			cell.episode_title = "ブロークン";
			cell.is_read = "1";
			return cell;
		}

		/// <summary>
		/// A player past the prologue (DIGEST) opens map.json's second episode, unread, as MapPopupController.LoadStory
		/// hands it on (normal route, no chapter title).
		/// </summary>
		static MapCell MainEpisode()
		{
			// Set before the scene loads, along with the reset static fields that follow.
			PlayerPrefs.SetInt("DIGEST", 1);
			StoryController.isSpecial = 0;
			StoryController.chapterflg = false;
			StoryController.storywasuu = string.Empty;
			MapCell cell = new MapCell();
			cell.episode_id = "2";
			cell.chapter = "1";
			cell.chapter_list = "2";
			cell.is_read = "0";
			cell.can_read = "1";
			cell.is_special = "0";
			cell.ticket = "1";
			// Choice one's reward 3 is the "+3" on the finish panel; choice two's reward 1 added
			// to 10 master points is the 11 sent.
			cell.select1_reward = "3";
			cell.select2_reward = "1";
			cell.has_satori = "0";
			cell.episode_name = "第2話";
			cell.episode_title = "エピソード2";
			return cell;
		}

		[Fact]
		public void PrologueShowsEachSpeakerAndLineThenSetsDigestAndReturnsToTop()
		{
			using (Harness h = new Harness())
			{
				OpenStory(h, Prologue());
				// The prologue is fetched through t_digest_story.php and never through
				// t_story.php.
				Assert.True(h.Sent("t_digest_story.php", "episode_id", "1"));
				Assert.False(h.Sent("t_story.php"));

				Tap(h, "夢を見ていた。");
				// The first line has no speaker, so the name background stays hidden.
				Assert.False(Balloon().NameBg.activeSelf);
				Tap(h, "やっと会えたね。");
				Assert.Equal("キャラ1", Balloon().NameLabel.text);
				Tap(h, "……あなたは誰？");
				Assert.Equal("キャラ2", Balloon().NameLabel.text);
				Tap(h, "また、すぐに会えるよ。");
				Assert.Equal("キャラ1", Balloon().NameLabel.text);

				// A tap after the last line brings the finish panel; 45 frames pass before the map
				// button is pressed.
				h.Call("StoryController.tappedScreen");
				h.Run(() => FinishPanel() != null && FinishPanel().gameObject.activeInHierarchy);
				Player.Step(45);
				h.Call("StoryFinishController.OnClickLoadMap");
				h.Run(() => Player.ActiveScene == "Top");
				// The prologue sets DIGEST to 1 and sends no t_episode.php report.
				Assert.Equal(1, PlayerPrefs.GetInt("DIGEST"));
				Assert.False(h.Sent("t_episode.php"));
			}
		}

		[Fact]
		public void TheTenthCharactersEmotionTakesItsOwnSpot()
		{
			using (Harness h = new Harness())
			{
				// The reply is read from the server's data folder, and every "chara":"1" is
				// replaced with "10".
				string story = System.IO.File.ReadAllText(System.IO.Path.Combine(h.Server.DataDir, "t_digest_story.json"));
				h.Server.SetReply("t_digest_story", story.Replace("\"chara\":\"1\"", "\"chara\":\"10\""));
				OpenStory(h, Prologue());
				Tap(h, "夢を見ていた。");
				GameObject center = (GameObject)typeof(StoryEmotionController).GetField("EmotionCenter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.GetValue(UnityEngine.Object.FindObjectOfType<StoryEmotionController>());
				// The tenth character's emotion icon must sit exactly at (101, 632).
				Assert.Equal(new Vector2(101, 632), center.GetComponent<RectTransform>().anchoredPosition);
			}
		}

		[Fact]
		public void MainEpisodePlaysItsLinesAndReportsItReadThenGoesToMap()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["first_name"] = "さくら";
				OpenStory(h, MainEpisode());
				Assert.True(h.Sent("t_story.php", "episode_id", "2"));
				// The title shows the episode title and name on two lines.
				Assert.Equal("エピソード2\n第2話", Text("Title"));

				// The line quotes the first name set in the record.
				Tap(h, "こんにちは、さくらさん。");
				h.Call("StoryController.tappedScreen");
				// The select panel is up at once after this tap, with no wait.
				Assert.True(StoryController.Instance.Select.activeSelf);
				Assert.Equal("一緒に行く", Text("SelectLabel01"));
				h.Call("StorySelectController.OnClickSelect01");
				h.Call("StorySelectController.OnClickSelectDecision");
				h.Run(() => Balloon().MessageText.text == "じゃあ行こう！" && !StoryController.Instance._isReading, 150);
				Tap(h, "それじゃあ、またね。");

				h.Call("StoryController.tappedScreen");
				h.Run(() => h.Sent("t_episode.php", "readed", "1"));
				Assert.True(h.Sent("t_episode.php", "episode_id", "2"));
				// The panel shows "+3", which is select1_reward.
				h.Run(() => FinishPanel().AddPointText.text == "+3", 150);
				Assert.Equal("第2話", FinishPanel().EpisodeTitleText.text);
				Assert.Equal("エピソード2", FinishPanel().EpisodeNameText.text);
				Player.Step(5);
				h.Call("StoryFinishController.OnClickLoadMap");
				h.Run(() => Player.ActiveScene == "Map", 300);
				// By the time Map loads, the "selected" key has been removed from PlayerPrefs.
				Assert.False(PlayerPrefs.HasKey("selected"));
			}
		}

		[Fact]
		public void TheSecondChoiceTakesItsBranchAndAddsItsReward()
		{
			using (Harness h = new Harness())
			{
				h.Server.Player["first_name"] = "さくら";
				h.Server.Player["master_point"] = "10";
				OpenStory(h, MainEpisode());
				Tap(h, "こんにちは、さくらさん。");
				h.Call("StoryController.tappedScreen");
				h.Call("StorySelectController.OnClickSelect02");
				h.Call("StorySelectController.OnClickSelectDecision");
				h.Run(() => Balloon().MessageText.text == "また今度ね。", 150);
				Assert.False(StoryController.Instance.Select.activeSelf);
				// 10 master points plus choice two's reward of 1 make 11.
				Assert.True(h.Sent("master_level.php", "add_master_point", "11"));
			}
		}
	}
}
