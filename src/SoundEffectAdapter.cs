/*
 * Lets a scene object trigger sound effects without holding any clips itself. Each flag ticked in
 * the inspector makes OnEnable play the matching effect. Each Play method forwards to the method
 * of the same name on the SoundEffectPlayer singleton, which owns the clips, the volume and the
 * AudioSource. The Play methods are public, so other components can also call them directly. Every
 * call relies on SoundEffectPlayer.Instance having been set by that player's Awake; before then it
 * is null and the call throws.
 */
using UnityEngine;
public class SoundEffectAdapter : MonoBehaviour {

    /// <summary>
    /// Each flag selects one effect for OnEnable; flags are independent, so ticking several plays
    /// all of them during one enable, in the order OnEnable tests them.
    /// </summary>
    public bool Ok_EFFECT;
    public bool Cancel_EFFECT;
    public bool Decision_EFFECT;
    public bool PopupOpen_EFFECT;
    public bool PopupClose_EFFECT;
    public bool ItemGet_EFFECT;
    public bool GachaGet_EFFECT;
    public bool Congratulation_EFFECT;
    public bool LevelUp_EFFECT;
    public bool PowerUp_EFFECT;
    public bool Touch_EFFECT;
    public bool IncomingCall_EFFECT;
    public bool IncomingMsg_EFFECT;
    public bool Stamp_EFFECT;
    public bool StampOnChat_EFFECT;
    public bool Paint_EFFECT;
    public bool Slide_EFFECT;
    public bool Move_EFFECT;
	/// <summary>
	/// From here on the flags mirror the player's lowercase clip field names, but nothing matches
	/// them by name; the link is only the method call, so renaming a flag needs no change on the
	/// player.
	/// </summary>
	public bool clear_EFFECT;
	public bool gacha_hikari_EFFECT;
	public bool gacha_item_EFFECT;
	public bool gacha_kirakira_EFFECT;
	public bool game_kaito_EFFECT;
	public bool game_mika_EFFECT;
	public bool game_niki_EFFECT;
	public bool game_sakuya_EFFECT;
	public bool game_start_EFFECT;
	public bool game_up_EFFECT;
	public bool level_pop_EFFECT;
	public bool mission_clear_EFFECT;
	public bool rogin_stamp_EFFECT;
	public bool talk_fukidasi_EFFECT;
	public bool talk_kirakira_EFFECT;
	public bool tap_yobi_EFFECT;
	public bool teki_deru_EFFECT;
	public bool teki_dmage_EFFECT;
	public bool teki_kieru_EFFECT;
	public bool kakera_EFFECT;
    public bool story_start_EFFECT;
    public bool beginer_EFFECT;
    public bool metamol_EFFECT;
    public bool teki_kieru02_EFFECT;
    public bool teki_kieru03_EFFECT;
    public bool gacha_tap_EFFECT;
    public bool mpt_EFFECT;
    public bool countdown_EFFECT;

