/*
 * Builds the talk group list each time the object is enabled. It removes the old rows, asks
 * StoryTalkAPI for the groups, stores them in the static tEpisodeTalkGroup and creates one row for
 * each group that has talks. A row shows the group's icon, name, description and a badge with its
 * unread count, and unread rows are moved near the top. Tapping a row stores its index in
 * StoryTalkListController and has TalkController switch to the story talk list. The gacha and
 * mypage handlers act only once the tutorial progress value reaches 4.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Api;

public class GroupListController : MonoBehaviour {
    private ResRequest resRequest;
    public GameObject FreeTalk;
    public GameObject FreeTalkBadge;
    public UnityEngine.UI.Image FreeTalkCharaIcon;
    /// <summary>
    /// Static, so it is shared by all instances and kept after this object is disabled; it is
    /// replaced only when a request succeeds.
    /// </summary>
    public static EpisodeTalkGroup[] tEpisodeTalkGroup;
    public GameObject EventList;
    public GameObject EventStoryTalkList;
    public GameObject GroupList;

    private StoryTalkAPI StoryTalkAPI;

    public GameObject ScrollContents;
    public GameObject StoryTalkList;
    public GameObject StoryTalk;
    public UnityEngine.UI.Image Banner;

    public GameObject EventGroupList;

    public GameObject PastEventListRow;

    void Awake()
    {
        resRequest = gameObject.AddComponent<ResRequest>();
        StoryTalkAPI = gameObject.AddComponent<StoryTalkAPI>();
    }
	// Use this for initialization
	void Start () {
	}

	void OnEnable () {
        // The rows are rebuilt from the server's groups each time the list is shown.
        RemoveScroll();
        // On failure nothing is rebuilt, and since the old rows were already removed the list
        // stays empty.
        StoryTalkAPI.RequestGroups((isSuccess, groups) => {
            if (isSuccess)
            {
                tEpisodeTalkGroup = groups;
                SetScrollView();
            }
        });
    }
    
    public void tappedFreeTalk()
    {
        FreeTalk.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }
    public void tappedGroupList(int index)
    {
        StoryTalkListController.selectedGroupIndex = index;
        TalkController.Instance.ShowStoryTalkList();
        TalkController.Instance.HideGroupList();
    }
    public void tappedEventList()
    {
        TalkController.Instance.ShowEventList();
        TalkController.Instance.HideGroupList();
    }
    private void SetScrollView()
    {
        for (int i = 0; i < tEpisodeTalkGroup.Length; i++)
        {
            // Groups without talks get no row, but index i still refers to the full array, so
            // tappedGroupList receives the group's position there.
            if (tEpisodeTalkGroup[i].t_user_episode_talk.Length > 0)
            {
                GameObject story = Instantiate(GroupList);
                story.transform.SetParent(ScrollContents.transform);
                story.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                TalkUtil.FindGroupIconSpriteByCharaId(tEpisodeTalkGroup[i].group_icon, tEpisodeTalkGroup, story.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>(), resRequest);

                story.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = tEpisodeTalkGroup[i].group_name;
                story.transform.Find("Message").GetComponent<UnityEngine.UI.Text>().text = tEpisodeTalkGroup[i].group_description;

                int talkCount = 0;
                for (int k = 0; k < tEpisodeTalkGroup[i].t_user_episode_talk.Length; k++)
                {
                    // Only an is_read equal to the string "0" counts as unread; null or any other
                    // value counts as read.
                    if (tEpisodeTalkGroup[i].t_user_episode_talk[k].is_read != null)
                    if (tEpisodeTalkGroup[i].t_user_episode_talk[k].is_read.Equals("0"))
                    {
                        talkCount++;
                    }
                }
                
                if (talkCount > 0)
                {
                    // Index 1 puts the row second under ScrollContents, after the first child; a
                    // later unread row takes that spot, so unread groups A then B end up ordered
                    // B, A.
                    story.transform.SetSiblingIndex(1);
                    story.transform.Find("Badge").gameObject.SetActive(true);
                    story.transform.Find("Badge/NumOfNotice").GetComponent<UnityEngine.UI.Text>().text = talkCount.ToString();
                }
                else
                {
                    story.transform.Find("Badge").gameObject.SetActive(false);
                }

                // While the tutorial progress parsed from Me is below 4, rows are built but cannot
                // be tapped; int.Parse throws if that value is not numeric.
                if(int.Parse(Me.Instance.getIsTutoFinish()) < int.Parse("4"))
                {
                    story.GetComponent<Button>().interactable = false;
                }
                // Copied into a local so each listener captures its own index, not the single loop
                // variable that ends at Length.
                int index = i;
                story.transform.GetComponent<Button>().onClick.AddListener(delegate { this.tappedGroupList(index); });
            }
        }
    }

    private void RemoveScroll()
    {
        foreach (Transform child in ScrollContents.transform)
        {
            // Unity names an instance of GroupList "GroupList(Clone)", so only built rows are
            // destroyed and other children of ScrollContents stay.
            if (child.gameObject.name.Equals("GroupList(Clone)"))
            {
                Destroy(child.gameObject);
            }
        }
    }
    private void doTutorial()
    {
    }

    public void OnClickLoadGacha()
    {
        if (int.Parse(Me.Instance.getIsTutoFinish()) >= int.Parse("4"))
        {
            MypageActiveController.toShowGacha = true;
            LoadingManager.Instance.LoadLevelFade("Mypage");
        }
    }
    public void OnClickLoadMypage()
    {
        if (int.Parse(Me.Instance.getIsTutoFinish()) >= int.Parse("4"))
        {
            LoadingManager.Instance.LoadLevelFade("Mypage");
        }
        
    }
}
