using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>The mini game (scene Game): enemies from mini_game.php, hits where the tapped character meets them, the MP and key gauges, the key get.</summary>
	public class MiniGameTests
	{
		/// <summary>Splash and Top as the game starts (Me and top.php's status), then Game with the stage's two first enemies; mp and key gauge as saved before.</summary>
		static void LoadGame(Harness h, int mp = 0, int keyGage = 0)
		{
			h.Load("Splash", () => Player.ActiveScene == "Top" && UserStatusManager.Instance.isSetData);
			PlayerPrefs.SetInt("mp", mp);
			PlayerPrefs.SetInt("key_gage", keyGage);
			h.Load("Game", () => EnemyManager.Instance.GetEnemyCount() == 2);
		}

		/// <summary>
		/// Taps the field where the enemy stands, again each half second as it wanders, until the character meets one (MP or
		/// the key gauge moves); the attack's clip ends and the character walks to taps again.
		/// </summary>
		static void HitOne(Harness h, int i)
		{
			int mp = MiniGameSceneController.Instance.MP, key = MiniGameSceneController.Instance.KeyGage, frames = 0;
			h.Run(() => {
				EnemyController enemy = Enemy(i);
				if (enemy != null && frames++ % 15 == 0)
				{
					Player.Touch(enemy.transform.position.x, enemy.transform.position.y);
				}
				return MiniGameSceneController.Instance.MP != mp || MiniGameSceneController.Instance.KeyGage != key;
			}, 1800);
		}

		static EnemyController Enemy(int i)
		{
			Transform area = GameObject.Find("EnemyArea").transform;
			return i < area.childCount ? area.GetChild(i).GetComponent<EnemyController>() : null;
		}

		[Fact]
		public void HittingAnEnemyScoresOnTheGaugesAndFeverStarts()
		{
			using (Harness h = new Harness())
			{
				LoadGame(h, 9000);
				Assert.True(h.Sent("mini_game.php", "init", "1"));
				Assert.True(h.Sent("mini_game.php", "mini_game_stage_id", "1"));
				HitOne(h, 0);
				Assert.Equal(10000, MiniGameSceneController.Instance.MP);
				int key = MiniGameSceneController.Instance.KeyGage;
				Assert.True(key > 0);
				h.Run(() => GameObject.Find("FeverButton") != null);

				// Fever: MP drains, a hit fills the key gauge twice over.
				h.Call("FeverButtonController.OnClickFeverStart");
				Assert.True(MiniGameSceneController.Instance.IsFever);
				HitOne(h, 0);
				// The stage's enemies give 1 or 3 points (data/mini_game.json), doubled.
				Assert.True(MiniGameSceneController.Instance.KeyGage > key && (MiniGameSceneController.Instance.KeyGage - key) % 2 == 0);
				Assert.Equal(0, MiniGameSceneController.Instance.MP);
			}
		}

		[Fact]
		public void EnemiesNeverPassTheStagesMaximum()
		{
			using (Harness h = new Harness())
			{
				LoadGame(h);
				// The stage (data/mini_game.json) spawns every 1-3 s up to 5 enemies; none is hit here.
				UnityEngine.Object.FindObjectOfType<ChibiCharaController>().GetComponent<Collider2D>().enabled = false;
				int most = 0;
				for (int i = 0; i < 900; i++)
				{
					Player.Step(1);
					most = Math.Max(most, EnemyManager.Instance.GetEnemyCount());
				}
				Assert.Equal(5, most);
				Assert.Equal(5, PlayerPrefs.GetString("last_enemy_ids").Split(',').Length);
			}
		}

		[Fact]
		public void AFullKeyGaugeGetsAKey()
		{
			using (Harness h = new Harness())
			{
				// Hit after steered hit fills the gauge from 80: each attack ends, and the character walks to taps again.
				LoadGame(h, 0, 80);
				ChibiCharaStatus chara = UnityEngine.Object.FindObjectOfType<ChibiCharaStatus>();
				while (PopupManager.Instance.AlertTitle.text != "鍵をGET!!")
				{
					HitOne(h, 0);
					// Every attack, not only the first, lasts its clip.
					Player.Step(5);
					Assert.True(chara.IsAttacking);
					h.Run(() => !chara.IsAttacking, 60);
				}
				Assert.True(h.Sent("mini_game.php", "key_get", "1"));
				Assert.Equal("キャラ1の鍵をゲットしたよ！", PopupManager.Instance.AlertBody.text);
				// The gauge emptied (a hit since may have added a few points).
				Assert.True(MiniGameSceneController.Instance.KeyGage < 99);
			}
		}

		[Fact]
		public void AKeyRequestThatFailsKeepsTheGauge()
		{
			using (Harness h = new Harness())
			{
				LoadGame(h, 0, 99);
				h.Offline();
				HitOne(h, 0);
				h.Run(() => PopupManager.Instance.AlertTitle.text == "通信エラー", 120);
				Assert.True(MiniGameSceneController.Instance.KeyGage >= 100);
				Assert.True(PlayerPrefs.GetInt("key_gage") >= 100);
			}
		}

		[Fact]
		public void WithoutMeTheGameGoesBackToSplash()
		{
			using (Harness h = new Harness())
			{
				h.Load("Game", () => Player.ActiveScene == "Splash", 10);
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<SplashSceneController>());
			}
		}
	}
}
