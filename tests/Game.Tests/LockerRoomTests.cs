/*
 * Drives the locker room and the partner choice through the scene's own controllers, then checks
 * the requests the server logged and the state left in the game's singletons. Every test builds
 * its own Harness inside a using block, so the data folder, server and player state start fresh
 * and are torn down after each one. LoadLockerRoom walks Splash and Top before LockerRoom so that
 * the user data is set first. Tap turns the tests' 0-based indexes into the 1-based position
 * Player.Press expects. Sent and the locked log are the only view of what reached the server.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Dressing the avatar and the my-page layout (scene LockerRoom), changing the partner on my page.
	/// </summary>
	public class LockerRoomTests
	{
		/// <summary>Splash and Top as the game starts (Me, top.php's my-page data), then the locker room with its set banners.</summary>
		static LockerRoomSceneController LoadLockerRoom(Harness h, string masterLevel = "1")
		{
			// The level is set on the server's player record before Splash, so it is the value the
			// game reads at start; the default of "1" stays below the level 30 that two characters
			// need.
			h.Server.Player["master_level"] = masterLevel;
			// Waiting for isSetData as well as the Top scene makes sure the user status is loaded
			// before LockerRoom reads it.
			h.Load("Splash", () => Player.ActiveScene == "Top" && UserStatusManager.Instance.isSetData);
			// The load ends once the grid holds its two set banners, so later taps on their cells
			// find them.
			h.Load("LockerRoom", () => LockerRoomSceneController.Instance.Grid.transform.childCount == 2);
			return LockerRoomSceneController.Instance;
		}

		/// <summary>Taps the i-th (from 0) cell of a list, as play's press does.</summary>
		static void Tap(string cell, int i)
		{
			// Press counts matches from 1, so Tap(cell, 2) presses the third match; the assert
			// fails the test when no such match exists.
			Assert.True(Player.Press(cell, i + 1));
			// One frame lets the press take effect before the caller checks the result.
			Player.Step(1);
		}

		[Fact]
		public void DressingWearsAnItemOfTheWornSetAndSaves()
		{
			using (Harness h = new Harness())
			{
				LockerRoomSceneController locker = LoadLockerRoom(h);
				Assert.True(h.Sent("locker_room.php", "chara_id", "1"));
				Assert.Equal("2", locker.SelectedAvaterSetId);

				// The worn set's banner lists its items: head, inner, bottoms (bottoms not worn).
				Tap("Node(Clone)", 0);
				Assert.Equal(3, locker.GridItem.transform.childCount);
				// The third item of the worn set's banner is the bottoms, which are not worn, so
				// wearing it must send user_item_id 203.
				Tap("NodeItem(Clone)", 2);
				h.Run(() => h.Sent("locker_room.php", "user_item_id", "203"), 60);
				Assert.True(h.Sent("locker_room.php", "on", "1"));
				Player.Step(5);
				// After the wear, the my-page data holds three of the partner's items.
				Assert.Equal(3, DataManeger.Instance.t_user_mypage.center_user_chara.Length);

				h.Call("LockerRoomSceneController.SaveAvater");
				// Saving is complete only when the finish popup is up and the scene has sent its
				// follow-up request with init=1.
				h.Run(() => locker.transform.Find("FinishPopup").gameObject.activeSelf && h.Sent("locker_room.php", "init", "1"), 60);
				// The log is read under the same lock Harness.Sent takes.
				lock (h.Server.Log)
				{
					// The save request carries update and the partner's chara_id but no item id,
					// unlike the wear request above.
					Assert.Contains(h.Server.Log, r => r.Path.EndsWith("/locker_room.php") && r.Fields.ContainsKey("update")
						&& !r.Fields.ContainsKey("user_item_id") && r.Fields["chara_id"] == "1");
				}
			}
		}

		[Fact]
		public void WearingAnItemOfAnotherSetFirstAsksToTakeTheWornSetOff()
		{
			using (Harness h = new Harness())
			{
				LockerRoomSceneController locker = LoadLockerRoom(h);
				// Banner 1 is a set that is not worn, so wearing its first item must ask first.
				Tap("Node(Clone)", 1);
				Tap("NodeItem(Clone)", 0);
				Player.Step(10);
				Assert.Equal("今着ているセットを全て脱いで選択したアイテムを着用しますか？", PopupManager.Instance.SelectBody.text);
				// No update goes out until the question is answered.
				Assert.False(h.Sent("locker_room.php", "update"));

				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => locker.SelectedAvaterSetId == "3", 60);
				// Accepting takes the worn set off (reset=1) and makes set 3 the selected one.
				Assert.True(h.Sent("locker_room.php", "reset", "1"));
			}
		}

		[Fact]
		public void TwoCharactorsOnMyPageAreSetAtLevel30()
		{
			using (Harness h = new Harness())
			{
				LoadLockerRoom(h, "30");
				// At level 30 the number-of-people toggle goes to two, so the confirm sends left
				// and right partners instead of a center one.
				h.Call("LockerRoomMyPageSettingController.TappedNumberOfPeople");
				h.Call("LockerRoomMyPageSettingController.ConfirmSettings");
				h.Run(() => PopupManager.Instance.AlertBody.text == "マイページのキャラを設定しました！", 90);
				Assert.True(h.Sent("mypage.php", "number_of_people", "2"));
				Assert.True(h.Sent("mypage.php", "left_user_chara_id", "2"));
				Assert.True(h.Sent("mypage.php", "right_user_chara_id", "3"));
				Assert.Equal("2", DataManeger.Instance.t_user_mypage.number_of_people);
			}
		}

		[Fact]
		public void TwoCharactorsNeedMasterLevel30()
		{
			using (Harness h = new Harness())
			{
				LoadLockerRoom(h, "29");
				h.Call("LockerRoomMyPageSettingController.TappedNumberOfPeople");
				// Still one character: the tapped cell takes the one mark from the partner's.
				Transform grid = GameObject.Find("Canvas/Popup/CharactorSelectPopup/Bg/CharactorGrid").transform;
				// Before the tap, cell 1 (the partner) holds the single Center mark.
				Assert.True(grid.Find("1/Center").gameObject.activeSelf);
				Tap("3", 0);
				Assert.False(grid.Find("1/Center").gameObject.activeSelf);
				Assert.True(grid.Find("3/Center").gameObject.activeSelf);
				h.Call("LockerRoomMyPageSettingController.ConfirmSettings");
				h.Run(() => PopupManager.Instance.AlertBody.text == "マイページのキャラを設定しました！", 90);
				Assert.True(h.Sent("mypage.php", "center_user_chara_id", "3"));
				// At level 29 the toggle leaves one character, so the count of two is never sent.
				Assert.False(h.Sent("mypage.php", "number_of_people", "2"));
			}
		}

		[Fact]
		public void ChangingThePartnerOnMyPageSendsItAndRefreshesTheVoice()
		{
			using (Harness h = new Harness())
			{
				h.ToMypage();
				h.Call("CommonMenuPopupAdapter.ShowCharaChangePopup");
				h.Call("CharaChangePopupController.OnClickCharaBtn", "2");
				h.Call("CharaChangePopupController.OnClickChangeBtn");
				h.Run(() => PopupManager.Instance.SelectTitle.text == "キャラクター変更", 30);
				// Ten frames let the select popup settle before its accept is pressed.
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				h.Run(() => PopupManager.Instance.AlertTitle.text == "キャラクター変更完了", 120);
				Assert.True(h.Sent("t_user.php", "chara_id", "2"));
				Assert.Equal("2", Me.Instance.getPreCharaId());
				Assert.Equal("キャラクターを 水無月サクヤ に変更しました。", PopupManager.Instance.AlertBody.text);
				// The voice text shown is the single line the refreshed list holds.
				Assert.Single(MypageVoiceController.Instance.TextList);
				Assert.Equal(MypageVoiceController.Instance.TextList[0], MypageVoiceController.Instance.VoiceText.text);
			}
		}
	}
}
