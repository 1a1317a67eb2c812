/*
 * Plays a scripted episode chat into a scroll view one line at a time. OnEnable resets the view
 * and asks StoryTalkAPI to read the episode; the callback stores the returned data in the static
 * tEpisodeTalk and calls UpdateNext. UpdateNext and nextTalk then loop over t_story_talk through
 * storyTalkIndex: other characters' lines are added after a delay based on length, while player
 * lines (chara_id "0") wait in the input field until tappedNext. After the last line, tappedNext
 * opens the finish popup, and closeFinishPopup returns to the group or collection scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using SA.Common.Pattern;
using SA.iOS.Foundation;
using SA.iOS.UIKit;
using SA.Common.Models;
using SA.Android.Camera;
using SA.Android.AUI;
using SA.iOS.AVFoundation;
using SA.iOS.Photos;
using SA.iOS.AssetsLibrary;
using UnityEngine.Profiling;

public class StoryTalkController : MonoBehaviour
{
    public GameObject Content;
    public GameObject List, ListImg, ListVoice, ListMe, ListMeImg;
    public GameObject CallPopup;
    public Text TitleText;
    public UnityEngine.UI.InputField InputField;
    public UnityEngine.UI.Button SubmitButton;
    public Sprite[] BgSprites;

    /// <summary>
    /// Static, so the episode is shared across instances; OnEnable and the API callback overwrite
    /// it and OnDisable clears it.
    /// </summary>
    public static TUserEpisodeTalk tEpisodeTalk;

    /// <summary>
    /// Index of the next t_story_talk line to add; init resets it to 0.
    /// </summary>
    int storyTalkIndex;

    Api.ResRequest resRequest;
    CachingLoadAssetBundle cachingLoadAssetBundle;
    private Api.StoryTalkAPI StoryTalkAPI;

    public GameObject Popup;
    /// <summary>
    /// True while a player line is waiting, which lets tappedNext advance.
    /// </summary>
    private bool isActive;
    private Api.TUserAPI tUser;
    public Image Bg;

    private TUserEpisodeTalk tUserEpisodeTalk;

    void Awake()
    {
        // In the GroupTalk scene the title comes from the group controller, elsewhere from the
        // selected character name.
        if (SceneManager.GetActiveScene().name.Equals("GroupTalk"))
        {
            TitleText.text = FindObjectOfType<GroupTalkSceneController>().GroupTalkOrginal.yokoyari_chara_name;
        }
        else
        {
            TitleText.text = SingletonMonoBehaviour<DataManeger>.Instance.SelectedCharaName;
        }
		
        // These components are created per object and passed on to the icon, thumbnail and
        // call-popup loaders.
        resRequest = gameObject.AddComponent<Api.ResRequest>();
        cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();

        tEpisodeTalk = SingletonMonoBehaviour<DataManeger>.Instance.t_user_episode_talk;
    }

    public void setEpisodeTalkData(TUserEpisodeTalk _tEpisodeTalk)
    {
        tEpisodeTalk = _tEpisodeTalk;
    }

    void Update()
    {
    }

    void init()
    {
        storyTalkIndex = 0;

        SubmitButton.interactable = false;
        RemoveScroll();

        InputField.text = string.Empty;

        SetBg();
    }

    void OnEnable()
    {
        // The title is set again on each enable so every opening shows the current name.
        if (SceneManager.GetActiveScene().name.Equals("GroupTalk"))
        {
            TitleText.text = FindObjectOfType<GroupTalkSceneController>().GroupTalkOrginal.yokoyari_chara_name;
        }
        else
        {
            TitleText.text = SingletonMonoBehaviour<DataManeger>.Instance.SelectedCharaName;
        }

        // init clears the previous run's cells, input and index before the new read starts.
        init();
        FabricUtil.OnContentView("Situation Talk");
        tEpisodeTalk = SingletonMonoBehaviour<DataManeger>.Instance.t_user_episode_talk;

        // Added once and reused on later enables.
        if (StoryTalkAPI == null)
		{
			StoryTalkAPI = gameObject.AddComponent<Api.StoryTalkAPI>();
		}           	
		
        StoryTalkAPI.RequestRead (tEpisodeTalk.episode_talk_id, (isSuccess, tEpisodeTalk_) => 
		{ 
			tEpisodeTalk = tEpisodeTalk_;
            UpdateNext();
		});

        // This runs right after RequestRead returns, so it sees the callback's data only if the
        // callback has already fired.
        FabricUtil.OnOpenSituationTalk(tEpisodeTalk);
    }

    void OnDisable()
    {
        tEpisodeTalk = null;
    }

    void initScrollContents()
    {
        resRequest = gameObject.AddComponent<Api.ResRequest>();
    }

    void RemoveScroll()
    {
        foreach (Transform trans in Content.transform)
        {
            Destroy(trans.gameObject);
        }
    }

    void UpdateNext()
    {
        // Past the last line nothing happens here; the finish popup is left to tappedNext.
        if (storyTalkIndex < tEpisodeTalk.t_story_talk.Length)
        {
            var chara_id = tEpisodeTalk.t_story_talk[storyTalkIndex].chara_id;
            chara_id = chara_id ?? "0";//グループトーク用
            // A player line: its text is previewed in the input field, and submit stays enabled
            // until tappedNext.
            if (chara_id.Equals("0"))
            {
                // Stamp markers are shown as a fixed send-stamp label instead of the raw marker
                // text.
                if (0 <= tEpisodeTalk.t_story_talk[storyTalkIndex].message.IndexOf("[stamp:"))
                {
                    InputField.text = "スタンプを送信";
                }
                else
                {
                    InputField.text = StringUtil.changeForMyName(tEpisodeTalk.t_story_talk[storyTalkIndex].message);
                }

                SubmitButton.interactable = true;
                isActive = true;
            }
            else
            {
                SubmitButton.interactable = false;
                isActive = false;

                // The first line is added at once; later lines wait in WaitAndNext, which then
                // calls nextTalk.
                if (storyTalkIndex == 0)
                {
                    nextTalk();
                }
                else
                {
                    StartCoroutine(WaitAndNext());
                }
            }
        }
    }

    public void tappedNext()
    {
        // This check comes before the isActive test, so a tap after the last line opens the finish
        // popup even when no player line is pending.
        if (storyTalkIndex < tEpisodeTalk.t_story_talk.Length)
        {
            
        }
        else
        {
            TalkPopupController.Instance.ShowFinishPopup();
        }

        // Taps are ignored while another character's line is pending, so the script can't be
        // pushed ahead.
        if (!isActive)
        {
            return;
        }

        nextTalk();
    }

    void nextTalk()
    {
        InputField.text = string.Empty;

        if (storyTalkIndex < tEpisodeTalk.t_story_talk.Length)
        {
            var charaId = tEpisodeTalk.t_story_talk[storyTalkIndex].chara_id ?? "0";

            if (charaId.Equals("99"))
            {
            }

            // A line containing "called" opens the call popup, but only when the episode names a
            // voice file.
            if (0 <= tEpisodeTalk.t_story_talk[storyTalkIndex].message.IndexOf("called") && !string.IsNullOrEmpty(tEpisodeTalk.file_name))
            {
                var fileName = string.Empty;
                if (0 <= tEpisodeTalk.file_name.IndexOf("current_chara_voice"))
                {
                    fileName = getCurrentCharaVoice(tEpisodeTalk.file_name);
                }
                else
                {
                    fileName = tEpisodeTalk.file_name;
                }

                TalkPopupController.Instance.ShowCallPopup(tEpisodeTalk, resRequest, charaId, fileName);
            }

            SetScrollContents(charaId, tEpisodeTalk.t_story_talk[storyTalkIndex].time, tEpisodeTalk.t_story_talk[storyTalkIndex].message);

            // Advancing before UpdateNext lets it inspect the following line, so runs of other
            // characters' lines chain without input.
            storyTalkIndex++;
            UpdateNext();
        }
    }

    public void closeFinishPopup()
    {
        TalkPopupController.Instance.HideFinishPopup();
        if (SceneManager.GetActiveScene().name.Equals("GroupTalk"))
        {
            FindObjectOfType<GroupTalkSceneController>().CloseTalk();
        }
        else
        {
            SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("closet");
            FindObjectOfType<CollectionSceneController>().HideTalk();
        }
    }

    public string getCurrentCharaVoice(string fileName)
    {
            // Returns the name unchanged, so both branches in nextTalk pass the same file name.
            return fileName;
    }

    public void SetScrollContents(string charaId, string replyTime, string str)
    {
        // Name substitution happens before the marker checks, so both the checks and the shown
        // text use the substituted string.
        str = StringUtil.changeForMyName(str);
        GameObject cell;
        // Player lines use the right-side prefabs and get a read mark; other lines use left-side
        // prefabs with an icon, and "called" lines get the voice cell.
        if (charaId.Equals("0"))
        {
            if (0 <= str.IndexOf("[image:") || 0 <= str.IndexOf("[eve:") || 0 <= str.IndexOf("[stamp:"))
            {
                cell = Instantiate(ListMeImg);
            }
            else
            {
                cell = Instantiate(ListMe);
            }
            //既読を表示する処理
            StartCoroutine(ActiveReadedBatch(cell));
        }
        else
        {//左
            if (0 <= str.IndexOf("[image:") || 0 <= str.IndexOf("[eve:") || 0 <= str.IndexOf("[stamp:"))
            {
                cell = Instantiate(ListImg);
            }
            else if (0 <= str.IndexOf("called"))
            {
                cell = Instantiate(ListVoice);
            }
            else
            {
                cell = Instantiate(List);
            }

            TalkUtil.FindGroupIconSpriteByCharaId(charaId, GroupListController.tEpisodeTalkGroup, cell.transform.Find("Icon").GetComponent<Image>(), resRequest);
            Debug.Log(cell.name); 
            Debug.Log(cell.gameObject.name);


            // The speaker name is left blank and drawn grey.
            cell.transform.Find("MessageBox/Name").GetComponent<Text>().text = string.Empty;
            ChangeTextColor(cell.transform.Find("MessageBox/Name").GetComponent<Text>());
        }

        cell.transform.Find("Time").GetComponent<Text>().text = replyTime;
        cell.transform.SetParent(Content.transform);
        // Reset to 1 after SetParent, which can change it.
        cell.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        if (0 <= str.IndexOf("[stamp:"))
        {
            //t_item情報を取ってくる
            var item = TalkUtil.GetStampData(str);
            // An event_master_id of "0" marks an ordinary stamp; any other id loads it as that
            // event's stamp.
            if (item.event_master_id.Equals("0"))
            {
                cell.transform.Find("MessageBox/MessageBg/ThumbNailList").GetComponent<ThumbNailList>().SetStampData(item.file_name + ".png", resRequest);
            }
            else
            {//イベントスタンプ
                cell.transform.Find("MessageBox/MessageBg/ThumbNailList").GetComponent<ThumbNailList>().SetEventStampData(item.file_name + ".png", item.event_master_id, resRequest);
            }
            
        }
        else if (0 <= str.IndexOf("[image:"))
        {
            var fileName = TalkUtil.GetImageData(str);
            cell.transform.Find("MessageBox/MessageBg/ThumbNailList").GetComponent<ThumbNailList>().SetReplyImageData(fileName, resRequest);
        }
        else if (0 <= str.IndexOf("called"))
        {
        }
        else
        {
            cell.transform.Find("MessageBox/MessageBg/Message").GetComponent<Text>().text = str;
        }
    }

    private System.Collections.IEnumerator ActiveReadedBatch(GameObject cell)
    {
        // The wait lets SetScrollContents write the time first; without it, that assignment would
        // replace the read prefix.
        yield return new WaitForSeconds(0.1f);
        var time = cell.transform.Find("Time").GetComponent<Text>().text;
        cell.transform.Find("Time").GetComponent<Text>().text = "既読" + time;
        ChangeTextColor(cell.transform.Find("Time").GetComponent<Text>());
    }

    private System.Collections.IEnumerator WaitAndNext()
    {
        var waitTime = 0.1f;
        var messageLength = 1;
        // The delay is 0.1 s per character, with the length clamped to 10–17: a 5-character line
        // waits 1.0 s, 12 characters 1.2 s and 30 characters 1.7 s.
        if (tEpisodeTalk.t_story_talk[storyTalkIndex].message.Length > 17)
        {
            messageLength = 17;
        }
        else if (tEpisodeTalk.t_story_talk[storyTalkIndex].message.Length < 10)
        {
            messageLength = 10;
        }
        else
        {
            messageLength = tEpisodeTalk.t_story_talk[storyTalkIndex].message.Length;
        }
        waitTime *= messageLength;
        yield return new WaitForSeconds(waitTime);
        nextTalk();
    }

    void SetBg()
    {
    }

    void ChangeTextColor(Text t)
    {
        t.color = new Color(0.4f, 0.4f, 0.4f);//#666666
    }
}
