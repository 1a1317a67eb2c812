/*
 * Drives the title flow end to end through a harness: each test builds a Harness in a using block,
 * reaches Top through ToTop, then calls handlers by name, fills inputs with Play.Program.Set and
 * runs until a condition holds. Results are checked on scene objects, on the harness's record of
 * sent requests and on the server's player fields. ToProfilePopup and SeeAlert build on ToTop and
 * on the alert popup, so every test shares one start-up path. Several tests wait a fixed number of
 * steps after a dialog appears before calling its accept button.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>Title screen, first-run download, profile set-up, takeover password.</summary>
	public class TitleTests
	{
		/// <summary>Starts as play does: Splash registers the device and leads to Top, whose init reply is then set.</summary>
		static TopSceneController ToTop(Harness h)
		{
			// Reaching Top is only the first wait; the second waits for the user status data, so
			// callers can read user fields at once.
			h.Load("Splash", () => Player.ActiveScene == "Top");
			h.Run(() => UserStatusManager.Instance.isSetData);
			return UnityEngine.Object.FindObjectOfType<TopSceneController>();
		}

		/// <summary>After the prologue (DIGEST set) with no name yet, Top plays the movie and opens the profile popup.</summary>
		static ProfileSettingPopup ToProfilePopup(Harness h)
		{
			// The preference is set before ToTop loads any scene, so Top sees it during start-up.
			PlayerPrefs.SetInt("DIGEST", 1);
			ToTop(h);
			ProfileSettingPopup popup = CommonPopupManager.Instance.ProfileSettingPopupObj.GetComponent<ProfileSettingPopup>();
			// The non-empty Name check waits until the popup is filled and not just shown, so a
			// caller's first assert on Name sees real text.
			h.Run(() => popup.gameObject.activeSelf && popup.Name.text != "");
			return popup;
		}

		/// <summary>Runs until the alert shows that body, then lets its fade end so that a tap is taken.</summary>
		static void SeeAlert(Harness h, string body)
		{
			h.Run(() => PopupManager.Instance.Alert.activeSelf && PopupManager.Instance.AlertBody.text == body);
			Player.Step(10);
		}

		[Fact]
		public void TitleShowsTheVersionOpensTheContactPageAndStartsANewUserWithTheDownload()
		{
			using (Harness h = new Harness())
			{
				TopSceneController top = ToTop(h);
				// Sent matches file, key and value together, so this proves the Top request
				// carried init with value 1.
				Assert.True(h.Sent("top.php", "init", "1"));
				Assert.Equal("ver." + Application.version, top.Version.text);
				Assert.False(top.BLACK.activeSelf);
				// These three entries are what the download test later counts as 3/3.
				Assert.Equal(3, DataManeger.Instance.t_assete_bunlde.Length);
				// The title's clip ends and asks for the voice of the actor Splash chose.
				h.Run(() => VoicePlayer.instance.As.clip == top.clips[SoundEffectPlayer.Instance.VoiceActor], 90);

				// The handler opens a select dialog first; the browser is reached only through its
				// accept button.
				h.Call("TopSceneController.Contect");
				h.Run(() => PopupManager.Instance.SelectBody.text == "お問い合わせページを\nブラウザで開きます");
				Player.Step(10);
				// Console output is swapped only around the accept call, so the captured OpenURL
				// line is the one this tap produced, and finally restores the writer even if the
				// call throws.
				TextWriter console = Console.Out;
				StringWriter output = new StringWriter();
				Console.SetOut(output);
				try
				{
					h.Call("PopupManager.OnPressAcceptBtn");
				}
				finally
				{
					Console.SetOut(console);
				}
				// The expected link ends with this device's uuid, tying it to the device
				// registered at Splash.
				Assert.Contains("OpenURL: https://app.game.example/contact/inquiry.php?uuid=" + Me.Instance.getUuId(), output.ToString());

				// With no name on the server, game start leads to DownLoad; the next test sets
				// both names and gets Mypage instead.
				h.Call("TopButtonController.OnClickGameStart");
				h.Run(() => Player.ActiveScene == "DownLoad");
			}
		}

		[Fact]
		public void ReturningUserStartsToMypage()
		{
			using (Harness h = new Harness())
			{
				// Both names on the server player are what send the same button to Mypage.
				h.Server.Player["last_name"] = "山田";
				h.Server.Player["first_name"] = "花子";
				ToTop(h);
				h.Call("TopButtonController.OnClickGameStart");
				h.Run(() => Player.ActiveScene == "Mypage");
			}
		}

		[Fact]
		public void DownloadFetchesEachListedBundleShowsProgressAndOpensThePrologue()
		{
			using (Harness h = new Harness())
			{
				ToTop(h);
				h.Call("TopButtonController.OnClickGameStart");
				h.Run(() => UnityEngine.Object.FindObjectOfType<DownLoadSceneController>() != null);
				DownLoadSceneController download = UnityEngine.Object.FindObjectOfType<DownLoadSceneController>();
				// 100% with a count of 3/3 means every listed bundle finished; the later checks
				// then look at names, the bar and the next scene.
				h.Run(() => download.ProgressText.text == "100% (3/3)");
				Assert.True(h.Sent("chara_common") && h.Sent("story_bg") && h.Sent("ui_common"));
				Assert.Equal(1f, download.ProgressBar.fillAmount);
				h.Run(() => Player.ActiveScene == "Story");
				Assert.Equal("ダイジェストストーリー", StoryController.episode.episode_name);
			}
		}

		[Fact]
		public void ProfileSetUpSendsNameBirthdayAndColourShowsThemAndLeadsToMypage()
		{
			using (Harness h = new Harness())
			{
				ProfileSettingPopup popup = ToProfilePopup(h);
				// Before any edit the popup shows a default name.
				Assert.Equal("心葉 ノア", popup.Name.text);

				// Fields are filled by name before the tap handler reads them.
				Play.Program.Set("ProfileSettingPopup.InputFieldLastName", "山田");
				Play.Program.Set("ProfileSettingPopup.InputFieldFirstName", "花子");
				h.Call("ProfileSettingPopup.tappedNameEdit");
				SeeAlert(h, "名前の登録が完了しました。");
				Assert.True(h.Sent("t_user.php", "last_name", "山田") && h.Sent("t_user.php", "first_name", "花子"));
				h.Call("PopupManager.OnPressAcceptBtn");
				Assert.Equal("山田 花子", popup.Name.text);

				// 2/29 is accepted here while 2/30 is refused in a later test, so the date check
				// allows a leap day.
				Play.Program.Set("ProfileSettingPopup.InputFieldBirthM", "2");
				Play.Program.Set("ProfileSettingPopup.InputFieldBirthD", "29");
				h.Call("ProfileSettingPopup.tappedBirthDayEdit");
				SeeAlert(h, "誕生日を登録が完了しました。");
				h.Call("PopupManager.OnPressAcceptBtn");
				Assert.Equal("2月29日", popup.BirthDay.text);

				// Colour 3 is passed as the handler's argument; it should light the Green mark and
				// be stored as "3" on the server.
				h.Call("ProfileSettingPopup.tappedColorEdit", "3");
				SeeAlert(h, "好きな色の登録が完了しました。");
				h.Call("PopupManager.OnPressAcceptBtn");
				Assert.True(popup.GetComponent<FavColorArea>().Green.activeSelf);
				Assert.Equal("3", h.Server.Player["color"]);

				h.Call("ProfileSettingPopup.TappedMyPage");
				h.Run(() => Player.ActiveScene == "Mypage");
			}
		}

		[Fact]
		public void NameFormAsksToConfirmAndSendsTheName()
		{
			using (Harness h = new Harness())
			{
				ToTop(h);
				Play.Program.Set("NameSettingPopupController.InputFieldLastName", "山田");
				Play.Program.Set("NameSettingPopupController.InputFieldFirstName", "花子");
				h.Call("NameSettingPopupController.OnTappedConfirm");
				// Two spaces separate the names in the confirm text; StartsWith leaves the rest of
				// the body unchecked.
				h.Run(() => PopupManager.Instance.SelectBody.text.StartsWith("山田  花子"));
				Player.Step(10);
				h.Call("PopupManager.OnPressAcceptBtn");
				// Waits until the stored first name changes, then checks the request that carried
				// it.
				h.Run(() => Me.Instance.getFirstName() == "花子");
				Assert.True(h.Sent("t_user.php", "last_name", "山田"));
			}
		}

		[Fact]
		public void EmptyNameIsAskedForAndNotSent()
		{
			using (Harness h = new Harness())
			{
				ToProfilePopup(h);
				// Only the first name is emptied; one empty field is enough for the refusal.
				Play.Program.Set("ProfileSettingPopup.InputFieldFirstName", "");
				h.Call("ProfileSettingPopup.tappedNameEdit");
				SeeAlert(h, "未入力の項目があります。");
				// No last_name sent to t_user.php shows the refused form never reached the server.
				Assert.False(h.Sent("t_user.php", "last_name"));
			}
		}

		[Fact]
		public void NameOfSixCharactersIsRefused()
		{
			using (Harness h = new Harness())
			{
				ToTop(h);
				Play.Program.Set("NameSettingPopupController.InputFieldLastName", "山田");
				// Six characters exceed the limit named in the alert, so the confirm dialog is
				// never filled, as the empty SelectBody proves.
				Play.Program.Set("NameSettingPopupController.InputFieldFirstName", "ABCDEF");
				h.Call("NameSettingPopupController.OnTappedConfirm");
				SeeAlert(h, "名前は全角５文字以内でお願いします。。");
				Assert.Equal("", PopupManager.Instance.SelectBody.text);
			}
		}

		[Fact]
		public void BirthdayThatIsNoDateIsRefused()
		{
			using (Harness h = new Harness())
			{
				ToProfilePopup(h);
				Play.Program.Set("ProfileSettingPopup.InputFieldBirthM", "2");
				// February 30 is no calendar date, so the birthday is refused before any request.
				Play.Program.Set("ProfileSettingPopup.InputFieldBirthD", "30");
				h.Call("ProfileSettingPopup.tappedBirthDayEdit");
				SeeAlert(h, "正しい日付を入力してください。");
				Assert.False(h.Sent("t_user.php", "birth_m"));
			}
		}

		[Fact]
		public void TakeoverPopupShowsTheIdAndSetsThePassword()
		{
			using (Harness h = new Harness())
			{
				// The popup is taken from Top before the button opens it, so later waits watch the
				// same object.
				RestorePopup restore = ToTop(h).RestorePopup.GetComponent<RestorePopup>();
				h.Call("TopSceneController.OnClickRestoreBtn");
				// Waiting on the button lets the ID text be filled before it is checked.
				h.Run(() => restore.SetButton.interactable);
				Assert.Equal("8Q3XK2PA", restore.Passwd.text);

				Play.Program.Set("RestorePopup.UserPasswd", "abcd1234");
				h.Call("RestorePopup.OnTappedSetting");
				SeeAlert(h, "パスワードの設定が完了しました。");
				// The setting flag and the password both go to t_user_password.php.
				Assert.True(h.Sent("t_user_password.php", "setting", "1") && h.Sent("t_user_password.php", "user_passwd", "abcd1234"));
				h.Call("PopupManager.OnPressAcceptBtn");

				// The takeover page closes back to the same popup, still showing the ID; its close leaves no background.
				h.Call("RestorePopup.ShowInfo");
				// Opening the takeover page hides the restore popup but keeps the shared
				// background on.
				h.Run(() => !restore.gameObject.activeSelf && Harness.Shown(CommonPopupManager.Instance.WebInformationPopupObj));
				Assert.True(CommonPopupManager.Instance.Bg.activeSelf);
				h.Call("CommonPopupManager.hiddenWebInformationPopup");
				h.Run(() => Harness.Shown(restore.gameObject));
				Assert.Equal("8Q3XK2PA", restore.Passwd.text);
				h.Call("TopSceneController.OnClickRestoreCloseBtn");
				// Closing must hide both popup and background; the second argument gives this wait
				// its own bound.
				h.Run(() => !restore.gameObject.activeSelf && !CommonPopupManager.Instance.Bg.activeSelf, 60);

				// A maintenance notice in place of the reply opens the maintenance dialog.
				h.Server.SetReply("t_user_password", "mente");
				h.Call("TopSceneController.OnClickRestoreBtn");
				h.Run(() => Harness.Shown(restore.gameObject));
				h.Call("RestorePopup.OnTappedSetting");
				h.Run(() => PopupManager.Instance.MentePopup.activeSelf, 120);
			}
		}

		[Fact]
		public void PasswordOutsideEightToThirtyTwoLettersAndDigitsIsRefused()
		{
			using (Harness h = new Harness())
			{
				ToTop(h);
				h.Call("TopSceneController.OnClickRestoreBtn");
				RestorePopup restore = UnityEngine.Object.FindObjectOfType<RestorePopup>();
				h.Run(() => restore.SetButton.interactable);

				// abcd-1234 has nine characters, so only the hyphen breaks the rule.
				Play.Program.Set("RestorePopup.UserPasswd", "abcd-1234");
				h.Call("RestorePopup.OnTappedSetting");
				SeeAlert(h, "引き継ぎコードは\n半角英数字で入力してください。");
				h.Call("PopupManager.OnPressAcceptBtn");
				// The extra steps let the dismissed alert close before the next tap.
				Player.Step(10);

				// abc1234 has seven characters, one short of eight, so it gets the length alert.
				Play.Program.Set("RestorePopup.UserPasswd", "abc1234");
				h.Call("RestorePopup.OnTappedSetting");
				SeeAlert(h, "パズワードは半角英数字、8文字以上32文字以内でお願いします。");
				// No setting key means neither refused password reached the server.
				Assert.False(h.Sent("t_user_password.php", "setting"));
			}
		}
	}
}
