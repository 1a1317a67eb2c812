/*
 * Checks the story map, its ticket costs and level gates, and the character episode screens by
 * calling scene methods directly and reading the scenes' fields. MapWith puts the ticket counts on
 * the server's player record before the game starts, then goes from Splash to Top to Map, and
 * hands the open Harness to the caller's using block. Cell, Field, TextOf and Live find scene
 * objects and read their fields by name through reflection, including private ones. EpisodeSelect
 * builds on MapWith to reach the second character's episode list.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Map and episode tickets, story tab, character stories, album.</summary>
	public class MapTests
	{
		/// <summary>Splash to Top (Me and top.php's status), then the Map scene with its chapter shown.</summary>
		static Harness MapWith(string freeTicket, string buyTicket)
		{
			// The Harness is not disposed here; the caller's using block owns it.
			Harness h = new Harness();
			h.Server.Player["free_ticket"] = freeTicket;
			h.Server.Player["buy_ticket"] = buyTicket;
			h.Load("Splash", () => Player.ActiveScene == "Top" && UserStatusManager.Instance.isSetData);
			// Map counts as loaded once a cell holds episode 4's data, since Cell returns null
			// until then.
			h.Load("Map", () => Cell("4") != null);
			return h;
		}

		static MapCellController Cell(string episodeId)
		{
			// Cells whose data is still null are skipped; FirstOrDefault gives null when no cell
			// holds the episode.
			return Field<MapCellController[]>(Live<MapSceneController>(), "MapCells").FirstOrDefault(c => c.CellData != null && c.CellData.episode_id == episodeId);
		}

		/// <summary>The object the scene holds in a component's field.</summary>
		static T Field<T>(object owner, string name)
		{
			// GetField returns null for an unknown name, so a wrong field name fails here; the
			// cast fails if the field holds another type.
			return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
				| System.Reflection.BindingFlags.Public).GetValue(owner);
		}

		static string TextOf(object owner, string name)
		{
			// The named field must hold a GameObject that carries a Text component.
			return Field<GameObject>(owner, name).GetComponent<Text>().text;
		}

		static T Live<T>() where T : UnityEngine.Object
		{
			// FindObjectOfType gives null when no live object of that type exists, which the tests
			// use to check that a popup has closed.
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		[Fact]
		public void MapCellWithEnoughFreeTicketsConsumesThemAndLoadsStory()
		{
			using (Harness h = MapWith("3", "0"))
			{
				Assert.Equal("第1章", TextOf(Field<StoryScrollViewController>(Live<MapSceneController>(), "Storys"), "ChapterTitle"));
				Assert.Equal("0%", TextOf(Live<MapSceneController>(), "MasterPercent"));
				// Episode 4 sits on chapter 2, so the map has to move on before its cell is
				// clicked.
				h.Call("MapSceneController.NextChapter");
				Assert.Equal("第2章", TextOf(Field<StoryScrollViewController>(Live<MapSceneController>(), "Storys"), "ChapterTitle"));

				Cell("4").OnClickCell();
				// One frame lets the confirm popup appear.
				Player.Step(1);
				MapConfirmTicketController confirm = Live<MapConfirmTicketController>();
				Assert.NotNull(confirm);
				Assert.Equal("チケットを1枚消費します", Field<Text>(confirm, "Massage").text);
				h.Call("MapConfirmTicketController.OnClickLoadStory");
				h.Run(() => Player.ActiveScene == "Story");
				// A normal load consumes one ticket for episode 4, and the story starts with
				// isSpecial 0 and the episode id saved to PlayerPrefs.
				Assert.True(h.Sent("t_episode.php", "consume_ticket", "1"));
				Assert.True(h.Sent("t_episode.php", "episode_id", "4"));
				Assert.Equal("4", StoryController.episode.episode_id);
				Assert.Equal(0, StoryController.isSpecial);
				Assert.Equal(4, PlayerPrefs.GetInt("save_episode_id"));
			}
		}

		[Fact]
		public void PremiumRouteWithEnoughBoughtTicketsLoadsTheSpecialStory()
		{
			using (Harness h = MapWith("0", "1"))
			{
				// Cell 6 opens the premium confirm first; OnClickPremium moves on to the ticket
				// confirm, and only then does the story load.
				Cell("6").OnClickCell();
				h.Call("MapConfirmSpController.OnClickPremium");
				h.Call("MapConfirmTicketController.OnClickLoadStory");
				h.Run(() => Player.ActiveScene == "Story");
				Assert.True(h.Sent("t_episode.php", "episode_id", "6"));
				Assert.Equal("6", StoryController.episode.episode_id);
				// The premium route shows up both in the story's static flag and in the saved
				// save_is_special.
				Assert.Equal(1, StoryController.isSpecial);
				Assert.Equal(1, PlayerPrefs.GetInt("save_is_special"));
			}
		}

		[Fact]
		public void TicketsThatOnlyCoverTheCostTogetherLeadToTheBuyPrompt()
		{
			// One free and one bought ticket: instead of loading, the click ends in the buy prompt
			// with no request sent and the map still open.
			using (Harness h = MapWith("1", "1"))
			{
				Cell("5").OnClickCell();
				h.Call("MapConfirmTicketController.OnClickLoadStory");
				Player.Step(15);
				Assert.Equal("チケットが足りません", PopupManager.Instance.SelectTitle.text);
				Assert.Null(Live<MapConfirmTicketController>());
				Assert.False(h.Sent("t_episode.php"));
				Assert.Equal("Map", Player.ActiveScene);
			}
		}

		[Fact]
		public void CellAndPremiumRouteAboveTheMasterLevelShowTheLevelPopup()
		{
			using (Harness h = MapWith("3", "0"))
			{
				Cell("8").OnClickCell();
				MapNotEnughLevelController level = Live<MapNotEnughLevelController>();
				// Cell 8 needs master level 3 while the player is at 1, so the level popup shows
				// both numbers.
				Assert.Equal("3", TextOf(level, "NextLevel"));
				Assert.Equal("1", TextOf(level, "CurrentLevel"));
				h.Call("MapNotEnughLevelController.OnClickClose");
				Assert.Null(Live<MapNotEnughLevelController>());

				Cell("7").OnClickCell();
				// Taking the premium route of cell 7 also hits the level gate: the level popup
				// replaces the premium confirm.
				h.Call("MapConfirmSpController.OnClickPremium");
				Assert.NotNull(Live<MapNotEnughLevelController>());
				Assert.Null(Live<MapConfirmSpController>());
				Player.Step(15);
				Assert.False(h.Sent("t_episode.php"));
				Assert.Equal("Map", Player.ActiveScene);
			}
		}

		/// <summary>Map -> CharaEpisodeMap -> the second character's episode list.</summary>
		static Harness EpisodeSelect()
		{
			Harness h = MapWith("3", "0");
			h.Call("MapBtnCharaEpisodeController.OnClickLoadToCharaEpisodeSelect");
			h.Run(() => Player.ActiveScene == "CharaEpisodeMap");
			// Press without an index takes the first object named Chara2.
			Assert.True(Player.Press("Chara2"));
			// The cell's title text is filled only after the list reply arrives, so the wait also
			// needs it to be non-empty.
			h.Run(() => Player.ActiveScene == "CharaEpisodeSelect" && Live<CharaEpisodeSelectCellController>() != null
				&& TextOf(Live<CharaEpisodeSelectCellController>(), "ChaptorNum") != "");
			Assert.True(h.Sent("chara_episode_select.php", "chara_id", "2"));
			return h;
		}

		/// <summary>The cell hands its episode to the story; the first choice's branch ends it: its points, the finish panel, readed.</summary>
		[Fact]
		public void CharacterEpisodeWithItsKeysHeldPlaysThroughAChoiceToItsFinish()
		{
			using (Harness h = EpisodeSelect())
			{
				CharaEpisodeSelectCellController cell = Field<CharaEpisodeSelectCellController[]>(Live<CharaEpisodeSelectSceneController>(), "Cells")[0];
				Assert.Equal("はじめての約束", TextOf(cell, "ChaptorNum"));
				Assert.True(cell.GetComponent<Button>().interactable);
				cell.OnClickCell();
				h.Run(() => Player.ActiveScene == "CharaStory" && h.Sent("t_chara_story.php"));
				Assert.True(h.Sent("t_chara_story.php", "chara_episode_id", "1"));
				// Sixty frames let the story start before the first tap moves it on.
				Player.Step(60);
				h.Call("CharaEpisodeController.tappedScreen");
				h.Run(() => Live<CharaEpisodeController>().Select.activeSelf);
				// The first choice and its confirm send the story down the branch that ends it.
				h.Call("CharaEpisodeController.SelectStory01");
				h.Call("CharaEpisodeController.SelectDecisionCheck");
				Player.Step(30);
				h.Call("CharaEpisodeController.tappedScreen");
				h.Run(() => Live<StoryFinishController>() != null && Live<StoryFinishController>().AddPointText.text == "+3");
				// The branch's three points are sent to master_level.php, and episode 1 is marked
				// readed.
				Assert.True(h.Sent("master_level.php", "add_master_point", "3"));
				Assert.True(h.Sent("t_episode.php", "readed", "1") && h.Sent("t_episode.php", "episode_id", "1"));
				Assert.Equal("はじめての約束", Live<StoryFinishController>().EpisodeNameText.text);
			}
		}

		[Fact]
		public void CharacterEpisodeNeedingMoreKeysThanHeldIsLocked()
		{
			using (Harness h = EpisodeSelect())
			{
				CharaEpisodeSelectCellController[] cells = Field<CharaEpisodeSelectCellController[]>(Live<CharaEpisodeSelectSceneController>(), "Cells");
				Assert.Equal("ふたりの秘密", TextOf(cells[1], "ChaptorNum"));
				Assert.False(cells[1].GetComponent<Button>().interactable);
				// The locked cell shows keys held against keys needed, 0 of 3.
				Assert.Equal("0/3", Field<Text>(cells[1], "NeedKeyCount").text);
				// The third cell is hidden rather than shown as locked.
				Assert.False(cells[2].gameObject.activeSelf);
			}
		}

		[Fact]
		public void MapKareListLeadsToKareStory()
		{
			using (Harness h = MapWith("3", "0"))
			{
				h.Call("MapSceneController.ChangeKare", "1");
				// The character map is ready once chara_map.php has been sent for character 1 and
				// the scene holds its episodes.
				h.Run(() => h.Sent("chara_map.php", "chara_id", "1") && Live<MapSceneController>().episodes != null);
				StoryScrollViewController list = Field<StoryScrollViewController>(Live<MapSceneController>(), "KareStorys");
				Assert.Equal("30%", Field<GameObject>(list, "CharactorControll").GetComponent<CharaEpisodeSelectListController>().LevelPerText.text);
				// Passing false skips inactive rows, so rows[0] and rows[1] are the first two
				// visible episodes in hierarchy order.
				StoryScrollContetController[] rows = list.gameObject.GetComponentsInChildren<StoryScrollContetController>(false);
				// The second episode is not readable yet: it is refused, and the map stays.
				rows[1].SelectStory();
				Player.Step(30);
				Assert.Equal("前のお話を読むと解放されるよ！", PopupManager.Instance.AlertBody.text);
				Assert.Equal("Map", Player.ActiveScene);
				StoryScrollContetController row = rows[0];
				Assert.Equal("はじめての約束", TextOf(row, "StoryTitle"));
				row.SelectStory();
				h.Run(() => Player.ActiveScene == "KareStory");
				// Only the first episode opens; the story scene gets its chara_episode_id.
				Assert.Equal("1", KareStoryController.episode.chara_episode_id);
			}
		}
	}
}
