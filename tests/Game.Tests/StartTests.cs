/*
 * Tests the Splash scene through the Harness. One test checks that Me gives the same non-empty
 * uuid before and after Player.Reset. Another checks that Splash registers that uuid with
 * t_user.php, stores the server's user_id, and reaches Top after skip. The last stops the server
 * and expects the network error alert, with Splash still active.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start (Splash) registers the device and moves on to Top.</summary>
	public class StartTests
	{
		[Fact]
		public void MeKeepsTheDeviceUuidAcrossRuns()
		{
			using (Harness h = new Harness())
			{
				string uuid = new GameObject("me").AddComponent<Me>().getUuId();
				Assert.False(string.IsNullOrEmpty(uuid));
				Player.Reset();
				Assert.Equal(uuid, new GameObject("me").AddComponent<Me>().getUuId());
			}
		}

		[Fact]
		public void SplashRegistersTheDeviceAndLeadsToTop()
		{
			using (Harness h = new Harness())
			{
				h.Load("Splash", () => h.Sent("t_product.php"));
				Assert.True(h.Sent("t_user.php", "uuid", Me.Instance.getUuId()));
				Assert.Equal(h.Server.Player["user_id"], Me.Instance.getUserId());
				h.Call("SplashSceneController.TappedSkip");
				h.Run(() => Player.ActiveScene == "Top");
			}
		}

		[Fact]
		public void SplashWithoutTheServerShowsTheNetworkErrorAndStays()
		{
			using (Harness h = new Harness())
			{
				h.Server.Stop();
				h.Load("Splash", () => PopupManager.Instance.AlertTitle.text == "通信エラー");
				// Ninety more steps give the scene time to leave Splash; it must still be there.
				Player.Step(90);
				Assert.Equal("Splash", Player.ActiveScene);
			}
		}
	}
}
