/*
 * Chooses the current partner character's greeting for the hour of day, shows it in VoiceText and,
 * on the playing path, fetches the matching voice bundle and hands the clip to VoicePlayer. Each
 * public entry point clears TextList, FileNameList and Rand, then AddTimeVoiceAndText appends one
 * text and file name. After that, PlayVoiceAndShowText or ShowText picks an index into both lists
 * and displays it. Rand and alreadyPlayOnce persist between calls, so a later pick avoids
 * repeating the previous index whenever more than one entry exists.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using System;

/*
 * マイページ内ボイスコントローラ
 */
public class MypageVoiceController : MonoBehaviour {

	/// <summary>
	/// Assigned only by the first Awake that finds it null; later instances leave it pointing at
	/// the first.
	/// </summary>
	public static MypageVoiceController Instance = null; 

	public Text VoiceText;
	public Animator AvatarTap;

	/// <summary>
	/// TextList and FileNameList are parallel: index i of one belongs with index i of the other, so
	/// they must always be appended together.
	/// </summary>
	public List<string> TextList;
	public List<string> FileNameList;

	/// <summary>
	/// Index of the entry last chosen; the selection loops compare against it to avoid showing the
	/// same entry twice in a row.
	/// </summary>
	int Rand;
	/// <summary>
	/// False until the first selection; the first pick is a plain random index, and later picks
	/// reroll away from the previous one.
	/// </summary>
	bool alreadyPlayOnce;
	bool canLoad;

	TItem[] items;

	private CachingLoadAssetBundle cachingLoadAssetBundle;

	/// <summary>
	/// Each time-of-day text array is indexed by chara id minus 1, so with five entries ids "1" to
	/// "5" are valid.
	/// </summary>
	string[] CHARA_VOICE_TEXT_MORNING = new string[] {
		"なーに寝ぼけた顔してんだよ。オレが目ーさましてやろーか？デコだしてめーつぶれ、ほら！",
		"おはようございます。今日もとってもかわいいですね。…え？いつも言ってる？だっていっつもかわいいんですもん！",
		"おはよう小ねずみちゃん、ははっ、まだ眠そうだね。そういう顔もそそられるけど。目覚めのキスが必要かな？",
		"ああ…アンタか。おはよう。…ずいぶん斬新な髪型だな。ん？もしかして、寝癖だったか…？直してやるから、こっちに来い。",
		"何…？朝からうるさいな。おかげで目が覚めちゃっただろ。あーはいはい、わかったよ。…おはよ。"
	};

	string[] CHARA_VOICE_TEXT_NOON = new string[] {
		"あーめんどくせー、勉強とか性に合わねーんだよなー。な、このままどっか遊びに行こうぜ？",
		"おなかすいちゃいました〜。よかったら一緒にお昼食べませんか？おかず、分けっこしましょう！",
		"あ～もうこんな時間か。ねえ、二人で学校……抜け出さない？いいじゃん、たまにはさ？ね？",
		"今日の弁当？アンタの好きなオムライスと……ふっ、アンタ……犬みたいだな。すぐ寄ってくる。",
		"なにボーっとしてんの…ほら、もうちょっとだから頑張りなよ。ま、ボクは頑張らないけど。"
	};

	string[] CHARA_VOICE_TEXT_NIGHT = new string[] {
		"お疲れ。ま、お前にしてはよく頑張ったんじゃねーの？たまには褒めてやるぜ。",
		"お帰りなさい！今日も1日よく頑張りましたね。ご褒美に…そうですね…何してほしいですか？",
		"お帰り～。お風呂にする〜？ご飯にする〜？それともオレ？ははっ、照れちゃってかーわいい！",
		"お疲れ。なぁ、今夜、散歩しないか？いや、星がすごく綺麗に見える場所、見つけたんだ。",
		"なに。なんか用？…そんな顔するなよ。ほんとはアンタのこと、待ってたよ。…お帰り。"
	};

	string[] CHARA_VOICE_TEXT_MIDNIGHT = new string[] {
		"ZZZ…zzz…お前は…俺が……守ってやる…ZZZ…",
		"ふふ、ずいぶん夜更かしさんですね？このまま朝まで、一緒にいましょっか？",
		"こんな時間にふたりっきり…なんて、他のヤツらには内緒だよ？",
		"眠れないのか？それなら、アンタが眠るまで側に…ん？余計に眠れない？どうしてだ…？",
		"こんな遅くに、どーしたの？眠れないっていうなら付き合ってあげてもいいけど。"
	};

	/// <summary>
	/// File arrays line up with the text arrays at the same index; a file name is both the URL
	/// suffix and the asset name loaded from the bundle.
	/// </summary>
	string[] CHARA_VOICE_FILE_MORNING = new string[] {
		"01_093",
		"02_082",
		"03_092",
		"04_084",
		"05_085"
	};

	string[] CHARA_VOICE_FILE_NOON = new string[] {
		"01_094",
		"02_083",
		"03_093",
		"04_085",
		"05_086"
	};

	string[] CHARA_VOICE_FILE_NIGHT = new string[] {
		"01_095",
		"02_084",
		"03_094",
		"04_086",
		"05_087"
	};

