/*
 * Plays a queued group conversation one balloon at a time. Each of the three SetData overloads
 * fills BaloonDatas and ends in TalkReady, which rewinds TalkIndex. The sources are a single reply
 * split on commas, group talk entries with their member list, or group replies. Each NextTalk call
 * shows the current entry in the shared balloon image, name and typing text, or in the stamp
 * object, and then advances the index. Past the end, NextTalk clears IsGroupTalking. Update clears
 * IsTalking once the typing text stops, so callers can wait on it before calling NextTalk again.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using Api;
using Data;

public class CharacterBaloonController : MonoBehaviour {
    [SerializeField]
    private Sprite FirstBaloon;
    [SerializeField]
    private Sprite SecondBaloon;
    [SerializeField]
    private Sprite ThirdBaloon;
    [SerializeField]
    private Sprite ForthBaloon;

    [SerializeField]
    private Sprite ThreeFirstBaloon;
    [SerializeField]
    private Sprite ThreeSecondBaloon;
    [SerializeField]
    private Sprite ThreeThirdBaloon;

    /// <summary>
    /// One queued line of talk. NextTalk matches chara_name against baloon_chara to pick the
    /// balloon slot and shows it in Name.
    /// </summary>
    public class CharacterBaloon
    {
        public string chara_name;       //トークキャラ
        public string message;          //トークメッセージ
        public string baloon_image;     //トークキャラの吹き出し
    }

    public CharacterBaloon[] BaloonDatas;
    public int TalkIndex;
    /// <summary>
    /// Set only by the group-talk overload. Only 2, 3 and 4 choose a balloon sprite in NextTalk;
    /// any other value keeps the current sprite.
    /// </summary>
    int membercount;
    public void NextTalk()
    {
        Debug.Log("ネクストトーク");
        _isTalking = true;

        // After the last entry, a call only clears the group-talk flag. IsTalking, set just above,
        // drops again on the next Update because nothing is typing.
        if (TalkIndex >= BaloonDatas.Length)
        {
            Debug.Log("トーク終了");
            _isGroupTalking = false;
            return;
        }

        float x = 0f;
        float y = 0f;

        // The member count picks the layout, and the baloon_chara slot holding the speaker picks
        // the sprite. The checks are separate ifs, so if a name sits in two slots the later slot
        // wins, and an unmatched name keeps the previous sprite. Example: with three members and
        // the speaker in slot 1, ThreeSecondBaloon is used.
        if (membercount == 4)
        {
            if (baloon_chara[0] == BaloonDatas[TalkIndex].chara_name)
            {
                Debug.Log("バルーン1");
                BaloonImage.sprite = FirstBaloon;
                x = -431f;
                y = 430.25f;
            }

            if (baloon_chara[1] == BaloonDatas[TalkIndex].chara_name)
            {
                Debug.Log("バルーン2");
                BaloonImage.sprite = SecondBaloon;
                x = -144f;
                y = 510f;
            }

            if (baloon_chara[2] == BaloonDatas[TalkIndex].chara_name)
            {
                Debug.Log("バルーン3");
                BaloonImage.sprite = ThirdBaloon;
                x = 152f;
                y = 510f;
            }

            if (baloon_chara[3] == BaloonDatas[TalkIndex].chara_name)
            {
                Debug.Log("バルーン4");
                BaloonImage.sprite = ForthBaloon;
                x = 402f;
                y = 430.25f;
            } 
        }

        if (membercount == 3)
        {
            if (baloon_chara[0] == BaloonDatas[TalkIndex].chara_name)
            {
                Debug.Log("バルーン1");
                BaloonImage.sprite = ThreeFirstBaloon;
                x = -322f;
                y = 365f;
            }

            if (baloon_chara[1] == BaloonDatas[TalkIndex].chara_name)
            {
                Debug.Log("バルーン2");
                BaloonImage.sprite = ThreeSecondBaloon;
                x = 21f;
                y = 406.25f;
            }

            if (baloon_chara[2] == BaloonDatas[TalkIndex].chara_name)
            {
                Debug.Log("バルーン3");
                BaloonImage.sprite = ThreeThirdBaloon;
                x = 338f;
                y = 382.25f;
            }
        }

        if (membercount == 2)
        {
            if (baloon_chara[0] == BaloonDatas[TalkIndex].chara_name)
            {
                Debug.Log("バルーン1");
                BaloonImage.sprite = SecondBaloon;
                x = -194f;
                y = 363f;
            }

            if (baloon_chara[1] == BaloonDatas[TalkIndex].chara_name)
            {
                Debug.Log("バルーン2");
                BaloonImage.sprite = ThirdBaloon;
                x = 130f;
                y = 406.25f;
            }
        }

        TalkingMessage = BaloonDatas[TalkIndex].message;

        // A message counts as a stamp when "stamp" occurs after its first character, so
        // "[stamp:...]" gives index 1. A message that begins with "stamp" gives 0 and is typed as
        // text.
        if (BaloonDatas[TalkIndex].message.IndexOf("stamp") > 0)
        {
            CharacterStamp.SetActive(true);
            // For a stamp the balloon image, Name and the text component are hidden.
            BaloonImage.enabled = false;
            Name.enabled = false;
            BaloonText.gameObject.GetComponent<Text>().enabled = false;
        }
        else
        {
            BaloonImage.enabled = true;
            Name.enabled = true;
            BaloonText.gameObject.GetComponent<Text>().enabled = true;

            Name.text = BaloonDatas[TalkIndex].chara_name;
            BaloonText.SetText(BaloonDatas[TalkIndex].message);
            CharacterStamp.SetActive(false);
        }



        // The index advances only after the entry is shown, so the call after the last entry takes
        // the end branch.
        TalkIndex += 1;
    }

    private GroupTalkMember[] members;
    private bool _isGroupTalking = false;
    public bool IsGroupTalking
    {
        get { return _isGroupTalking; }
    }

    private bool _isTalking = false;
    public bool IsTalking { get { return _isTalking; } }

    public Text Name;
    public Image BaloonImage;
    public TypingText BaloonText;
    public GameObject CharacterStamp;
    public string TalkingMessage;

    // Update is called once per frame
    void Update () {
        if(_isTalking)
        {
            if(!BaloonText.IsTyping)
            {
                _isTalking = false;
            }
        }
    }

    //フリートークの返信が１人だった場合
    public void SetData(TalkingData oneTalkData)
    {
        // Every message gets the same speaker, looked up by chara_id. A value "a,b" queues two
        // balloons, and an empty value still queues one empty message.
        Debug.Log("フリートークの返信が一人だった場合");
        //メンバー情報を取得する
        members = SingletonMonoBehaviour<GroupTalkSceneController>.Instance.GroupData.group_member;

        //喋るキャラクターの名前を取得する，名前が必要で，キャラIDではない。
        string charaName = getNameByCharaId(oneTalkData.chara_id);

        //メッセージを取得し、「，」で文字列を分ける
        string[] messages = oneTalkData.value.Split(',');

        //バルーンのデータをセットする
        BaloonDatas = new CharacterBaloon[messages.Length];
        for (int i = 0; i < messages.Length; i++)
        {
            BaloonDatas[i] = new CharacterBaloon();

            BaloonDatas[i].chara_name = charaName;
            BaloonDatas[i].message = messages[i];
        }
        TalkReady();
    }

    /// <summary>
    /// This overload alone fills baloon_chara and membercount, which NextTalk needs to place
    /// balloons. Its members parameter hides the field, so the field is left as it was.
    /// </summary>
    public void SetData(GroupTalkData[] groupTalkDatas, GroupTalkMember[] members)
    {
        membercount = members.Length;
        Debug.Log("最初に話してるトーク");
        baloon_chara = new string[4];
        for (int i = 0; i < members.Length; i++)
        {
            
            baloon_chara[i] = members[i].chara_name;

            Debug.Log(baloon_chara[i]);
        }

        BaloonDatas = new CharacterBaloon[groupTalkDatas.Length];
        for (int i = 0; i < groupTalkDatas.Length; i++)
        {
            Debug.Log("最初に話してるトーク２");
            BaloonDatas[i] = new CharacterBaloon();

            BaloonDatas[i].chara_name = groupTalkDatas[i].chara_name;
            BaloonDatas[i].message = groupTalkDatas[i].message;
        }
        TalkReady();
    }

    public void SetData(TReplyGroup[] groupTalkDatas)
    {
        Debug.Log("フリートークの返信がグループだった場合");
        members = SingletonMonoBehaviour<GroupTalkSceneController>.Instance.GroupData.group_member;

        BaloonDatas = new CharacterBaloon[groupTalkDatas.Length];
        for (int i = 0; i < groupTalkDatas.Length; i++)
        {
            BaloonDatas[i] = new CharacterBaloon();

            // Reply i is attributed to group member i, not to anything carried in the reply
            // itself.
            Debug.Log("GG01  " + members[i].chara_id);
            Debug.Log("GG02  " + getNameByCharaId(members[i].chara_id.ToString()));
            BaloonDatas[i].chara_name = getNameByCharaId(members[i].chara_id.ToString());
            BaloonDatas[i].message = groupTalkDatas[i].reply_text;
        }
        TalkReady();
    }

    /// <summary>
    /// Nothing is displayed here; the first entry appears on the next NextTalk call.
    /// </summary>
    private void TalkReady()
    {
        _isTalking = true;
        _isGroupTalking = true;
        TalkIndex = 0;
    }

    #region privateMethod

    /// <summary>
    /// Searches the members field in order, and the first match wins. It returns an empty string
    /// when no member has that id.
    /// </summary>
    public string getNameByCharaId(string charaId)
    {
        string charaName = string.Empty;

        for (int i = 0; i < members.Length; i++)
        {
            if (members[i].chara_id.Equals(charaId))
            {
                charaName = members[i].chara_name;
                break;
            }
        }
        return charaName;
    }

    string[] baloon_chara;
    #endregion
}
