/*
 * Persistent singleton that plays all short sound effects through one AudioSource on its own
 * object, reading the volume from the PlayerPrefs key effect on every play. The first instance to
 * wake survives scene loads and caches the source in Init. Each Play method picks one inspector
 * clip and hands it to PlayEffect for a one-shot, or, for IncomingCall, to PlayEffectLoop.
 * StopEffect ends whatever the source is playing.
 */
using UnityEngine;

public class SoundEffectPlayer : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake and never cleared in this class; callers such as SoundEffectAdapter
	/// reach the player only through it.
	/// </summary>
	public static SoundEffectPlayer Instance;

	public int VoiceActor;

	public AudioClip Ok;
	public AudioClip Cancel;
	public AudioClip Decision;
	public AudioClip PopupOpen;
	public AudioClip PopupClose;
	public AudioClip ItemGet;
	public AudioClip GachaGet;
	public AudioClip Congratulation;
	public AudioClip LevelUp;
	public AudioClip PowerUp;
	public AudioClip Touch;
	public AudioClip IncomingCall;
	public AudioClip IncomingMsg;
	public AudioClip Stamp;
	public AudioClip StampOnChat;
	public AudioClip Paint;
	public AudioClip Slide;
	public AudioClip Move;
	public AudioClip clear;
	public AudioClip gacha_hikari;
	public AudioClip gacha_item;
	public AudioClip gacha_kirakira;
	public AudioClip game_kaito;
	public AudioClip game_mika;
	public AudioClip game_niki;
	public AudioClip game_sakuya;
	public AudioClip game_start;
	public AudioClip game_up;
	public AudioClip level_pop;
	public AudioClip mission_clear;
	public AudioClip rogin_stamp;
	public AudioClip talk_fukidasi;
	public AudioClip talk_kirakira;
	public AudioClip tap_yobi;
	public AudioClip teki_deru;
	public AudioClip teki_dmage;
	public AudioClip teki_kieru;
	public AudioClip kakera;
    public AudioClip story_start;
    public AudioClip beginer;
    public AudioClip metamol;
    public AudioClip teki_kieru02;
    public AudioClip teki_kieru03;
    public AudioClip gacha_tap;
    public AudioClip mtp;
    public AudioClip countdown;

	private AudioSource As;

	void Awake()
	{
		// A second player, such as one arriving with a newly loaded scene, destroys its whole
		// GameObject, and anything else attached to that object goes with it.
		if(Instance == null) {
			Instance = this;
			DontDestroyOnLoad(gameObject);
			// Init runs only for the surviving instance, so As stays null on duplicates being
			// destroyed.
			Init();
		} else {
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// The default volume is written only when the key is absent, so a volume already stored is
	/// kept.
	/// </summary>
	public void Init(){
		// Needs an AudioSource on the same object; without one, every Play call fails when it
		// reaches As.
		As = gameObject.GetComponent<AudioSource>();

		//有効なプレファレンスキーがまだ作られてないかどうか調べます.
		if(!PlayerPrefs.HasKey("effect"))
		{
			//元々ない場合
			//名前"effect"のPlayerPrefsを作成して値を0.3049109にセットします.
			PlayerPrefs.SetFloat("effect", 0.3049109f);
		}
	}

	//AudioClipがnullじゃなければ、
	//PlayerPrefでセットした値でボリュームを調整して、流す
	public void PlayEffect(AudioClip clip){
		// A null clip is skipped silently, so an empty inspector slot simply means no sound. The
		// volume is read again on each play, so a change to the effect pref applies from the next
		// effect, and it also changes the volume of a loop already playing on this source.
		if(clip != null){
			As.volume = PlayerPrefs.GetFloat("effect");
			// loop is cleared only when the source is idle, so a loop started by PlayEffectLoop
			// keeps looping while one-shots play over it; PlayOneShot leaves As.clip untouched.
			if(!As.isPlaying) As.loop = false;
			As.PlayOneShot(clip);
		}
	}

	//AudioClipがnullじゃなければ、
	//PlayerPrefでセットした値でボリュームを調整して、ループで流す
	public void PlayEffectLoop(AudioClip clip){
		if(clip != null){
			As.volume = PlayerPrefs.GetFloat("effect");
            As.loop = true;
			// Replaces the source's clip and starts it again, cutting off any earlier loop; it
			// runs until StopEffect.
			As.clip = clip;
            As.Play();
		}
	}
	public void StopEffect(){
		As.Stop();
	}



	public void PlayOk () {
		PlayEffect(Ok);
	}
	public void PlayCancel() {
		PlayEffect(Cancel);
	}
	public void PlayDecision() {
		PlayEffect(Decision);
	}
	public void PlayPopupOpen() {
		PlayEffect(PopupOpen);
	}
	public void PlayPopupClose() {
		PlayEffect(PopupClose);
	}
	public void PlayItemGet() {
		PlayEffect(ItemGet);
	}
	public void PlayGachaGet() {
		PlayEffect(GachaGet);
	}
	public void PlayCongratulation() {
		PlayEffect(Congratulation);
	}
	public void PlayLevelUp() {
		PlayEffect(LevelUp);
	}
	public void PlayPowerUp() {
		PlayEffect(PowerUp);
	}
	public void PlayTouch() {
		PlayEffect(Touch);
	}
    public void PlayIncomingCall() {
        PlayEffectLoop(IncomingCall);
	}
	public void PlayIncomingMsg() {
		PlayEffect(IncomingMsg);
	}
	public void PlayStamp() {
		PlayEffect(Stamp);
	}
	public void PlayStampOnChat() {
		PlayEffect(StampOnChat);
	}
	public void PlayPaint() {
		PlayEffect(Paint);
	}
	public void PlaySlide() {
		PlayEffect(Slide);
	}
	public void PlayMove() {
		PlayEffect(Move);
	}
	public void PlayClear() {
		PlayEffect(clear);
	}
	public void PlayGachaHikari() {
		PlayEffect(gacha_hikari);
	}
	public void PlayGachaItem() {
		PlayEffect(gacha_item);
	}
	public void PlayGachaKirakira() {
		PlayEffect(gacha_kirakira);
	}
	public void PlayGameKaito() {
		PlayEffect(game_kaito);
	}
	public void PlayGameMika() {
		PlayEffect(game_mika);
	}
	public void PlayGameNiki() {
		PlayEffect(game_niki);
	}
	public void PlayGameSakuya() {
		PlayEffect(game_sakuya);
	}
	public void PlayGameStart() {
		PlayEffect(game_start);
	}
	public void PlayGameUp() {
		PlayEffect(game_up);
	}
	public void PlayLevelPop() {
		PlayEffect(level_pop);
	}
	public void PlayMissionClear() {
		PlayEffect(mission_clear);
	}
	public void PlayRoginStamp() {
		PlayEffect(rogin_stamp);
	}
	public void PlayTalkFukidasi() {
		PlayEffect(talk_fukidasi);
	}
	public void PlayTalkKirakira() {
		PlayEffect(talk_kirakira);
	}
	public void PlayTapYobi() {
		PlayEffect(tap_yobi);
	}
	public void PlayTekiDeru() {
		PlayEffect(teki_deru);
	}
	public void PlayTekiDmage() {
		PlayEffect(teki_dmage);
	}
	public void PlayTekiKieru() {
		PlayEffect(teki_kieru);
	}
	public void PlayKakera() {
		PlayEffect(kakera);
	}
	public void PlayStoryStart()	{
        PlayEffect(story_start);
	}
	public void PlayBeginer()	{
        PlayEffect(beginer);
	}
	public void PlayMetamol()	{
        PlayEffect(metamol);
	}
	public void PlayTekiKieru02()	{
        PlayEffect(teki_kieru02);
	}
	public void PlayTekiKieru03()	{
        PlayEffect(teki_kieru03);
	}
	public void PlayGachaTap()	{
        PlayEffect(gacha_tap);
	}
	public void PlayMpt()	{
        PlayEffect(mtp);
	}
	public void PlayCountdown()	{
        PlayEffect(countdown);
	}

}
