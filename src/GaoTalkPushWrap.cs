/*
 * Shows a banner for the first talk in the static push_story_talk_data. The tutorial banner is
 * used while the tutorial counter is below 4; otherwise the standard or self banner is used. The
 * text is the first message, with stamps replaced by a notice and line breaks stripped. The group
 * icon is loaded before the banner appears. startTalk and closePopup both clear the shared data
 * and set isEmpty.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GaoCommon.Models;
using Api;
using Api.Response;

public class GaoTalkPushWrap : MonoBehaviour {

	public GameObject GaoTalkPush;
	public GameObject GaoTalkPushSelf;
    public GameObject GaoTalkPushTuto;

	public static bool isShowing = false;
    public static bool isEmpty = true;

	public static EpisodeTalkGroup[] push_story_talk_data;

	private ResRequest resRequest;

    void Awake() {
        resRequest = gameObject.AddComponent<ResRequest>();
    }

    void OnEnable(){
        isShowing = false;

		// The tutorial value must parse as an integer or Int32.Parse throws. For example, "3"
		// shows the tutorial banner and "4" shows the standard one.
		if (Int32.Parse (Me.Instance.getIsTutoFinish()) < Int32.Parse("4")) {
			ShowTuto ();
		} else {
			ShowStandard ();
		}
    }

    void ShowTuto() {
        if (push_story_talk_data == null) {return;}
        // Only the first message of the first talk of the first group is read, so all three arrays
        // must be non-empty. A message containing "[stamp:" anywhere is replaced by a group-name
        // notice.
        string talkText = push_story_talk_data [0].t_user_episode_talk [0].t_story_talk [0].message;
        if (0 <= talkText.IndexOf("[stamp:")) {
            talkText = push_story_talk_data[0].group_name + "が" + "\nスタンプを送信しました";
        } else {
            talkText = StringUtil.replacedTalkingText (talkText);
            talkText = talkText.Replace("\r",string.Empty).Replace("\n",string.Empty).Replace("<br>",string.Empty);
        }
        GaoTalkPushTuto.transform.Find("Bg/PoppupBg/TalkText").GetComponent<UnityEngine.UI.Text>().text = talkText;
        // The icon file name is group_icon plus "_s.png". The banner is activated only inside the
        // callback, after the sprite is assigned, and isSuccess is not checked.
        resRequest.GetGroupIcon(push_story_talk_data[0].group_icon + "_s.png", (bool isSuccess, Sprite sp) => {
            GaoTalkPushTuto.transform.Find("Bg/PoppupBg/Icon").GetComponent<Image>().sprite = sp;
            GaoTalkPushTuto.SetActive(true);
        });
    }

	void ShowStandard(){
        if (push_story_talk_data == null) {return;}
		// A chara_id of "0" shows the self banner with no text or icon set.
		if (push_story_talk_data [0].t_user_episode_talk [0].t_story_talk [0].chara_id.Equals ("0")) {
			GaoTalkPushSelf.SetActive (true);
		} else {
            string talkText = push_story_talk_data [0].t_user_episode_talk [0].t_story_talk [0].message;
            if (0 <= talkText.IndexOf("[stamp:")) {
                talkText = push_story_talk_data[0].group_name + "が" + "スタンプを送信しました";
            } else {
                talkText = StringUtil.replacedTalkingText (talkText);
                talkText = talkText.Replace("\r",string.Empty).Replace("\n",string.Empty).Replace("<br>",string.Empty);
            }
			GaoTalkPush.transform.Find("Bg/PoppupBg/TalkText").GetComponent<UnityEngine.UI.Text>().text = talkText;
			resRequest.GetGroupIcon (push_story_talk_data [0].group_icon + "_s.png", (bool isSuccess, Sprite sp) => {
				GaoTalkPush.transform.Find("Bg/PoppupBg/Icon").GetComponent<Image>().sprite = sp;
				GaoTalkPush.SetActive(true);
			});
		}
	}

	public void startTalk(){

		// The talk is handed over (where StoryTalkController.OnEnable reads it) before the data is
		// cleared, because the next line after it nulls push_story_talk_data.
		SingletonMonoBehaviour<DataManeger>.Instance.t_user_episode_talk = push_story_talk_data [0].t_user_episode_talk [0];
		TalkController.fromPush = true;

        isEmpty = true;
        push_story_talk_data = null;

        LoadingManager.Instance.LoadLevelFade("GroupTalk");
	}

	public void closePopup() {
        gameObject.SetActive(false);
        GaoTalkPush.SetActive(false);
        GaoTalkPushSelf.SetActive(false);
        isEmpty = true;
        push_story_talk_data = null;
		// Even after closing, a tutorial counter below 2 still moves to the GroupTalk scene.
		if (Int32.Parse (Me.Instance.getIsTutoFinish()) < Int32.Parse("2")) {
            LoadingManager.Instance.LoadLevelFade("GroupTalk");
		}
	}

}