	/// <summary>
	/// Runs each time the object becomes active, not only the first time, so an object that is
	/// toggled repeatedly replays its effects on every activation. The checks are separate ifs
	/// rather than else-ifs, which is why several ticked flags all sound.
	/// </summary>
	void OnEnable () {
        if(Ok_EFFECT){
            PlayOk();
        }
        if(Cancel_EFFECT){
            PlayCancel();
        }
        if(Decision_EFFECT){
            PlayDecision();
        }
        if(PopupOpen_EFFECT){
            PlayPopupOpen();
        }
        if(PopupClose_EFFECT){
            PlayPopupClose();
        }
        if(ItemGet_EFFECT){
            PlayItemGet();
        }
        if(GachaGet_EFFECT){
            PlayGachaGet();
        }
        if(Congratulation_EFFECT){
            PlayCongratulation();
        }
        if(LevelUp_EFFECT){
            PlayLevelUp();
        }
        if(PowerUp_EFFECT){
            PlayPowerUp();
        }
        if(Touch_EFFECT){
            PlayTouch();
        }
        // IncomingCall is the one effect the player starts as a loop, replacing its source's clip;
        // it keeps sounding until SoundEffectPlayer.StopEffect is called, even after this object
        // is disabled.
        if(IncomingCall_EFFECT){
            PlayIncomingCall();
        }
        if(IncomingMsg_EFFECT){
            PlayIncomingMsg();
        }
        if(Stamp_EFFECT){
            PlayStamp();
        }
        if(StampOnChat_EFFECT){
            PlayStampOnChat();
        }
        if(Paint_EFFECT){
            PlayPaint();
        }
        if(Slide_EFFECT){
            PlaySlide();
        }
        if(Move_EFFECT){
            PlayMove();
        }
        if(clear_EFFECT){
			PlayClear();
		}
        if(gacha_hikari_EFFECT){
			PlayGachaHikari();
		}
        if(gacha_item_EFFECT){
			PlayGachaItem();
		}
        if(gacha_kirakira_EFFECT){
			PlayGachaKirakira();
		}
        if(game_kaito_EFFECT){
			PlayGameKaito();
		}
        if(game_mika_EFFECT){
			PlayGameMika();
		}
        if(game_niki_EFFECT){
			PlayGameNiki();
		}
        if(game_sakuya_EFFECT){
			PlayGameSakuya();
		}
        if(game_start_EFFECT){
			PlayGameStart();
		}
        if(game_up_EFFECT){
			PlayGameUp();
		}
        if(level_pop_EFFECT){
			PlayLevelPop();
		}
        if(mission_clear_EFFECT){
			PlayMissionClear();
		}
        if(rogin_stamp_EFFECT){
			PlayRoginStamp();
		}
        if(talk_fukidasi_EFFECT){
			PlayTalkFukidasi();
		}
        if(talk_kirakira_EFFECT){
			PlayTalkKirakira();
		}
        if(tap_yobi_EFFECT){
			PlayTapYobi();
		}
        if(teki_deru_EFFECT){
			PlayTekiDeru();
		}
        if(teki_dmage_EFFECT){
			PlayTekiDmage();
		}
        if(teki_kieru_EFFECT){
			PlayTekiKieru();
		}
        if(kakera_EFFECT){
			PlayKakera();
		}
        if(story_start_EFFECT){
            PlayStoryStart();
        }
        if(beginer_EFFECT){
            PlayBeginer();
        }
        if(metamol_EFFECT){
            PlayMetamol();
        }
        if(teki_kieru02_EFFECT){
            PlayTekiKieru02();
        }
        if(teki_kieru03_EFFECT){
            PlayTekiKieru03();
        }
        if(gacha_tap_EFFECT){
            PlayGachaTap();
        }
        // mpt_EFFECT reaches SoundEffectPlayer.PlayMpt, which plays the clip in the player field
        // spelled mtp, so that is the inspector slot that must hold the clip.
        if(mpt_EFFECT){
            PlayMpt();
        }
        if(countdown_EFFECT){
            PlayCountdown();
        }
	}
	
