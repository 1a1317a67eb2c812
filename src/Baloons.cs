/*
 * Drives a timed group-chat playback. One of three SetData overloads fills BaloonDatas with
 * speaker and message pairs and restarts the StartTalking coroutine. That coroutine locks the
 * input controls and hands each entry in turn to TalkMember2, 3 or 4, chosen by membercount. Those
 * methods dim the other speakers' grids and then either clone a speech-bubble template into the
 * speaker's grid or send a stamp. FinishTalk is called with a finished entry's index: it either
 * runs YokoYari and re-enables input, or, from the fifth talk on, waits for every entry before
 * showing the end alert.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Baloons : MonoBehaviour {

	/// <summary>
	/// Position of the entry StartTalking is showing; every SetData overload resets it to 0 before
	/// restarting playback.
	/// </summary>
	public int TalkIndex = 0;

	/// <summary>
	/// Set only by the three-argument SetData. StartTalking draws only for 2, 3 or 4 members; any
	/// other count steps through the entries without showing bubbles.
	/// </summary>
	private int membercount;

	/// <summary>
	/// Member names by layout slot, allocated with four slots in the three-argument SetData. Slot 0
	/// pairs with CD0201/CD0301/CD0401 and their grids, and so on. The TReplyGroup overload writes
	/// into this array without allocating it, so that overload needs the three-argument one to have
	/// run first.
	/// </summary>
	private string[] baloon_chara;

	/// <summary>
	/// Entries played in order; each chara_name is compared with baloon_chara to pick the slot that
	/// shows it.
	/// </summary>
	public CharacterBaloon[] BaloonDatas;


	public GameObject CharacterArea;
	/// <summary>
	/// Bubble templates for each layout, as the talk methods use them: CD0302 serves slot 1 of the
	/// three-member layout, CD0404 serves slot 3 of the four-member layout.
	/// </summary>
	public GameObject CD0401,CD0402,CD0403,CD0404,CD0301,CD0302,CD0303,CD0201,CD0202;

	/// <summary>
	/// Parents of the cloned bubbles; their BallonObject children get TextAlfa when another slot
	/// speaks.
	/// </summary>
	public GameObject CD0401GRID,CD0402GRID,CD0403GRID,CD0404GRID,CD0301GRID,CD0302GRID,CD0303GRID,CD0201GRID,CD0202GRID;

	/// <summary>
	/// Group members read from the scene controller and searched by getNameByCharaId. The
	/// three-argument SetData leaves this field unchanged because its parameter of the same name
	/// hides it.
	/// </summary>
	private GroupTalkMember[] members;

	//コメント送信ボタン
	public Button StampButton;
	public Button SubmitButton;
	//コメント入力フィールド
	public InputField TextInputField;

	public GameObject PushBg;

	public class CharacterBaloon
	{
		public string chara_name;
		public string message;
		public string baloon_image;

	}

	public GameObject CharacterStamp;

	/// <summary>
	/// Counts FinishTalk calls since the last reset and is compared with BaloonDatas.Length to tell
	/// when every entry has finished.
	/// </summary>
	public int taikCount;

	void Start(){
	}


	void Update () {

	}

	/// <summary>
	/// もしアドリブを投稿した相手が複数いたらTReplyGroupのデータを入れる
	/// </summary>
	public void SetData(TReplyGroup[] groupTalkDatas)
	{
		// Stops an earlier playback so it does not keep advancing TalkIndex alongside the new one.
		StopCoroutine("StartTalking");
		TalkIndex = 0;
		Debug.Log("フリートークの返信がグループだった場合");
		members = SingletonMonoBehaviour<GroupTalkSceneController>.Instance.GroupData.group_member;
		// Fills baloon_chara in place; a group of more than four members throws
		// IndexOutOfRangeException.
		for (int i = 0; i < members.Length; i++) {
			baloon_chara [i] = members[i].chara_name;
			Debug.Log (baloon_chara[i]);
		}
		BaloonDatas = new CharacterBaloon [groupTalkDatas.Length];

		for(int i=0; i< groupTalkDatas.Length; i++){
			int index = i;
			BaloonDatas[index]           = new CharacterBaloon();

			Debug.Log ("GG01  " + groupTalkDatas[i].chara_id);
			Debug.Log ("GG02  " + getNameByCharaId (groupTalkDatas[i].chara_id.ToString ()));

			// chara_id is turned into a string to match the members' ids; an unknown id gives an
			// empty name.
			BaloonDatas[index].chara_name = getNameByCharaId(groupTalkDatas[i].chara_id.ToString());
			BaloonDatas[index].message    = groupTalkDatas[i].reply_text;
		}
		StartCoroutine("StartTalking");
	}

	public void SetData(TalkingData oneTalkData)
	{
		StopCoroutine("StartTalking");
		TalkIndex = 0;
		Debug.Log("フリートークの返信が一人だった場合");

		members = SingletonMonoBehaviour<GroupTalkSceneController>.Instance.GroupData.group_member;

		string name = getNameByCharaId (oneTalkData.chara_id);

		// Each comma-separated piece becomes its own bubble from the same speaker, so "hi,ok"
		// gives two entries and a value with no comma gives one.
		string[] arrMessage = oneTalkData.value.Split (',');

		BaloonDatas = new CharacterBaloon [arrMessage.Length];

		for(int i=0; i< arrMessage.Length; i++){
			BaloonDatas[i]           = new CharacterBaloon();
			BaloonDatas[i].chara_name = name;
			BaloonDatas[i].message    = arrMessage[i];
		}
		StartCoroutine("StartTalking");
	}


	/// <summary>
	/// Searches members in order and returns the first matching member's name, or an empty string
	/// when none match; members must already be set.
	/// </summary>
	public string  getNameByCharaId(string charaId)
	{
		string CharaName = string.Empty;
		for (int i = 0; i < members.Length; i++) {
			if (members [i].chara_id.Equals (charaId)) {
				CharaName = members [i].chara_name;
				break;
			}
		}
		return CharaName;
	}


	public void SetData(GroupTalkData[] groupTalkDatas , GroupTalkMember[] members)
	{
		StopCoroutine("StartTalking");

		TalkIndex = 0;
		// This overload alone sets membercount, so its layout choice also applies to playbacks
		// started later by the other overloads.
		membercount = members.Length;
		Debug.Log ("最初に話してるトーク");
		// Always four slots, whatever the member count; slots left unfilled stay null and never
		// match a non-null speaker name.
		baloon_chara = new string[4];
		for (int i = 0; i < members.Length; i++) {

			baloon_chara [i] = members[i].chara_name;
			Debug.Log (baloon_chara[i]);
		}



		// With null or empty talk data there is nothing to play, so input is unlocked here instead
		// of after StartTalking and FinishTalk.
		if (groupTalkDatas != null) {
			BaloonDatas = new CharacterBaloon [groupTalkDatas.Length];

			for(int i=0; i< groupTalkDatas.Length; i++){

				Debug.Log ("最初に話してるトーク２");

				BaloonDatas[i]           = new CharacterBaloon();

				BaloonDatas[i].chara_name = groupTalkDatas[i].chara_name;
				BaloonDatas[i].message    = groupTalkDatas[i].message;
			}

			if (BaloonDatas.Length > 0) {
				StartCoroutine ("StartTalking");
			} else {
				StampButton.interactable  = true;
				SubmitButton.interactable = true;
				TextInputField.interactable = true;
			}
		} else {

			StampButton.interactable  = true;
			SubmitButton.interactable = true;
			TextInputField.interactable = true;

		}

	}

	/// <summary>
	/// From the fifth talk on, it waits until taikCount reaches BaloonDatas.Length, so three
	/// entries need three calls, then resets the count and starts FinishTalking. Before the fifth
	/// talk, any index below BaloonDatas.Length runs YokoYari and unlocks input straight away.
	/// </summary>
	public void FinishTalk(int index)
	{


		taikCount++;

		Debug.Log ("FinishTalk :: BaloonDatas.Length index :: "+ BaloonDatas.Length+" :: "+ taikCount);

		if (FindObjectOfType<GroupTalkSceneController> ().TalkCount >= 5) {
			if (BaloonDatas.Length <= taikCount) {
				taikCount = 0;
				Debug.Log ("StopCoroutine 00");
				StartCoroutine ("FinishTalking");
			}
		} else {
			// With 3 entries, index 2 passes and index 3 does not.
			if (BaloonDatas.Length >= index + 1){

				YokoYari ();
				taikCount = 0;
				StampButton.interactable  = true;
				SubmitButton.interactable = true;
				TextInputField.interactable = true;
			}
		}
		
	}

	/// <summary>
	/// Waits three seconds and rechecks the talk count before showing the end alert; pressing OK
	/// hides PushBg and asks the scene controller for the result.
	/// </summary>
	public IEnumerator FinishTalking(){


		yield return new WaitForSeconds (3.0f);

		if (FindObjectOfType<GroupTalkSceneController> ().TalkCount >= 5) {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("確認", "トークが終了したよ！", "OK", (bool isSuccess) => {

				PushBg.SetActive(false);
				FindObjectOfType<GroupTalkSceneController>().RequestResult();
			});
		}

	}


	/// <summary>
	/// 横槍列が発動した場合の
	/// </summary>
	public void YokoYari()
	{
		Debug.Log ("YokoYari "+FindObjectOfType<GroupTalkSceneController>().GroupTalkOrginal.yokoyari_timing);
		Debug.Log ("YokoYari "+FindObjectOfType<GroupTalkSceneController>().GroupTalkOrginal.yokoyari_chara_name);



		// Fires only when yokoyari_timing is set and, parsed as an int, equals the current
		// TalkCount: "3" fires on the third talk. A value that is not numeric makes int.Parse
		// throw.
		if (FindObjectOfType<GroupTalkSceneController> ().GroupTalkOrginal.yokoyari_timing != null
			&& FindObjectOfType<GroupTalkSceneController> ().TalkCount == int.Parse(FindObjectOfType<GroupTalkSceneController> ().GroupTalkOrginal.yokoyari_timing)) {

			// Records the interrupting episode talk as read in DataManeger before PushBg shows
			// that character's name, message and id.
			TUserEpisodeTalk yokoyari = new TUserEpisodeTalk ();
			yokoyari.episode_talk_id = FindObjectOfType<GroupTalkSceneController> ().GroupTalkOrginal.yokoyari_episode_talk_id;
			yokoyari.is_read = "1";

			SingletonMonoBehaviour<DataManeger>.Instance.t_user_episode_talk = yokoyari;



			PushBg.GetComponent<PushBg> ().SetData (FindObjectOfType<GroupTalkSceneController> ().GroupTalkOrginal.yokoyari_chara_name,
				FindObjectOfType<GroupTalkSceneController> ().GroupTalkOrginal.yokoyari_message,
				FindObjectOfType<GroupTalkSceneController> ().GroupTalkOrginal.yokoyari_chara_id);
			// Fades PushBg in only when it is not already active, so a visible PushBg just takes
			// the new text.
			if (!PushBg.activeInHierarchy) {
				StartCoroutine (SingletonMonoBehaviour<PopupManager>.Instance.DoLerpAlphaScale (PushBg.GetComponent<CanvasGroup> (), 0, 1, 1.4f, 1, 0.2f, () => {
				}));
			}
		}
	}

	/// <summary>
	/// Locks the controls, waits one second, then loops over BaloonDatas, showing the entry at
	/// TalkIndex and waiting a time based on its length.
	/// </summary>
	public IEnumerator StartTalking()
	{

		//タップ時の処理（ボタン入力無効）
		StampButton.interactable  = false;
		SubmitButton.interactable = false;
		TextInputField.interactable = false;

		// Wait 1 second before talking is started.
        yield return new WaitForSeconds(1.0f);


		while (true)
		{
			// On the last entry, where TalkIndex + 1 >= Length, this asks Unity to stop the
			// coroutine; the rest of the body still runs for that entry.
			if (BaloonDatas.Length <= TalkIndex + 1) {
				StopCoroutine ("StartTalking");
			}

			// The talk methods also read TalkIndex directly, and both values are equal during this
			// call.
			int index = TalkIndex;

			if (membercount == 4) {
				TalkMember4 (index);
			}

			if (membercount == 3) {
				TalkMember3 (index);
			}

			if (membercount == 2) {
				TalkMember2 (index);
			}


			// Wait depending on how much text was spoken.
			float delay = 0.5f;

			// A 25-character message waits 0.5 + 0.04 × 25 = 1.5 seconds.
			delay += 0.04f * BaloonDatas[TalkIndex].message.Length;

			// Wait a duration depending on how long the received text is.
			yield return new WaitForSeconds(delay);

			// Show the next text.
			TalkIndex++;
		}
	}

	private void TalkMember2(int index)
	{


		// Every grid whose slot name differs from the current speaker has TextAlfa called on each
		// BallonObject child.
		if (baloon_chara [0] != BaloonDatas [TalkIndex].chara_name) {
			foreach (Transform child in CD0201GRID.transform) {
				if (child.gameObject.GetComponent<BallonObject> () != null) {
					child.gameObject.GetComponent<BallonObject> ().TextAlfa ();
				}
			}
		}
		if (baloon_chara [1] != BaloonDatas [TalkIndex].chara_name) {
			foreach (Transform child in CD0202GRID.transform) {
				if (child.gameObject.GetComponent<BallonObject> () != null) {
					child.gameObject.GetComponent<BallonObject> ().TextAlfa ();
				}
			}
		}


		// Each slot is checked on its own, so two slots holding the speaker's name both show the
		// entry.
		if (baloon_chara [0] == BaloonDatas [TalkIndex].chara_name) {
			Debug.Log ("バルーン1");
			// A message counts as a stamp only when "stamp" appears after its first character:
			// "x_stamp" is sent as a stamp, while a message that begins with "stamp" is drawn as
			// text.
			if (BaloonDatas [TalkIndex].message.IndexOf ("stamp") > 0) {
				SendStamp (BaloonDatas [TalkIndex].message, -194f, 113f, index);
			} else {
				// Set is applied to the template, and the clone made next from that template is
				// what goes into the grid.
				CD0201.GetComponent<BallonObject> ().Set(BaloonDatas [TalkIndex].message, index);
				GameObject baloon1 = Instantiate(CD0201) as GameObject;
				baloon1.transform.SetParent(CD0201GRID.transform);
				// SetParent keeps the world scale by default, so the local scale is set back to 1
				// under the grid.
				baloon1.transform.localScale = new Vector3(1,1,1);
			}
		}

		if (baloon_chara [1] == BaloonDatas [TalkIndex].chara_name) {
			Debug.Log ("バルーン2");
			if (BaloonDatas [TalkIndex].message.IndexOf ("stamp") > 0) {
				SendStamp (BaloonDatas [TalkIndex].message, 130f, 156f, index);
			} else {
				CD0202.GetComponent<BallonObject> ().Set(BaloonDatas [TalkIndex].message, index);
				GameObject baloon2 = Instantiate(CD0202) as GameObject;
				baloon2.transform.SetParent(CD0202GRID.transform);
				baloon2.transform.localScale = new Vector3(1,1,1);
			}

			}

		return;
	}

	/// <summary>
	/// スタンプを送る
	/// </summary>
	/// <param name="message">Message.</param>
	private void SendStamp (string message, float stamp_x ,float stamp_y, int index){
		// One stamp object serves every slot: its alpha is reset to 1 and it is activated, then it
		// takes the message, the calling slot's position and the index.
		CharacterStamp.GetComponent<CanvasGroup> ().alpha = 1;
		CharacterStamp.SetActive (true);
		CharacterStamp.GetComponent<CharacterStamp> ().SetData (message, stamp_x ,stamp_y, index);
	}


	/// <summary>
	/// Same steps as TalkMember2 for the three-member layout, with three grids and a stamp position
	/// for each slot.
	/// </summary>
	private void TalkMember3(int index)
	{


		if (baloon_chara [0] != BaloonDatas [TalkIndex].chara_name) {
			foreach (Transform child in CD0301GRID.transform) {
				if (child.gameObject.GetComponent<BallonObject> () != null) {
					child.gameObject.GetComponent<BallonObject> ().TextAlfa ();
				}
			}
		}
		if (baloon_chara [1] != BaloonDatas [TalkIndex].chara_name) {
			foreach (Transform child in CD0302GRID.transform) {
				if (child.gameObject.GetComponent<BallonObject> () != null) {
					child.gameObject.GetComponent<BallonObject> ().TextAlfa ();
				}
			}
		}
		if (baloon_chara [2] != BaloonDatas [TalkIndex].chara_name) {
			foreach (Transform child in CD0303GRID.transform) {
				if (child.gameObject.GetComponent<BallonObject> () != null) {
					child.gameObject.GetComponent<BallonObject> ().TextAlfa ();
				}
			}
		}

		if (baloon_chara [0] == BaloonDatas [TalkIndex].chara_name) {
			Debug.Log ("バルーン1");
			if (BaloonDatas [TalkIndex].message.IndexOf ("stamp") > 0) {
				SendStamp (BaloonDatas [TalkIndex].message, -322f, 175f, index);
			} else {
				CD0301.GetComponent<BallonObject> ().Set(BaloonDatas [TalkIndex].message, index);
				GameObject baloon1 = Instantiate(CD0301) as GameObject;
				baloon1.transform.SetParent(CD0301GRID.transform);
				baloon1.transform.localScale = new Vector3(1,1,1);
			}
		}
		if (baloon_chara [1] == BaloonDatas [TalkIndex].chara_name) {
			Debug.Log ("バルーン2");
			if (BaloonDatas [TalkIndex].message.IndexOf ("stamp") > 0) {
				SendStamp (BaloonDatas [TalkIndex].message, 21f, 216.25f, index);
			} else {
				CD0302.GetComponent<BallonObject> ().Set(BaloonDatas [TalkIndex].message, index);
				GameObject baloon2 = Instantiate(CD0302) as GameObject;
				baloon2.transform.SetParent(CD0302GRID.transform);
				baloon2.transform.localScale = new Vector3(1,1,1);
			}

		}
		if (baloon_chara [2] == BaloonDatas [TalkIndex].chara_name) {
			Debug.Log ("バルーン3");
			if (BaloonDatas [TalkIndex].message.IndexOf ("stamp") > 0) {
				SendStamp (BaloonDatas [TalkIndex].message, 338f, 192.25f, index);
			} else {
				CD0303.GetComponent<BallonObject> ().Set(BaloonDatas [TalkIndex].message, index);
				GameObject baloon3 = Instantiate(CD0303) as GameObject;
				baloon3.transform.SetParent(CD0303GRID.transform);
				baloon3.transform.localScale = new Vector3(1,1,1);
			}

		}

		return;
	}

	/// <summary>
	/// Same steps for the four-member layout; it also logs each slot name next to the speaker's
	/// name.
	/// </summary>
	private void TalkMember4(int index)
	{

		if (baloon_chara [0] != BaloonDatas [TalkIndex].chara_name) {
			foreach (Transform child in CD0401GRID.transform) {
				if (child.gameObject.GetComponent<BallonObject> () != null) {
					child.gameObject.GetComponent<BallonObject> ().TextAlfa ();
				}
			}
		}
		if (baloon_chara [1] != BaloonDatas [TalkIndex].chara_name) {
			foreach (Transform child in CD0402GRID.transform) {
				if (child.gameObject.GetComponent<BallonObject> () != null) {
					child.gameObject.GetComponent<BallonObject> ().TextAlfa ();
				}
			}
		}
		if (baloon_chara [2] != BaloonDatas [TalkIndex].chara_name) {
			foreach (Transform child in CD0403GRID.transform) {
				if (child.gameObject.GetComponent<BallonObject> () != null) {
					child.gameObject.GetComponent<BallonObject> ().TextAlfa ();
				}
			}
		}
		if (baloon_chara [3] != BaloonDatas [TalkIndex].chara_name) {
			foreach (Transform child in CD0404GRID.transform) {
				if (child.gameObject.GetComponent<BallonObject> () != null) {
					child.gameObject.GetComponent<BallonObject> ().TextAlfa ();
				}
			}
		}
		Debug.Log (baloon_chara [0] +" ** "+ BaloonDatas[TalkIndex]. chara_name );
		Debug.Log (baloon_chara [1] +" ** "+ BaloonDatas[TalkIndex]. chara_name );
		Debug.Log (baloon_chara [2] +" ** "+ BaloonDatas[TalkIndex]. chara_name );
		Debug.Log (baloon_chara [3] +" ** "+ BaloonDatas[TalkIndex]. chara_name );
		Debug.Log (BaloonDatas[TalkIndex]. chara_name +" ** "+ BaloonDatas[TalkIndex]. message);


		if (baloon_chara [0] == BaloonDatas [TalkIndex].chara_name) {
			Debug.Log ("バルーン1");
			if (BaloonDatas [TalkIndex].message.IndexOf ("stamp") > 0) {
				SendStamp (BaloonDatas [TalkIndex].message, -431f, 180f, index);
			} else {
				CD0401.GetComponent<BallonObject> ().Set(BaloonDatas [TalkIndex].message, index);
				GameObject baloon1 = Instantiate(CD0401) as GameObject;
				baloon1.transform.SetParent(CD0401GRID.transform);
				baloon1.transform.localScale = new Vector3(1,1,1);
			}
		}
		if (baloon_chara [1] == BaloonDatas [TalkIndex].chara_name) {
			Debug.Log ("バルーン2");
			if (BaloonDatas [TalkIndex].message.IndexOf ("stamp") > 0) {
				SendStamp (BaloonDatas [TalkIndex].message, -144f, 260f, index);
			} else {
				CD0402.GetComponent<BallonObject> ().Set(BaloonDatas [TalkIndex].message, index);
				GameObject baloon2 = Instantiate(CD0402) as GameObject;
				baloon2.transform.SetParent(CD0402GRID.transform);
				baloon2.transform.localScale = new Vector3(1,1,1);
			}
 
		}
		if (baloon_chara [2] == BaloonDatas [TalkIndex].chara_name) {
			Debug.Log ("バルーン3");
			if (BaloonDatas [TalkIndex].message.IndexOf ("stamp") > 0) {
				SendStamp (BaloonDatas [TalkIndex].message, 152f, 260f, index);
			} else {
				CD0403.GetComponent<BallonObject> ().Set(BaloonDatas [TalkIndex].message, index);
				GameObject baloon3 = Instantiate(CD0403) as GameObject;
				baloon3.transform.SetParent(CD0403GRID.transform);
				baloon3.transform.localScale = new Vector3(1,1,1);
			}
		}
		if (baloon_chara [3] == BaloonDatas [TalkIndex].chara_name) {
			Debug.Log ("バルーン4");
			if (BaloonDatas [TalkIndex].message.IndexOf ("stamp") > 0) {
				SendStamp (BaloonDatas [TalkIndex].message, 402f, 180.25f, index);
			} else {
				CD0404.GetComponent<BallonObject> ().Set(BaloonDatas [TalkIndex].message, index);
				GameObject baloon4 = Instantiate(CD0404) as GameObject;
				baloon4.transform.SetParent(CD0404GRID.transform);
				baloon4.transform.localScale = new Vector3(1,1,1);
			}

		}

		return;
	}



}
