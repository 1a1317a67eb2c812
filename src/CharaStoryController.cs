/*
 * Builds and drives a paged, vertical list of the selected character's story episodes.
 * SetScrollView creates one grid page per chapter with one cell per episode, and a tapped cell
 * opens the matching popup. Update polls every frame: a new character id makes it run SetStoryData
 * again, and a new scroll-snap page makes it refresh the header through SetEpisodeInfo. After each
 * rebuild a coroutine waits 0.1 seconds and then pages the snap to a target chapter. That target
 * comes from a static episode id, which is cleared once used, or else from the first unread
 * episode. ConsumeTicket and ChangeCharaId call the API components that Awake adds to this
 * GameObject, then load the Story scene or refresh the UI when the call succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
#pragma warning disable 219

/// <summary>
/// Needs a ScrollSnapSelector2 and the prefab references below set in the Inspector; Awake adds its
/// API components to the same GameObject.
/// </summary>
public class CharaStoryController : MonoBehaviour {

    /// <summary>
    /// Only the character "6" branch of SetScrollView reads this. It is compared with the
    /// event_episode_id of extra episodes whose event_master_id is not "0", the view scrolls to
    /// that page, and then it is set back to null so it is applied once.
    /// </summary>
    public static string EventEpisodeIdFromStory;
    /// <summary>
    /// SetScrollPosition reads this after its 0.1 second wait and nulls it once consumed. OnEnable
    /// also nulls it, and Unity runs OnEnable before Start, so a value set before the object is
    /// enabled is gone by the first rebuild.
    /// </summary>
    public static string EpisodeIdFromStory;
    /// <summary>
    /// The character id last applied to the list; Update compares it with Me.Instance each frame,
    /// and the click handlers test it against "6".
    /// </summary>
    public string PreCharaId;
    public ScrollSnapSelector2 ScrollSnap;
    public GameObject ScrollContents;
    public GameObject Grid;
    public Image Bg;
    public Image Splash;
    public Text EpisodeName;
    public Text EpisodeCount;
    public Button Up;
    public Button Down;

    public GameObject EpisodeList;
    public GameObject EpisodeListLocked;
    public GameObject MypageObj;
    public Button CharaChangeBtn;
    public GameObject EpisodeListEvent;

    /// <summary>
    /// In the extra-episode branch, each page is padded with disabled placeholder cells until its
    /// grid holds this many children.
    /// </summary>
    const int SCROLL_INSTATIATE_COUNT = 10;
    /// <summary>
    /// The vertical page index last shown in the header; Update compares it with the snap's current
    /// index.
    /// </summary>
    int Index;
    /// <summary>
    /// The lovers_level of the first chapter "15" entry. It is set only while SetScrollView meets
    /// an unread chapter 15 episode, so it stays 0 until then; SetScrollPosition compares the
    /// master level with it.
    /// </summary>
    int NeedLv;
    /// <summary>
    /// The current character's t_episode array. SetScrollView assumes the entries are grouped by
    /// chapter in ascending order, because it opens a new page each time an entry's chapter differs
    /// from the page counter.
    /// </summary>
    MapCell [] episodes;
    /// <summary>
    /// Used only in the character "6" branch; each entry is placed on a page by its grid_column.
    /// </summary>
    ExtraEpisode [] ExtraEpisodes;
    string tempEventMasterId = string.Empty;
    string tempStageId = string.Empty;
    int tempStageCount = 1;

    Api.TUserAPI tUser;
    Api.TEpisodeAPI tEpisode;
    Api.CharaAPI Charas;
    Api.ResRequest resRequest;

    /// <summary>
    /// A flat record in which every field is a string and every flag is compared with text such as
    /// "0" or "1"; ConvertToTEpisode copies part of it into a MapCell before it is handed to
    /// popups.
    /// </summary>
    public class ExtraEpisode
    {
        public string episode_id;
        public string next_episode_id;
        public string event_episode_id;
        public string episode_name;
        public string episode_title;
        public string chara_id;
        public string chapter;
        public string chapter_list;
        public string outline;
        public string still_id;
        public string is_read;
        public string event_master_id;
        public string select1_reward;
        public string select2_reward;
        public string ticket;
        public string lovers_level;
        public string is_special;
        public string sample_voice;
        public string sample_voice_text;
        public string grid_column;
        public string is_play;
        public string stage_id;
        public string gem;
        public string kind;
        public string event_episode_talk_id;
        public string item_id;
        public string gem_talk;
        public string thumb_file_name;

        public ExtraEpisode()
        {
        }
    };

    /// <summary>
    /// The components are added here, before Start, so ConsumeTicket and ChangeCharaId find them
    /// ready.
    /// </summary>
    void Awake()
    {
        tUser = gameObject.AddComponent<Api.TUserAPI>();
        tEpisode = gameObject.AddComponent<Api.TEpisodeAPI>();
        resRequest = gameObject.AddComponent<Api.ResRequest>();
    }

    void Start(){

        PreCharaId = Me.Instance.getPreCharaId();
        // Index is captured before the list is built so that Update does not run SetEpisodeInfo
        // again on the first frame for the same page.
        Index = ScrollSnap.GetVerticalIndex();
        SetStoryData();
        CharaChangeBtnControl();
    }

    void OnEnable()
    {
        EpisodeIdFromStory = null;
        // The first-time story alert is shown only after the tutorial. Its key is written inside
        // the callback, whatever value it receives, so the alert comes back on each enable until
        // it has been closed once.
        if (Me.Instance.isFinishTutorial())
        {
            if (!PlayerPrefs.HasKey("is_first_view_chara_story"))
            {
                PopupManager.Instance.ShowAlert("ストーリーについて", "【ストーリー】は、チケットを使って読むことができるよ！チケットは毎日AM5:00に３枚回復するよ。", "OK", delegate (bool isSuccess)
                   {
                       PlayerPrefs.SetInt("is_first_view_chara_story", 1);
                   });
            }
        }
    }


    void Update(){

        // The change is found by polling, so a character switch made anywhere rebuilds the list on
        // the next frame.
        if (PreCharaId != Me.Instance.getPreCharaId())
        {
            PreCharaId = Me.Instance.getPreCharaId();
            SetStoryData();
            CharaChangeBtnControl();
        }

        // Moving the snap to another page only refreshes the header and buttons; the cells are not
        // rebuilt.
        if(Index != ScrollSnap.GetVerticalIndex()){

            Index = ScrollSnap.GetVerticalIndex();
            SetEpisodeInfo(Index);
        }
    }

    public void SetStoryData()
    {
        // Character ids are 1-based strings: "3" picks Status[2]. A non-numeric id makes int.Parse
        // throw.
        episodes = Chara.instance.Status[int.Parse(Me.Instance.getPreCharaId()) - 1].t_episode;
        // For character "6" after the tutorial this only logs, so this path neither rebuilds the
        // cells nor refreshes the header.
        if (Me.Instance.getPreCharaId().Equals("6") && Me.Instance.isFinishTutorial())
        {
            Debug.Log("SetStoryData");
        }
        else
        {
            // SetScrollView runs first because it resets the page count that the header's up/down
            // state depends on.
            SetScrollView();
            SetEpisodeInfo(ScrollSnap.GetVerticalIndex());
        }
    }

    ExtraEpisode[] CouplingEpisodeData()
    {
        ExtraEpisode[] _extraEpisode = null;
        return _extraEpisode;
    }

    /// <summary>
    /// Returns true at the first extra episode whose event_master_id matches, whose is_read is "1",
    /// and whose stage_id equals either chapter or chapter_list; it returns false if no entry
    /// matches and throws if the array is null.
    /// </summary>
    bool IsStageRead(ExtraEpisode[] extraEpisodes, int stageId, string eventMasterId, string chapter, string chapter_list)
    {
        bool _isRead = false;
        for (int y = 0; y < extraEpisodes.Length; y++)
        {
            if (eventMasterId.Equals(extraEpisodes[y].event_master_id) && extraEpisodes[y].is_read.Equals("1")) {
                if ((chapter.Equals(extraEpisodes[y].stage_id) || chapter_list.Equals(extraEpisodes[y].stage_id)))
                {
                    if (extraEpisodes[y].is_read.Equals("1"))
                    {
                        _isRead = true;
                        break;
                    }
                }
            }
        }
        return _isRead;
    }

    /// <summary>
    /// Page vIndex holds chapter vIndex + 1: its number as the cells label it, how many of its
    /// episodes are read, and whether a page lies above or below it.
    /// </summary>
    public void SetEpisodeInfo(int vIndex){
        // Chapters are compared as strings, so page 0 matches chapter "1" and "01" would not
        // match.
        int read = 0;
        int total = 0;
        bool hasNext = false;
        for (int i = 0; i < episodes.Length; i++)
        {
            if (episodes[i].chapter.Equals((vIndex + 1).ToString()))
            {
                total++;
                if (episodes[i].is_read.Equals("1")) read++;
            }
            // hasNext looks at every entry, not only the ones after this chapter, so the result
            // does not depend on array order.
            hasNext |= episodes[i].chapter.Equals((vIndex + 2).ToString());
        }
        // Past chapter 15 the shown number is shifted down by one: page 14 (chapter 15) and page
        // 15 (chapter 16) both read 15, and page 16 reads 16. This matches the cell labels built
        // in InstaciateCell.
        EpisodeName.text = "第" + (vIndex + 1 > 15 ? vIndex : vIndex + 1) + "章";
        EpisodeCount.text = read + "/" + total;
        Up.interactable = vIndex > 0;
        Down.interactable = hasNext;
    }

    void SetScrollView(){

        // Destroy takes effect at the end of the frame, so the old grids are still children while
        // the new ones are added below.
        foreach (Transform ChildObj in ScrollContents.transform) {
            Destroy(ChildObj.gameObject);
        }

        // sLocked turns true at the first unread ordinary episode, which gets the NowIcon; unread
        // episodes after it get locked cells. splockedoz and splockedkuro do the same within
        // chapters 15 and 17. splockedhana (episode 10 of chapter 14 read) gates chapter 15, and
        // splockedhelen (episode 10 of chapter 15 read) gates chapter 17.
        bool sLocked = false;
        bool vLocked = false;
        bool splockedoz = false;
        bool splockedhana = false;
        bool splockedhelen = false;
        bool splockedkuro = false;

        int cnt = 0;
        int instaciateCounter = 0;

        string selectEpisode = "-";
        string selectNextEpisode = "-";
        GameObject grid = null;

        if (Me.Instance.getPreCharaId().Equals("6") && Me.Instance.isFinishTutorial())
        {
            for (int h = 0; h < ExtraEpisodes.Length; h++)
            {

            }
            instaciateCounter = 0;
            for (int c = 0; c < ExtraEpisodes.Length; c++)
            {
                // Entries with no grid_column are left out entirely: no cell and no page.
                if (ExtraEpisodes[c].grid_column == null)
                {
                    continue;
                }
                // A new page opens whenever grid_column differs from the page counter. An entry
                // with is_play "0" is dropped only when it would open a page; inside an already
                // open page it is still processed.
                if (!ExtraEpisodes[c].grid_column.Equals(cnt.ToString()))
                {
                    if (ExtraEpisodes[c].is_play != null && ExtraEpisodes[c].is_play.Equals("0"))
                    {
                        continue;
                    }

                    // Before the next grid is opened, the current one is filled with disabled
                    // event cells. For example, 7 children give 3 placeholders. vLocked is still
                    // false before the first grid, so nothing is padded then.
                    if (vLocked)
                    {
                        int imax = SCROLL_INSTATIATE_COUNT - grid.transform.childCount;
                        if (imax > 0)
                        {
                            for (int i = 0; i < imax; i++)
                            {
                                GameObject e = Object.Instantiate(EpisodeListEvent) as GameObject;
                                InstaciateCellEvent(e, grid);
                                e.GetComponent<Button>().enabled = false;
                            }
                        }
                    }


                    grid = Object.Instantiate(Grid) as GameObject;
                    grid.transform.SetParent(ScrollContents.transform);
                    grid.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    cnt++;
                    instaciateCounter = 0;
                    vLocked = true;
                }

                // Only entries with event_master_id "0" get visible cells; the other entries only
                // drive paging and the scroll target below.
                if (ExtraEpisodes[c].event_master_id.Equals("0"))
                {
                    if (ExtraEpisodes[c].is_read.Equals("1"))
                    {
                        // A read episode's ticket is forced to "0", so ConsumeTicket adds nothing
                        // to the consumed count and saves no resume id when it is replayed.
                        ExtraEpisodes[c].ticket = "0";
                        // The loop variable is copied because a lambda in a for loop captures the
                        // single shared variable; without the copy, every handler would see the
                        // final value of c.
                        int index = c;
                        GameObject episodeListObj = Object.Instantiate(EpisodeList) as GameObject;
                        InstaciateCellExtra(episodeListObj, grid, index);
                        episodeListObj.transform.Find("NowIcon").gameObject.SetActive(false);
                        episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            Debug.Log("000001");
                            PopupManager.Instance.ShowSelectPrologue(ConvertToTEpisode(ExtraEpisodes[index]));
                        });
                    }
                    else if (ExtraEpisodes[c].is_read.Equals("0") && !sLocked)
                    {
                        int index = c;
                        GameObject episodeListObj = Object.Instantiate(EpisodeList) as GameObject;
                        InstaciateCellExtra(episodeListObj, grid, index);
                        episodeListObj.transform.Find("NowIcon").gameObject.SetActive(true);
                        sLocked = true;
                        episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            Debug.Log("000002");
                            PopupManager.Instance.ShowSelectPrologue(ConvertToTEpisode(ExtraEpisodes[index]));
                        });
                    }
                    else if (ExtraEpisodes[c].is_read.Equals("0"))
                    {
                        if (sLocked)
                        {
                            int index = c;
                            GameObject episodeListObj = Object.Instantiate(EpisodeListLocked) as GameObject;
                            InstaciateCellExtra(episodeListObj, grid, index);
                            episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                Debug.Log("000003");
                                PopupManager.Instance.ShowAlertUnRelase(ConvertToTEpisode(ExtraEpisodes[index]));
                            });
                        }
                    }
                }
            }
            // Pads the last page the same way, since no later page change triggers the padding
            // inside the loop.
            if (vLocked)
            {
                int imax = SCROLL_INSTATIATE_COUNT - grid.transform.childCount;

                if (imax > 0)
                {
                    for (int i = 0; i < imax; i++)
                    {
                        GameObject e = Object.Instantiate(EpisodeListEvent) as GameObject;
                        InstaciateCellEvent(e, grid);
                        e.GetComponent<Button>().enabled = false;
                    }
                }

            }

            ScrollSnap.SetVerticalPages(cnt);

            for (int d = 0; d < ExtraEpisodes.Length; d++)
            {
                if (EventEpisodeIdFromStory != null && !ExtraEpisodes[d].event_master_id.Equals("0") && ExtraEpisodes[d].event_episode_id.Equals(EventEpisodeIdFromStory))
                {
                    // grid_column is treated as 1-based, so column "3" means two NextPage calls;
                    // values below 1 are clamped to page 0.
                    int detectedPage = int.Parse(ExtraEpisodes[d].grid_column) - 1;
                    if (detectedPage < 0)
                    {
                        detectedPage = 0;
                    }
                    StartCoroutine(SetEventScrollPosition(detectedPage));
                    EventEpisodeIdFromStory = null;
                    break;
                }
            }

        } else
        {
            for (int i = 0; i < episodes.Length; i++)
            {

                // Page trace: chapters "1","1","2" start with the counter at 0. "1" opens page 1,
                // the second "1" matches, and "2" opens page 2. A gap such as "1" then "3" opens a
                // page for every entry until the counter catches up.
                if (!episodes[i].chapter.Equals(cnt.ToString()))
                {
                    grid = Object.Instantiate(Grid) as GameObject;
                    grid.transform.SetParent(ScrollContents.transform);
                    grid.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    cnt++;
                }

                // Read episodes in any chapter are handled here first, so the chapter 15 and 17
                // branches below see only unread ones.
                if (episodes[i].is_read.Equals("1"))
                {
                    episodes[i].ticket = "0";
                    int index = i;
                    GameObject episodeListObj = Object.Instantiate(EpisodeList) as GameObject;
                    InstaciateCell(episodeListObj, grid, index);
                    episodeListObj.transform.Find("NowIcon").gameObject.SetActive(false);
                    CheckIsStillOrVoice(episodeListObj, index);

                    episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // Character "6" episodes whose chara_id is "99" open the prologue
                        // selector; all others go through CheckSpStory.
                        if (PreCharaId.Equals("6") && episodes[index].chara_id.Equals("99"))
                        {
                            PopupManager.Instance.ShowSelectPrologue(episodes[index]);
                        }
                        else
                        {
                            CheckSpStory(episodes[index]);
                        }
                    });

                    // These flags only see read entries that come earlier in the array, so the
                    // chapter 14 and 15 entries must come before the chapters they unlock.
                    if (episodes[i].chapter.Equals("14") && episodes[i].chapter_list.Equals("10") && episodes[i].is_read.Equals("1"))
                    {
                        splockedhana = true;
                    }
                    if (episodes[i].chapter.Equals("15") && episodes[i].chapter_list.Equals("10") && episodes[i].is_read.Equals("1"))
                    {
                        splockedhelen = true;
                    }
                }
                else if (episodes[i].chapter.Equals("15"))
                {

                    // NeedLv takes the lovers_level of the first chapter "15" entry in the array,
                    // whatever the current index is.
                    for (int k = 0; k < episodes.Length; k++)
                    {
                        if (episodes[k].chapter.Equals("15"))
                        {
                            NeedLv = int.Parse(episodes[k].lovers_level);
                            break;
                        }
                    }

                    // Chapter 15 opens only when the master level reaches NeedLv and episode 10 of
                    // chapter 14 is read; otherwise every unread chapter 15 episode gets a locked
                    // cell with an empty handler.
                    if (int.Parse(UserStatusManager.Instance.GetMasterLevel()) >= NeedLv && splockedhana != false)
                    {

                        if (episodes[i].is_read.Equals("1"))
                        {
                            int index = i;
                            GameObject episodeListObj = Object.Instantiate(EpisodeList) as GameObject;
                            InstaciateCell(episodeListObj, grid, index);
                            episodeListObj.transform.Find("NowIcon").gameObject.SetActive(false);
                            CheckIsStillOrVoice(episodeListObj, index);
                            CheckIsGaoTalkIcon(episodeListObj, index);
                            episodeListObj.GetComponent<Button>().onClick.AddListener(() => {
                                if (PreCharaId.Equals("6") && episodes[index].chara_id.Equals("99"))
                                {
                                    PopupManager.Instance.ShowSelectPrologue(episodes[index]);
                                }
                                else
                                {
                                    CheckSpStory(episodes[index]);
                                }
                            });
                        }
                        else if (episodes[i].is_read.Equals("0") && !splockedoz)
                        {
                            int index = i;
                            GameObject episodeListObj = Object.Instantiate(EpisodeList) as GameObject;
                            InstaciateCell(episodeListObj, grid, index);
                            episodeListObj.transform.Find("NowIcon").gameObject.SetActive(true);
                            CheckIsStillOrVoice(episodeListObj, index);
                            CheckIsGaoTalkIcon(episodeListObj, index);

                            splockedoz = true;
                            episodeListObj.GetComponent<Button>().onClick.AddListener(() => {
                                if (PreCharaId.Equals("6")) {
                                    PopupManager.Instance.ShowSelectPrologue(episodes[index]);
                                } else {
                                    CheckSpStory(episodes[index]);
                                }
                            });
                        }
                        else if (episodes[i].is_read.Equals("0"))
                        {
                            if (splockedoz)
                            {
                                int index = i;
                                GameObject episodeListObj = Object.Instantiate(EpisodeListLocked) as GameObject;
                                InstaciateCell(episodeListObj, grid, index);
                                CheckIsStillOrVoice(episodeListObj, index);
                                CheckIsGaoTalkIcon(episodeListObj, index);
                                episodeListObj.GetComponent<Button>().onClick.AddListener(() => {
                                });
                            }
                        }
                    } else
                    {
                        int index = i;
                        GameObject episodeListObj = Object.Instantiate(EpisodeListLocked) as GameObject;
                        InstaciateCell(episodeListObj, grid, index);
                        CheckIsStillOrVoice(episodeListObj, index);
                        CheckIsGaoTalkIcon(episodeListObj, index);
                        episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                        {
                        });
                    }

                }
                else if (episodes[i].chapter.Equals("17"))
                {
                    if (splockedhelen)
                    {
                        if (episodes[i].is_read.Equals("1"))
                        {
                            int index = i;
                            GameObject episodeListObj = Object.Instantiate(EpisodeList) as GameObject;
                            InstaciateCell(episodeListObj, grid, index);
                            episodeListObj.transform.Find("NowIcon").gameObject.SetActive(false);
                            CheckIsStillOrVoice(episodeListObj, index);
                            CheckIsGaoTalkIcon(episodeListObj, index);
                            Debug.Log(episodes[index].episode_id + ":" + episodes[index].is_special);
                            episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                if (PreCharaId.Equals("6") && episodes[index].chara_id.Equals("99"))
                                {
                                    PopupManager.Instance.ShowSelectPrologue(episodes[index]);
                                }
                                else
                                {
                                    CheckSpStory(episodes[index]);
                                }
                            });
                        }
                        else if (episodes[i].is_read.Equals("0") && !splockedkuro)
                        {
                            int index = i;
                            GameObject episodeListObj = Object.Instantiate(EpisodeList) as GameObject;
                            InstaciateCell(episodeListObj, grid, index);
                            episodeListObj.transform.Find("NowIcon").gameObject.SetActive(true);
                            CheckIsStillOrVoice(episodeListObj, index);
                            CheckIsGaoTalkIcon(episodeListObj, index);

                            splockedkuro = true;
                            episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                if (PreCharaId.Equals("6"))
                                {
                                    PopupManager.Instance.ShowSelectPrologue(episodes[index]);
                                }
                                else
                                {
                                    CheckSpStory(episodes[index]);
                                }
                            });
                        }
                        else if (episodes[i].is_read.Equals("0"))
                        {
                            if (splockedkuro)
                            {
                                int index = i;
                                GameObject episodeListObj = Object.Instantiate(EpisodeListLocked) as GameObject;
                                InstaciateCell(episodeListObj, grid, index);
                                CheckIsStillOrVoice(episodeListObj, index);
                                CheckIsGaoTalkIcon(episodeListObj, index);
                                episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                                {
                                });
                            }
                        }
                    }
                    else
                    {
                        int index = i;
                        GameObject episodeListObj = Object.Instantiate(EpisodeListLocked) as GameObject;
                        InstaciateCell(episodeListObj, grid, index);
                        CheckIsStillOrVoice(episodeListObj, index);
                        CheckIsGaoTalkIcon(episodeListObj, index);
                        episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                        {
                        });
                    }
                }
                else if (episodes[i].is_read.Equals("0") && !sLocked)
                {
                    int index = i;
                    GameObject episodeListObj = Object.Instantiate(EpisodeList) as GameObject;
                    InstaciateCell(episodeListObj, grid, index);
                    episodeListObj.transform.Find("NowIcon").gameObject.SetActive(true);
                    CheckIsStillOrVoice(episodeListObj, index);
                    CheckIsGaoTalkIcon(episodeListObj, index);
                    sLocked = true;
                    episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        if (PreCharaId.Equals("6"))
                        {
                            PopupManager.Instance.ShowSelectPrologue(episodes[index]);
                        }
                        else
                        {
                            CheckSpStory(episodes[index]);
                        }
                    });
                }
                else if (episodes[i].is_read.Equals("0"))
                {
                    if (sLocked)
                    {
                        int index = i;
                        GameObject episodeListObj = Object.Instantiate(EpisodeListLocked) as GameObject;
                        InstaciateCell(episodeListObj, grid, index);
                        CheckIsStillOrVoice(episodeListObj, index);
                        CheckIsGaoTalkIcon(episodeListObj, index);
                        episodeListObj.GetComponent<Button>().onClick.AddListener(() =>
                        {
                        });
                    }
                }

            }

            // The snap gets one page per grid created above.
            ScrollSnap.SetVerticalPages(cnt);

            StartCoroutine (SetScrollPosition( episodes ));
        }
    }

    /// <summary>
    /// Copies only the listed fields. Chapter, stage_id, event data and the other fields are not
    /// set on the new MapCell.
    /// </summary>
    MapCell ConvertToTEpisode(ExtraEpisode extraEpisodes)
    {
        MapCell _episodes = new MapCell();
        _episodes.episode_id = extraEpisodes.episode_id;
        _episodes.next_episode_id = extraEpisodes.next_episode_id;
        _episodes.episode_name = extraEpisodes.episode_name;
        _episodes.episode_title = extraEpisodes.episode_title;
        _episodes.chara_id = extraEpisodes.chara_id;
        _episodes.chapter_list = extraEpisodes.chapter_list;
        _episodes.outline = extraEpisodes.outline;
        _episodes.still_id = extraEpisodes.still_id;
        _episodes.is_read = extraEpisodes.is_read;
        _episodes.select1_reward = extraEpisodes.select1_reward;
        _episodes.select2_reward = extraEpisodes.select2_reward;
        _episodes.ticket = extraEpisodes.ticket;
        _episodes.lovers_level = extraEpisodes.lovers_level;
        _episodes.is_special = extraEpisodes.is_special;
        _episodes.sample_voice = extraEpisodes.sample_voice;
        _episodes.sample_voice_text = extraEpisodes.sample_voice_text;
        return _episodes;
    }

    /// <summary>
    /// Waits 0.1 seconds and then moves the snap with repeated NextPage calls. It first handles the
    /// static target id and, if there is none, goes to the first unread episode.
    /// </summary>
    IEnumerator SetScrollPosition(MapCell[] episodes){
        yield return new WaitForSeconds(0.1f);
        if (StringUtil.isNotNullOrNotEmpty(EpisodeIdFromStory))
        {
            for (int a = 0; a < episodes.Length; a++)
            {
                if (episodes[a].episode_id.Equals(EpisodeIdFromStory))
                {
                    // A target that is episode 10 of chapter 14, 15 or 16 is cleared without
                    // scrolling; it shows the special description when the master level is below
                    // NeedLv. Because the id is now null, the first-unread branch below runs
                    // instead.
                    if ((episodes[a].chapter.Equals("14") && episodes[a].chapter_list.Equals("10")) 
                        || (episodes[a].chapter.Equals("15") && episodes[a].chapter_list.Equals("10")) 
                        || (episodes[a].chapter.Equals("16") && episodes[a].chapter_list.Equals("10")))
                    {
                        EpisodeIdFromStory = null;
                        if (int.Parse(UserStatusManager.Instance.GetMasterLevel()) < NeedLv)
                        {
                            MypagePopupController.instance.ShowSimpleSpDescription();
                        }
                        break;
                    }
                }
            }
        }
        if (StringUtil.isNotNullOrNotEmpty(EpisodeIdFromStory))
        {
            for (int a = 0; a < episodes.Length; a++)
            {
                if (episodes[a].episode_id.Equals(EpisodeIdFromStory))
                {
                    // Episode 10 of a chapter, except ids "1" and "17", lands one page further.
                    // For example, chapter "3" gives 3 NextPage calls (the page for chapter 4),
                    // where the other case gives 2.
                    if (episodes[a].chapter_list.Equals("10") && (!episodes[a].episode_id.Equals("1") && !episodes[a].episode_id.Equals("17")))
                    {
                        for (int k = 0; k < int.Parse(episodes[a].chapter); k++)
                        {
                            ScrollSnap.NextPage();
                        }
                    }
                    else
                    {
                        for (int k = 0; k < int.Parse(episodes[a].chapter) - 1; k++)
                        {
                            ScrollSnap.NextPage();
                        }
                    }
                    EpisodeIdFromStory = null;
                    break;
                }
            }
        }
        else
        {
            // Goes to the page of the first unread episode. It adds one more page when that
            // episode is in chapter 15 and the level is below NeedLv, or when it is in chapter 16.
            // If no episode is unread, it calls NextPage 16 times.
            bool isSet = false;
            for (int a = 0; a < episodes.Length; a++)
            {
                if (episodes[a].is_read.Equals("0"))
                {
                    for (int k = 0; k < int.Parse(episodes[a].chapter) - 1; k++)
                    {
                        ScrollSnap.NextPage();
                    }
                    isSet = true;
                    if (episodes[a].chapter.Equals("15") && int.Parse(UserStatusManager.Instance.GetMasterLevel()) < NeedLv)
                    {
                        ScrollSnap.NextPage();
                        break;
                    }
                    if (episodes[a].chapter.Equals("16"))
                    {
                        ScrollSnap.NextPage();
                        break;
                    }
                    break;
                }
            }
            if (!isSet)
            {
                for (int k = 0; k < 16; k++)
                {
                    ScrollSnap.NextPage();
                }
            }
        }
    }

    /// <summary>
    /// maxIndex is the zero-based page computed from grid_column; it calls NextPage that many times
    /// after the same 0.1 second wait.
    /// </summary>
    IEnumerator SetEventScrollPosition(int maxIndex)
    {
        yield return new WaitForSeconds(0.1f);
        for (int a = 0; a < maxIndex; a++)
        {
            ScrollSnap.NextPage();
        }
    }

    /// <summary>
    /// is_special "1" opens the voice story popup and "2" opens the special story popup; any other
    /// value goes to ticket confirmation with false.
    /// </summary>
    void CheckSpStory(MapCell _episodes)
    {
        if (_episodes.is_special.Equals("1"))
        {
            MypagePopupController.instance.ShowSpVoiceStory(_episodes);
        }
        else if (_episodes.is_special.Equals("2"))
        {
            MypagePopupController.instance.ShowSpStory(_episodes);
        }
        else
        {
            MypagePopupController.instance.ShowTicketConsume(_episodes, false);
        }
    }

    /// <summary>
    /// The label is "chapter-chapter_list". chara_id "99" becomes "0-list", and chapters above 15
    /// are shifted down by one, so chapter 17, episode 3 shows "16-3". A non-numeric chapter throws
    /// in int.Parse.
    /// </summary>
    void InstaciateCell(GameObject _cell, GameObject _grid, int index)
    {
        _cell.transform.SetParent(_grid.transform);
        _cell.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        
        string label = episodes[index].chapter + "-" + episodes[index].chapter_list;
        if (episodes[index].chara_id.Equals("99"))
        {
            label = "0-" + episodes[index].chapter_list;
        } else if(int.Parse(episodes[index].chapter) > 15) {
            label = (int.Parse(episodes[index].chapter)-1) + "-" + episodes[index].chapter_list;
        }
        _cell.transform.Find("Text").GetComponent<Text>().text = label;
    }

    /// <summary>
    /// Extra episodes are always labelled "0-" followed by their chapter_list.
    /// </summary>
    void InstaciateCellExtra(GameObject _cell, GameObject _grid, int index)
    {
        _cell.transform.SetParent(_grid.transform);
        _cell.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        {
            string label = "0-" + ExtraEpisodes[index].chapter_list;
            _cell.transform.Find("Text").GetComponent<Text>().text = label;
        }
    }

    /// <summary>
    /// Placeholder cells only get a parent and a reset scale; the callers disable their Button.
    /// </summary>
    void InstaciateCellEvent(GameObject _cell, GameObject _grid)
    {
        _cell.transform.SetParent(_grid.transform);
        _cell.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// "0" hides both badges, "1" shows Voice and "2" shows Still; any other value leaves the
    /// prefab's default state.
    /// </summary>
    void CheckIsStillOrVoice(GameObject _cell, int index)
    {
        if (episodes[index].is_special.Equals("0"))
        {
            _cell.transform.Find("Still").gameObject.SetActive(false);
            _cell.transform.Find("Voice").gameObject.SetActive(false);
        }
        else if (episodes[index].is_special.Equals("1"))
        {
            _cell.transform.Find("Still").gameObject.SetActive(false);
            _cell.transform.Find("Voice").gameObject.SetActive(true);
        }
        else if (episodes[index].is_special.Equals("2"))
        {
            _cell.transform.Find("Still").gameObject.SetActive(true);
            _cell.transform.Find("Voice").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows GaoIcon for episode 10 of chapters 2, 6, 11, 15 and 17; it never hides it, so other
    /// cells keep the prefab's default.
    /// </summary>
    void CheckIsGaoTalkIcon(GameObject cell, int index)
    {
        if ((episodes[index].chapter.Equals("2") && episodes[index].chapter_list.Equals("10"))
            || (episodes[index].chapter.Equals("6") && episodes[index].chapter_list.Equals("10"))
            || (episodes[index].chapter.Equals("11") && episodes[index].chapter_list.Equals("10"))
            || (episodes[index].chapter.Equals("15") && episodes[index].chapter_list.Equals("10"))
            || (episodes[index].chapter.Equals("17") && episodes[index].chapter_list.Equals("10")))
        {
            cell.transform.Find("GaoIcon").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// After the server accepts the ticket, this clears the saved story keys and stores a resume id
    /// only for paid episodes (ticket not "0"). It then refreshes character data and loads the
    /// Story scene only when that refresh also succeeds.
    /// </summary>
    public void ConsumeTicket(MapCell _episode){

        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        tEpisode.ConsumeTicket( _episode.episode_id ,_episode.ticket,delegate(bool isUpdateSuccess){
            if(isUpdateSuccess){
                PlayerPrefs.DeleteKey("story_cnt");
                PlayerPrefs.DeleteKey("selected");
                PlayerPrefs.DeleteKey("save_episode_id");
                PlayerPrefs.DeleteKey("save_is_special");

                if (!_episode.ticket.Equals("0"))
                {
                    PlayerPrefs.SetInt("save_episode_id", int.Parse(_episode.episode_id));
                    PlayerPrefs.SetInt("save_is_special", StoryController.isSpecial);
                }

                Debug.Log("StoryController.isSpecial: " + StoryController.isSpecial);
                if (StoryController.isSpecial > 0)
                {
                } else
                {
                    StoryController.isSpecial = 0;
                }

                // GetInt returns 0 for a missing key, so the count starts from 0. For example, a
                // stored 3 plus ticket "2" gives 5.
                PlayerPrefs.SetInt("consume_ticket_count", PlayerPrefs.GetInt("consume_ticket_count") + int.Parse(_episode.ticket));
                if (PlayerPrefs.GetInt("consume_ticket_count") >= 5)
                {
                }

                // Local notification id 1 is cancelled once free tickets reach 0 or below.
                if(int.Parse(Me.Instance.getFreeTicket()) <= 0)
                    NativeReciver.Instance.CancelLocalNotificationById(1);

                // Adds a new CharaAPI component to this GameObject each time this path runs.
                Charas = gameObject.AddComponent<Api.CharaAPI>();
                Charas.CharaUpdate(delegate(bool isSuccess){
                    if(isSuccess){
                        SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
                        StoryController.episode = _episode;
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Story");
                    }else{
                        FindObjectOfType<PopupManager>().ShowNetWorkErrDialog();
                    }
                });
            }else{
                SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
            }
        });
    }

    /// <summary>
    /// On success this hides the loading indicator, stores the current master level under
    /// "before_levelup_lovers_point", refreshes the voice list if one exists, shows the completion
    /// alert and reconnects the socket. The episode list is rebuilt by Update once Me.Instance
    /// reports the new id.
    /// </summary>
    public void ChangeCharaId(string newCharaId){

        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        tUser.ChangeCharaId(newCharaId, delegate(bool isUserUpdateSuccess){
            if(isUserUpdateSuccess){
                SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
                HeaderController.instance.SettedLv = false;
                PlayerPrefs.SetString("before_levelup_lovers_point", UserStatusManager.Instance.GetMasterLevel());
                if (MypageVoiceController.Instance != null)
                {
                    MypageVoiceController.Instance.UpdateVoiceListForCharaChange();
                }
                SingletonMonoBehaviour<PopupManager>.Instance.ShowAlertChangeCharaComplete(newCharaId);
                SingletonMonoBehaviour<SocketIOManager>.Instance.StartConnect();                
                CharaChangeBtnControl();
            }
        });
    }

    public void InitScrollPosition()
    {
        ScrollSnap.InitScrollPosition();
    }

    /// <summary>
    /// Only hides the button while the tutorial is unfinished; after the tutorial it leaves the
    /// button's active state unchanged.
    /// </summary>
    public void CharaChangeBtnControl()
    {
        if (Me.Instance.isFinishTutorial())
        {          
        }
        else
        {
            CharaChangeBtn.gameObject.SetActive(false);
        }
    }

    public void OnClickCharaChangeBtn()
    {
        // Passes the current character id so the selection popup knows which character is active.
        PopupManager.Instance.ShowSelectCharaChange(PreCharaId);
    }
}