    /// <summary>
    /// Forwarders: each passes the call unchanged to SoundEffectPlayer.Instance; an empty clip slot
    /// on the player gives silence rather than an error, since the player skips null clips.
    /// </summary>
    public void PlayOk() {
		SoundEffectPlayer.Instance.PlayOk ();
	}
    public void PlayCancel() {
		SoundEffectPlayer.Instance.PlayCancel ();
	}
    public void PlayDecision() {
		SoundEffectPlayer.Instance.PlayDecision ();
	}
    public void PlayPopupOpen() {
		SoundEffectPlayer.Instance.PlayPopupOpen ();
	}
    public void PlayPopupClose() {
		SoundEffectPlayer.Instance.PlayPopupClose ();
	}
    public void PlayItemGet() {
		SoundEffectPlayer.Instance.PlayItemGet ();
	}
    public void PlayGachaGet() {
		SoundEffectPlayer.Instance.PlayGachaGet ();
	}
    public void PlayCongratulation() {
		SoundEffectPlayer.Instance.PlayCongratulation ();
	}
    public void PlayLevelUp() {
		SoundEffectPlayer.Instance.PlayLevelUp ();
	}
    public void PlayPowerUp() {
		SoundEffectPlayer.Instance.PlayPowerUp ();
	}
    public void PlayTouch() {
		SoundEffectPlayer.Instance.PlayTouch ();
	}
    /// <summary>
    /// Unlike the other forwarders, this one leads to looping playback on the shared effect source;
    /// a later one-shot effect does not turn the loop off, because the player clears loop only when
    /// the source is idle.
    /// </summary>
    public void PlayIncomingCall() {
		SoundEffectPlayer.Instance.PlayIncomingCall ();
	}
    public void PlayIncomingMsg() {
		SoundEffectPlayer.Instance.PlayIncomingMsg ();
	}
    public void PlayStamp() {
		SoundEffectPlayer.Instance.PlayStamp ();
	}
	public void PlayStampOnChat() {
		SoundEffectPlayer.Instance.PlayStampOnChat ();
	}
    public void PlayPaint() {
		SoundEffectPlayer.Instance.PlayPaint ();
	}
    public void PlaySlide() {
		SoundEffectPlayer.Instance.PlaySlide ();
	}
    public void PlayMove() {
		SoundEffectPlayer.Instance.PlayMove ();
	}
	public void PlayClear() {
		SoundEffectPlayer.Instance.PlayClear ();
	}
	public void PlayGachaHikari() {
		SoundEffectPlayer.Instance.PlayGachaHikari ();
	}
	public void PlayGachaItem() {
		SoundEffectPlayer.Instance.PlayGachaItem ();
	}
	public void PlayGachaKirakira() {
		SoundEffectPlayer.Instance.PlayGachaKirakira ();
	}
	public void PlayGameKaito() {
		SoundEffectPlayer.Instance.PlayGameKaito ();
	}
	public void PlayGameMika() {
		SoundEffectPlayer.Instance.PlayGameMika ();
	}
	public void PlayGameNiki() {
		SoundEffectPlayer.Instance.PlayGameNiki ();
	}
	public void PlayGameSakuya() {
		SoundEffectPlayer.Instance.PlayGameSakuya ();
	}
	public void PlayGameStart() {
		SoundEffectPlayer.Instance.PlayGameStart ();
	}
	public void PlayGameUp() {
		SoundEffectPlayer.Instance.PlayGameUp ();
	}
	public void PlayLevelPop() {
		SoundEffectPlayer.Instance.PlayLevelPop ();
	}
	public void PlayMissionClear() {
		SoundEffectPlayer.Instance.PlayMissionClear ();
	}
	public void PlayRoginStamp() {
		SoundEffectPlayer.Instance.PlayRoginStamp ();
	}
	public void PlayTalkFukidasi() {
		SoundEffectPlayer.Instance.PlayTalkFukidasi ();
	}
	public void PlayTalkKirakira() {
		SoundEffectPlayer.Instance.PlayTalkKirakira ();
	}
	public void PlayTapYobi() {
		SoundEffectPlayer.Instance.PlayTapYobi ();
	}
	public void PlayTekiDeru() {
		SoundEffectPlayer.Instance.PlayTekiDeru ();
	}
	public void PlayTekiDmage() {
		SoundEffectPlayer.Instance.PlayTekiDmage ();
	}
	public void PlayTekiKieru() {
		SoundEffectPlayer.Instance.PlayTekiKieru ();
	}
	public void PlayKakera() {
		SoundEffectPlayer.Instance.PlayKakera ();
	}
	public void PlayStoryStart()	{
        SoundEffectPlayer.Instance.PlayStoryStart();
	}
	public void PlayBeginer()	{
        SoundEffectPlayer.Instance.PlayBeginer();
	}
	public void PlayMetamol()	{
        SoundEffectPlayer.Instance.PlayMetamol();
	}
	public void PlayTekiKieru02()	{
        SoundEffectPlayer.Instance.PlayTekiKieru02();
	}
	public void PlayTekiKieru03()	{
        SoundEffectPlayer.Instance.PlayTekiKieru03();
	}
	public void PlayGachaTap()	{
        SoundEffectPlayer.Instance.PlayGachaTap();
	}
	public void PlayMpt()	{
        SoundEffectPlayer.Instance.PlayMpt();
	}
	/// <summary>
	/// Adding an effect takes a flag, a check in OnEnable and a forwarder here, plus a clip field
	/// and a method on SoundEffectPlayer.
	/// </summary>
	public void PlayCountdown()	{
        SoundEffectPlayer.Instance.PlayCountdown();
	}

}