	string[] CHARA_VOICE_FILE_MIDNIGHT = new string[] {
		"01_096",
		"02_085",
		"03_095",
		"04_087",
		"05_088"
 	};
	// Use this for initialization
	void Awake () {
		// インスタンスを生成
		if ( Instance == null ) {
			Instance = this;
		}

		// Adds a new loader component here instead of looking one up, so each controller owns its
		// own.
		this.cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle> ();

	}

	/// <summary>
	/// Rebuilds the lists for the current hour, then plays the voice and shows the text.
	/// </summary>
	public void MakeVoiceList () {
		TextList = new List<string> ();
		FileNameList = new List<string> ();
		Rand = 0;

		this.AddTimeVoiceAndText ();
		this.PlayVoiceAndShowText ();
	}

	/// <summary>
	/// Same rebuild as MakeVoiceList, but only shows the text, with no voice and no avatar trigger.
	/// </summary>
	public void MakeVoiceTextList () {
		TextList = new List<string> ();
		FileNameList = new List<string> ();
		Rand = 0;

		this.AddTimeVoiceAndText ();
		this.ShowText ();
	}

	/// <summary>
	/// Rebuilds the lists without touching the displayed text.
	/// </summary>
	public void UpdateVoiceList () {
		TextList = new List<string> ();
		FileNameList = new List<string> ();
		Rand = 0;

		this.AddTimeVoiceAndText ();
	}

	/// <summary>
	/// Shows index 0 directly, skipping the random selection, the voice and the avatar trigger.
	/// </summary>
	public void UpdateVoiceListForCharaChange () {
		TextList = new List<string> ();
		FileNameList = new List<string> ();
		Rand = 0;

		this.AddTimeVoiceAndText ();
		VoiceText.text = TextList [Rand];
	}

	/// <summary>
	/// int.Parse throws if the configured API version string is not an integer.
	/// </summary>
	private bool IsAPIVersionOver4 () {
		if (int.Parse (AppConfig.GetApiVersion ()) >= 4) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Adds the partner's line and voice file for the time of day: hours 5-10 morning, 11-16 noon,
	/// 17-23 night and 0-4 midnight (the arrays hold characters 1 to 5, in chara_id order).
	/// </summary>
	private void AddTimeVoiceAndText () {
		// Example: chara id "3" at 13:00 gives id 2, so NOON[2] and file "03_093" are added. An id
		// outside 1 to 5 throws IndexOutOfRangeException.
		int id = int.Parse (Me.Instance.getPreCharaId ()) - 1;
		int hour = DateTime.Now.Hour;
		if (hour >= 5 && hour <= 10) {
			TextList.Add (CHARA_VOICE_TEXT_MORNING [id]);
			FileNameList.Add (CHARA_VOICE_FILE_MORNING [id]);
		} else if (hour >= 11 && hour <= 16) {
			TextList.Add (CHARA_VOICE_TEXT_NOON [id]);
			FileNameList.Add (CHARA_VOICE_FILE_NOON [id]);
		} else if (hour >= 17) {
			TextList.Add (CHARA_VOICE_TEXT_NIGHT [id]);
			FileNameList.Add (CHARA_VOICE_FILE_NIGHT [id]);
		} else {
			TextList.Add (CHARA_VOICE_TEXT_MIDNIGHT [id]);
			FileNameList.Add (CHARA_VOICE_FILE_MIDNIGHT [id]);
		}
	}
		
	//ボイスを再生しテキストを表示する関数
	public void PlayVoiceAndShowText () {


		// A new System.Random is created on each call, seeded from the clock.
		System.Random rand = new System.Random ();


		if (this.alreadyPlayOnce) {
			if (TextList.Count <= 1) {
				Rand = 0;
			} else {
				// Rerolls until the index differs from the previous one; with two entries and Rand
				// 1, it loops until Next(2) returns 0.
				int temp = Rand;
				while (temp == Rand) {
					Rand = rand.Next (TextList.Count);
				}
			}
		} else {
			this.alreadyPlayOnce = true;
			Rand = rand.Next (TextList.Count);
		}

		// Both entries must be non-null for the text to be set and the voice to be requested.
		if (FileNameList [Rand] != null && TextList [Rand] != null) {
			VoiceText.text = TextList [Rand];

			this.cachingLoadAssetBundle.LoadAssetBundle ("https://app.example/assets/voice/" + FileNameList [Rand], 
				FileNameList [Rand], 
				1, 
				delegate(bool isSuccess, AssetBundle bundle) {
				if (isSuccess) {
					// The callback reads FileNameList[Rand] when it runs, so it uses the lists and
					// index current at that moment rather than at request time.
					VoicePlayer.instance.PlayVoice (bundle.LoadAsset<AudioClip> (FileNameList [Rand]));
					bundle = null;
				}
			});
		}

		// Fires the avatar tap animation even when no voice was requested.
		AvatarTap.SetTrigger ("AvatarTap");

	}

	/// <summary>
	/// Uses the same selection rules and shared Rand/alreadyPlayOnce state as PlayVoiceAndShowText,
	/// but only sets the text.
	/// </summary>
	public void ShowText () {
		System.Random rand = new System.Random ();


		if (this.alreadyPlayOnce) {
			if (TextList.Count <= 1) {
				Rand = 0;
			} else {
				int temp = Rand;
				while (temp == Rand) {
					Rand = rand.Next (TextList.Count);
				}
			}
		} else {
			this.alreadyPlayOnce = true;
			Rand = rand.Next (TextList.Count);
		}

		VoiceText.text = TextList [Rand];
	}



}
