using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>J23: the mini game (scene Game): enemies from mini_game.php, hits, the MP and key gauges, the key get.</summary>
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

		static void Hit(EnemyController enemy)
		{
			Player.Trigger2D(UnityEngine.Object.FindObjectOfType<ChibiCharaController>().gameObject, enemy.gameObject);
		}

		static EnemyController Enemy(int i)
		{
			return GameObject.Find("EnemyArea").transform.GetChild(i).GetComponent<EnemyController>();
		}

		[Fact]
		public void HittingAnEnemyScoresOnTheGaugesAndFeverStarts()
		{
			using (Harness h = new Harness())
			{
				LoadGame(h, 9000);
				Assert.True(h.Sent("mini_game.php", "init", "1"));
				Assert.True(h.Sent("mini_game.php", "mini_game_stage_id", "1"));
				EnemyController enemy = Enemy(0);
				Hit(enemy);
				Player.Step(1);
				Assert.Equal(1, EnemyManager.Instance.GetEnemyCount());
				Assert.Equal(10000, MiniGameSceneController.Instance.MP);
				Assert.Equal(int.Parse(enemy.EnemyData.reword_point), MiniGameSceneController.Instance.KeyGage);

				// Fever: MP drains, a hit fills the key gauge twice over.
				h.Call("FeverButtonController.OnClickFeverStart");
				Assert.True(MiniGameSceneController.Instance.IsFever);
				int key = MiniGameSceneController.Instance.KeyGage;
				EnemyController other = Enemy(1);
				Hit(other);
				Assert.Equal(key + 2 * int.Parse(other.EnemyData.reword_point), MiniGameSceneController.Instance.KeyGage);
				Assert.Equal(0, MiniGameSceneController.Instance.MP);
			}
		}

		[Fact]
		public void EnemiesNeverPassTheStagesMaximum()
		{
			using (Harness h = new Harness())
			{
				LoadGame(h);
				// The stage (data/mini_game.json) spawns every 1-3 s up to 5 enemies.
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
				LoadGame(h, 0, 99);
				Hit(Enemy(0));
				h.Run(() => PopupManager.Instance.AlertTitle.text == "鍵をGET!!", 120);
				Assert.True(h.Sent("mini_game.php", "key_get", "1"));
				Assert.Equal("キャラ1の鍵をゲットしたよ！", PopupManager.Instance.AlertBody.text);
				Assert.Equal(0, MiniGameSceneController.Instance.KeyGage);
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
