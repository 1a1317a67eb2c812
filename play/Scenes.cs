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
			// The maintenance notice and the two choice dialogs are closed until shown.
			foreach (string popup in new[] { "MentePopup", "Select", "Select2" })
				Player.RegisterField(typeof(PopupManager), popup, false);
			Player.RegisterScene("Top", typeof(TopSceneController), typeof(TopButtonController), typeof(NameSettingPopupController),
				typeof(TopAnimetionFinished));
			// The title's clip plays from the start; its event at the end (2 s) asks for the title voice.
			Player.RegisterDefaultClip(typeof(TopAnimetionFinished), "AnimetionFinished", 2.0f);
			// The takeover popup (closed) is the shared one, holding its controller, that the title opens; the shared profile
			// popup holds the favourite-colour card.
			Player.RegisterField(typeof(CommonPopupManager), "RestorePopupObj", false, typeof(RestorePopup));
			Player.RegisterSharedField(typeof(TopSceneController), "RestorePopup", typeof(CommonPopupManager), "RestorePopupObj");
			Player.RegisterField(typeof(CommonPopupManager), "ProfileSettingPopupObj", false, typeof(ProfileSettingPopup), typeof(FavColorArea));
			// The menu's shared popups (closed) hold their controllers: news, the web page, settings, help and the other page.
			Player.RegisterField(typeof(CommonPopupManager), "InformationPopupObj", false, typeof(InformationPopup));
			Player.RegisterField(typeof(CommonPopupManager), "WebInformationPopupObj", false, typeof(WebInformationPopup));
			Player.RegisterField(typeof(CommonPopupManager), "SettingPopupObj", false, typeof(SettingPopup));
			Player.RegisterField(typeof(CommonPopupManager), "HelpPopupObj", false, typeof(HelpPopup));
			Player.RegisterField(typeof(CommonPopupManager), "OtherPopupObj", false, typeof(OtherPopup));
			// The shop's age question (closed) holds its answer.
			Player.RegisterField(typeof(CommonPopupManager), "AgeConfirmPopupObj", false, typeof(AgeConfirmPopup));
			Player.RegisterField(typeof(OtherPopup), "BLACK", false);
			Player.RegisterField(typeof(InformationPopup), "InfomationDetailPopup", false);
			Player.RegisterField(typeof(HelpPopup), "HelpDetailPopup", false);
			// The shared canvas also holds the input manager (whose object bears the tap effect), living on with it through the scenes.
			Player.RegisterFieldContents(typeof(CommonPopupManager), "Bg", bg => {
				UnityEngine.GameObject input = new UnityEngine.GameObject("InputManager");
				input.transform.SetParent(bg.transform.parent, false);
				input.AddComponent<InputManager>();
			});
			Player.RegisterScene("DownLoad", typeof(DownLoadSceneController));
			Player.RegisterScene("Story", typeof(StoryController), typeof(StoryPopupController), typeof(StorySlidingMenuController));
			// The story's closed panels: the title, the choice, the satori offer, and the finish panel with its controller.
			foreach (string panel in new[] { "StoryNamePopup", "Select", "SatoriPopup" })
				Player.RegisterField(typeof(StoryController), panel, false);
			Player.RegisterField(typeof(StoryPopupController), "StoryFinish", false, typeof(StoryFinishController));
			Player.RegisterScene("KareStory", typeof(KareStoryController));
			// The kare story's choice panel is closed until its line.
			Player.RegisterField(typeof(KareStoryController), "Select", false);
			Player.RegisterScene("Gift", typeof(GiftSceneContoroller));
			Player.RegisterScene("Mypage", typeof(MypageSceneController), typeof(FooterController), typeof(LifePointManager),
				typeof(CommonMenuPopupAdapter), typeof(HeaderController), typeof(MypagePopupController),
				typeof(MyPageBigButtonController), typeof(FooterButtonController), typeof(BeginnerMButton), typeof(CharaCommonController),
				typeof(TutorialController), typeof(MypageVoiceController), typeof(SocketIOManager));
			// The tutorial's 24 panels (0-23; 22 the mission panel, 23 the overlay), each closed until its step shows it.
			Player.RegisterFieldValue(typeof(TutorialController), "Tutorials", host => {
				UnityEngine.GameObject[] panels = new UnityEngine.GameObject[24];
				for (int i = 0; i < panels.Length; i++)
				{
					panels[i] = new UnityEngine.GameObject("Tutorials" + i);
					panels[i].transform.SetParent(host.transform, false);
					panels[i].SetActive(false);
				}
				return panels;
			});
			// The profiles of the seven characters (1-7; 0 has none) that the tutorial and the book hold in inspector arrays:
			// a plain placeholder entry each.
			foreach (Type owner in new[] { typeof(TutorialController), typeof(CollectionSceneController) })
				foreach (string profile in new[] { "Names", "SchoolYears", "Heights", "Weights", "Bloods", "Constellations", "BirthDays",
					"Likes", "Bads", "Familys", "Skills", "Remarks", "VoiceActor" })
					Player.RegisterFieldValue(owner, profile, host => {
						string[] entries = new string[8];
						entries[0] = "";
						for (int i = 1; i < entries.Length; i++)
							entries[i] = (profile == "Names" ? "キャラ" : profile) + i;
						return entries;
					});
			// My page's partner change: the character-change popup (closed) and the story tab (closed until the footer opens it).
			Player.RegisterField(typeof(CommonMenuPopupAdapter), "CharaChangePopup", false, typeof(CharaChangePopupController));
			Player.RegisterField(typeof(FooterController), "CharaStoryPanel", false, typeof(CharaStoryController));
			// The album tab (closed until the footer opens it) and my page's story and album popups (closed until shown).
			Player.RegisterField(typeof(FooterController), "CharaAlbumPanel", false, typeof(CharaAlbumController));
			Player.RegisterField(typeof(MypagePopupController), "AlbumDetail", false, typeof(AlbumDetailController));
			// My page's pushed-talk popup (closed until a push is queued), whose three looks show once the group icon is in.
			Player.RegisterField(typeof(MypagePopupController), "GaoTalk", false, typeof(GaoTalkPushWrap));
			foreach (string look in new[] { "GaoTalkPush", "GaoTalkPushSelf", "GaoTalkPushTuto" })
				Player.RegisterField(typeof(GaoTalkPushWrap), look, false);
			// My page's banner of the talk that top.php pushes (closed until the news closes).
			Player.RegisterField(typeof(MypageSceneController), "PushBg", false, typeof(PushBg));
			foreach (string popup in new[] { "SpStory", "SpVoiceStory", "TicketConsumePopup", "SpDescriptionPopup", "SimpleSpDescriptionPopup", "SpNoCondition", "SpHowTo" })
				Player.RegisterField(typeof(MypagePopupController), popup, false);
			// My page's login bonus board (shown by its alpha) holds its controller, its closed get popup and the beginner and
			// comeback boxes; the beginner mission panel holds one node per mission; the level-up popup (closed) its controller.
			Player.RegisterField(typeof(MypageSceneController), "LoginBouns", true, typeof(LoginBonusController));
			Player.RegisterField(typeof(LoginBonusController), "LoginBonusGetPopup", false);
			Player.RegisterField(typeof(LoginBonusController), "LoginBonusBeginnerBox", false, typeof(LoginBonusBeginnerController));
			Player.RegisterField(typeof(LoginBonusController), "LoginBonusComebackBox", false, typeof(LoginBonusComebackController));
			Player.RegisterFieldContents(typeof(MypageSceneController), "BeginnerMission", panel => {
				for (int i = 1; i <= 9; i++)
				{
					UnityEngine.GameObject node = new UnityEngine.GameObject("Mission" + i);
					node.transform.SetParent(panel.transform, false);
					node.AddComponent<BeginerMissionNode>().beginner_mission_id = i.ToString();
				}
			});
			Player.RegisterField(typeof(BeginerMissionNode), "Stamp", false);
			Player.RegisterField(typeof(CommonMenuPopupAdapter), "LevelUpPopup", false, typeof(LevelUpController));
			// My page's common header (shop, candy) and the popups it opens (closed): use candy and the special sale.
			Player.RegisterField(typeof(MypageSceneController), "CommonHeader", true, typeof(CommonHeaderController));
			Player.RegisterField(typeof(CommonMenuPopupAdapter), "UseCandyPopup", false, typeof(UseCandyPopup));
			Player.RegisterField(typeof(CommonMenuPopupAdapter), "SpecialSalePopup", false, typeof(SpecialSalePopupContoroller));
			// The sale's countdown writes into the sale's own timer text.
			Player.RegisterSharedField(typeof(TimerText), "Timer", typeof(SpecialSalePopupContoroller), "Timer");
			// The sale's draw (hidden until bought) and its result popups; the five-item result holds one image per item.
			foreach (string panel in new[] { "SpecialSaleAnime", "SeamlessBg", "SpecialItemGetSinglePopup", "ItemGetFivePopup" })
				Player.RegisterField(typeof(SpecialSalePopupContoroller), panel, false);
			Action<UnityEngine.GameObject> fiveImages = list => {
				for (int i = 1; i <= 5; i++)
				{
					UnityEngine.GameObject image = new UnityEngine.GameObject("Item" + i);
					image.transform.SetParent(list.transform, false);
					image.AddComponent<UnityEngine.UI.Image>();
				}
			};
			Player.RegisterFieldContents(typeof(SpecialSalePopupContoroller), "FiveItemList", fiveImages);
			// My page's gacha tab (closed until the footer opens it): the normal and the limited gacha with their popups.
			Player.RegisterField(typeof(FooterController), "GachaPanel", false, typeof(GachaController), typeof(LimitedGachaController),
				typeof(GachaPopupController), typeof(LimitedGachaPopupController));
			foreach (string popup in new[] { "Bg", "SeamlessBg", "GachaItemListPopup", "ItemDetailPopup", "ItemGetSinglePopup", "ItemGetFivePopup" })
			{
				Player.RegisterField(typeof(GachaPopupController), popup, false);
				Player.RegisterField(typeof(LimitedGachaPopupController), popup, false);
			}
			Player.RegisterField(typeof(LimitedGachaPopupController), "ItemDetailPopupForWP", false);
			Player.RegisterField(typeof(GachaController), "GachaAnime", false);
			Player.RegisterField(typeof(LimitedGachaController), "GachaAnime", false);
			// Their five-draw results hold one image per item, as the sale's does.
			Player.RegisterFieldContents(typeof(GachaController), "FiveItemList", fiveImages);
			Player.RegisterFieldContents(typeof(LimitedGachaController), "FiveItemList", fiveImages);
			Player.RegisterScene("LoginBonus", typeof(LoginBonusController));
			Player.RegisterScene("NextLoading", typeof(NextLoading));
			Player.RegisterScene("Map", typeof(MapSceneController), typeof(LifePointManager), typeof(MapBtnCharaEpisodeController));
			// The map's popups (closed) hold their controllers.
			Player.RegisterField(typeof(MapPopupController), "ChapterPopup", false, typeof(MapConfirmTicketController));
			Player.RegisterField(typeof(MapPopupController), "ConfirmSp", false, typeof(MapConfirmSpController));
			Player.RegisterField(typeof(MapPopupController), "NotEnughLevel", false, typeof(MapNotEnughLevelController));
			// The map's cells are their buttons.
			Player.RegisterButton(typeof(MapCellController), "OnClickCell");
			Player.RegisterList(typeof(StoryScrollViewController));
			// The character map holds one button per character (Chara1 to Chara7), each with its selector and id, wired to it.
			Player.RegisterScene("CharaEpisodeMap", typeof(UnityEngine.Canvas));
			Player.RegisterSceneContents("CharaEpisodeMap", () => {
				for (int i = 1; i <= 7; i++)
				{
					UnityEngine.GameObject chara = new UnityEngine.GameObject("Chara" + i);
					chara.transform.SetParent(UnityEngine.GameObject.Find("CharaEpisodeMap").transform, false);
					CharaEpisodeMapSelectCharaController select = chara.AddComponent<CharaEpisodeMapSelectCharaController>();
					typeof(CharaEpisodeMapSelectCharaController).GetField("CharaId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(select, i);
					chara.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(select.OnClickLoadCharaStorySelect);
				}
			});
			Player.RegisterScene("CharaEpisodeSelect", typeof(CharaEpisodeSelectSceneController));
			Player.RegisterScene("CharaStory", typeof(CharaEpisodeController));
			// The character story's choice panel is closed until its line.
			Player.RegisterField(typeof(CharaEpisodeController), "Select", false);
			Player.RegisterScene("Collection", typeof(CollectionSceneController), typeof(LifePointManager), typeof(CollectionPopup));
			// The collection's panels (closed until chosen) hold their lists, the card popups and the still viewer.
			foreach (string panel in new[] { "PopupBg", "CharaDetail" })
				Player.RegisterField(typeof(CollectionSceneController), panel, false);
			Player.RegisterField(typeof(CollectionSceneController), "StillList", false, typeof(CollectionStillList));
			Player.RegisterField(typeof(CollectionSceneController), "StillDetail", false, typeof(CollectionStillDetail));
			Player.RegisterField(typeof(CollectionSceneController), "VoiceList", false, typeof(VoiceList));
			Player.RegisterField(typeof(CollectionSceneController), "CardList", false, typeof(CollectionCardList));
			Player.RegisterField(typeof(CollectionSceneController), "CardDetail", false, typeof(StoryCardPopup));
			Player.RegisterField(typeof(CollectionSceneController), "ChatList", false, typeof(CollectionChatList));
			Player.RegisterField(typeof(CollectionSceneController), "StoryCardDetail", false, typeof(StoryCardDetail));
			// The collection's talk overlay (closed until a chat is chosen or a push opens it) plays the story talk, with its call and finish popups.
			Player.RegisterField(typeof(CollectionSceneController), "Talk", false, typeof(StoryTalkController), typeof(TalkPopupController));
			// The character's profile popup (closed), which the book fills and its popup controller opens: one popup.
			Player.RegisterField(typeof(CollectionSceneController), "profilePopup", false);
			Player.RegisterSharedField(typeof(CollectionPopup), "ProfilePopup", typeof(CollectionSceneController), "profilePopup");
			// The card list's cells are the card thumbnails' buttons.
			Player.RegisterButton(typeof(CardlThum), "Tapped");
			// My page's profile tab (closed until the footer opens it) turns between the normal and the beast look with its clips.
			Player.RegisterField(typeof(FooterController), "CharaProfilePanel", false, typeof(CharaProfileController));
			Player.RegisterAnimationEvent("TransformBeast", typeof(CharaProfileController), "TransformBeastFinish", 0.5f);
			Player.RegisterAnimationEvent("TransformNormal", typeof(CharaProfileController), "TransformNormalFinish", 0.5f);
			Player.RegisterScene("CardStory", typeof(CardStoryController), typeof(CardStoryPopupController));
			// The card story's title and choices (closed until their turn) and its finish panel.
			foreach (string panel in new[] { "Select", "StoryNamePopup" })
				Player.RegisterField(typeof(CardStoryController), panel, false);
			Player.RegisterField(typeof(CardStoryPopupController), "StoryFinish", false, typeof(CardStoryFinishController));
			Player.RegisterScene("LockerRoom", typeof(LockerRoomSceneController), typeof(LifePointManager));
			// The locker room's my-page panel (shown by its alpha) is the character-select popup on the scene's canvas
			// (Canvas/Popup/CharactorSelectPopup); it holds the layout controller and, in Bg/CharactorGrid, where the cells find
			// it, a cell (a button) for each of the seven characters.
			Player.RegisterFieldContents(typeof(LockerRoomSceneController), "MypagePopup", popup => {
				UnityEngine.GameObject popups = new UnityEngine.GameObject("Popup");
				popups.transform.SetParent(new UnityEngine.GameObject("Canvas").transform, false);
				popup.name = "CharactorSelectPopup";
				popup.transform.SetParent(popups.transform, false);
			});
			Player.RegisterField(typeof(LockerRoomSceneController), "MypagePopup", true, typeof(LockerRoomMyPageSettingController));
			Player.RegisterField(typeof(LockerRoomSceneController), "Popup", false);
			Player.RegisterField(typeof(LockerRoomSceneController), "FinishPopup", false);
			Player.RegisterFieldContents(typeof(LockerRoomMyPageSettingController), "Grid", grid => {
				UnityEngine.GameObject bg = new UnityEngine.GameObject("Bg");
				bg.transform.SetParent(grid.transform.parent, false);
				grid.name = "CharactorGrid";
				grid.transform.SetParent(bg.transform, false);
				for (int i = 1; i <= 7; i++)
				{
					UnityEngine.GameObject cell = new UnityEngine.GameObject(i.ToString());
					cell.transform.SetParent(grid.transform, false);
					cell.AddComponent<LockerSelectedChara>().CharaId = i.ToString();
				}
			});
			Player.RegisterButton(typeof(LockerSelectedChara), "Tapped");
			// The set banners' and the items' cells are their buttons.
			Player.RegisterButton(typeof(LockerRoomTypeContentSetting), "Click");
			Player.RegisterButton(typeof(LockerRoomItemContentSetting), "Click");
			Player.RegisterScene("GroupTalk", typeof(GroupTalkSceneController), typeof(LifePointManager),
				typeof(AreaTimeManager), typeof(AreaTimeManager02), typeof(AreaTimeManager03),
				typeof(SocketIOManager), typeof(WebSocketTalkManager), typeof(GroupPopup),
				typeof(TalkController), typeof(TalkPopupController), typeof(GroupListController), typeof(ScreenshotUtill),
				typeof(CommonMenuPopupAdapter), typeof(HeaderController));
			// The header (my page's, the talk scene's) opens the level-up popup of the menu popups, the one whose close it wires at
			// the tutorial's end; that close opens the first level-up popup (closed), which ends the tutorial.
			Player.RegisterSharedField(typeof(HeaderController), "LevelUpPopup", typeof(CommonMenuPopupAdapter), "LevelUpPopup");
			Player.RegisterField(typeof(CommonMenuPopupAdapter), "FirstLevelUpPopup", false, typeof(FirstLevelUpPopupController));
			// The talk screens' popups (closed until shown).
			foreach (string popup in new[] { "HintPopup", "FirstStampPopup", "FirstFreeTalkPopup", "AdvicePopup", "FinishPopup" })
				Player.RegisterField(typeof(TalkPopupController), popup, false);
			Player.RegisterField(typeof(TalkPopupController), "SharePopup", false, typeof(SharePopupController));
			Player.RegisterField(typeof(TalkPopupController), "CallPopup", false, typeof(CallPopupController));
			// The free talk, a panel beside the group list (closed until the list opens it and hides itself), and its wallpaper picker (slid in by its animator).
			Player.RegisterFieldContents(typeof(GroupListController), "FreeTalk", free => free.transform.SetParent(null, false));
			Player.RegisterField(typeof(GroupListController), "FreeTalk", false, typeof(FreeTalkController));
			Player.RegisterField(typeof(FreeTalkController), "BgChange", true, typeof(FreeTalkBgChangeController));
			// The group talk's chat (closed until a room is chosen) holds the balloons and the form; the stamp popup is one object.
			Player.RegisterField(typeof(GroupTalkSceneController), "Chat", false, typeof(Baloons), typeof(GroupTalkFormController));
			Player.RegisterField(typeof(GroupTalkSceneController), "StampSelctPopup", false);
			// The skip drink's popup and its background are closed until the trade button opens them.
			Player.RegisterField(typeof(GroupTalkSceneController), "TradeItemPopup", false);
			Player.RegisterField(typeof(GroupTalkSceneController), "PopupBg", false);
			// The talk scene's story talk (closed until a cut-in or a push opens it).
			Player.RegisterField(typeof(GroupTalkSceneController), "Talk", false, typeof(StoryTalkController));
			Player.RegisterSharedField(typeof(GroupPopup), "StampSelctPopup", typeof(GroupTalkSceneController), "StampSelctPopup");
			foreach (string baloon in new[] { "CD0401", "CD0402", "CD0403", "CD0404", "CD0301", "CD0302", "CD0303", "CD0201", "CD0202" })
				Player.RegisterField(typeof(Baloons), baloon, true, typeof(BallonObject));
			Player.RegisterScene("Game", typeof(MiniGameSceneController), typeof(LifePointManager),
				typeof(MPGageController), typeof(ChibiCharaController));
			// The mini game's fever button and effect show when MP is full and during the fever.
			Player.RegisterField(typeof(MPInfoController), "FeverButton", false, typeof(FeverButtonController));
			Player.RegisterField(typeof(MagicalEffectController), "MagicalEffect", false);
			// The mini game's field (12 x 8: its art, whose size sets the bounds, and its collider on the Field layer, which taps
			// hit) and the colliders of the character and of the enemy prefab, whose meeting is a hit.
			Player.RegisterSceneContents("Game", () => {
				UnityEngine.GameObject field = new UnityEngine.GameObject(FieldSetting.NAME);
				field.layer = UnityEngine.LayerMask.NameToLayer("Field");
				field.AddComponent<UnityEngine.SpriteRenderer>().bounds = new UnityEngine.Bounds { size = new UnityEngine.Vector3(12f, 8f, 0f) };
				field.AddComponent<UnityEngine.BoxCollider2D>().size = new UnityEngine.Vector2(12f, 8f);
				field.AddComponent<FieldSetting>();
				UnityEngine.Object.FindObjectOfType<ChibiCharaController>().gameObject.AddComponent<UnityEngine.Collider2D>();
			});
			// The enemies sit on the Enemy layer, which the project's collision matrix keeps from meeting itself.
			Player.RegisterFieldContents(typeof(EnemyGenerator), "EnemyPrefab", prefab => {
				prefab.layer = UnityEngine.LayerMask.NameToLayer("Enemy");
				prefab.AddComponent<UnityEngine.Collider2D>();
			});
			UnityEngine.Physics2D.IgnoreLayerCollision(UnityEngine.LayerMask.NameToLayer("Enemy"), UnityEngine.LayerMask.NameToLayer("Enemy"));
			// The character's attack clip ends the attack.
			Player.RegisterAnimationEvent("IsAttacking", typeof(ChibiCharaAnimation), "EndAttack", 0.5f);
			// The gacha and exchange scenes' root is the object "Controller", which their nodes find by name.
			Player.RegisterScene("Gacha", "Controller", typeof(GachaSceneController), typeof(LifePointManager), typeof(GachaPopUp),
				typeof(GachaPopupingController), typeof(GetGacha));
			// The gacha's popups (closed) hold their controllers.
			foreach (string popup in new[] { "Bg", "SelectPopup", "GachaPopup", "NotEnoughTicketPopup" })
				Player.RegisterField(typeof(GachaPopUp), popup, false);
			Player.RegisterField(typeof(GachaPopUp), "CoinBg", false, typeof(GachaCoinPopup));
			Player.RegisterField(typeof(GachaPopUp), "TicketBg", false, typeof(TicketBg));
			Player.RegisterField(typeof(GachaPopUp), "NotEnoughJuelPopup", false, typeof(NotEnoughJuelPopup));
			Player.RegisterField(typeof(GachaSceneController), "bk", false);
			Player.RegisterField(typeof(GachaSceneController), "GachaDetailPopup", false);
			Player.RegisterList(typeof(GachaDetailSelectController));
			// The list's last row (the rates) is no item row.
			Player.RegisterFieldContents(typeof(GachaDetailSelectController), "Wariai", row => Player.HoldsNone(row, typeof(GachaDetailContentController)));
			Player.RegisterScene("GachaResult", typeof(GachaResultController));
			// The result's panels (hidden until their turn): the card reveal, then the grid, the fragment popup, and a new
			// card's detail (its popup closed until the grid's cell, wired in the inspector, is tapped).
			foreach (string panel in new[] { "StartButton", "AnimeEffect", "KakeraCheckPopup" })
				Player.RegisterField(typeof(GachaResultController), panel, false);
			Player.RegisterField(typeof(GachaItemDetailPopup), "GachaDetailPopup", false);
			Player.RegisterButton(typeof(GachaItemList), "Tapped");
			Player.RegisterField(typeof(GachaResultController), "gacharesult", false, typeof(GachaResultDisplayController));
			Player.RegisterField(typeof(GachaResultController), "gachagrid", false, typeof(GachaResultGridController));
			Player.RegisterSharedField(typeof(GachaResultDisplayController), "gachagrid", typeof(GachaResultController), "gachagrid");
			Player.RegisterField(typeof(GachaResultDisplayController), "gachanew", false);
			Player.RegisterField(typeof(GachaItemList), "New", false);
			Player.RegisterScene("Exchange", "Controller", typeof(ExchangeSceneController));
			Player.RegisterField(typeof(ExchangeSceneController), "PopupConfirm", false);
			Player.RegisterField(typeof(ExchangeSceneController), "PopupDetail", false, typeof(ExchangeItemDetailController));

			// The transitions' clips: the star mask calls back when each half of its animation ends.
			Player.RegisterAnimationEvent("CanLoad", typeof(StarMaskController), "EndAnimationUp", 0.5f);
			Player.RegisterAnimationEvent("IsLoaded", typeof(StarMaskController), "EndAnimationDown", 0.5f);
			// The story finish panel counts up its points once its clip ends.
			Player.RegisterAnimationEvent("StartStoryFinishAnime", typeof(StoryFinishController), "StoryFinishAnimeEnd", 1.0f);
		}
	}
}
