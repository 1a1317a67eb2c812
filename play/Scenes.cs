using System;
using UnityEngine.StandIn;

namespace Play
{
	/// <summary>
	/// The scene table: scene name -> the components its objects hold, as the absent scenes do (the first one on the
	/// scene's root). Splash also holds the managers that live on through every scene.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			Player.RegisterScene("Splash", typeof(SplashSceneController), typeof(Me), typeof(DataManeger), typeof(PopupManager),
				typeof(UserStatusManager), typeof(VoicePlayer), typeof(SoundEffectPlayer), typeof(NativeReciver),
				typeof(LoadingManager), typeof(CommonPopupManager), typeof(BgmPlayer), typeof(GameManager));
			Player.RegisterScene("Top", typeof(TopSceneController), typeof(TopButtonController));
			Player.RegisterScene("DownLoad", typeof(DownLoadSceneController));
			Player.RegisterScene("Story", typeof(StoryController));
			Player.RegisterScene("KareStory", typeof(KareStoryController));
			Player.RegisterScene("Gift", typeof(GiftSceneContoroller));

			// The transitions' clips: the star mask calls back when each half of its animation ends.
			Player.RegisterAnimationEvent("CanLoad", typeof(StarMaskController), "EndAnimationUp", 0.5f);
			Player.RegisterAnimationEvent("IsLoaded", typeof(StarMaskController), "EndAnimationDown", 0.5f);
		}
	}
}
