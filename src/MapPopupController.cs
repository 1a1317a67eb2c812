/*
 * Scene-wide singleton that routes map taps to popups and to the Story scene. ShowMapPopup chooses
 * between the level popup, the special confirmation, the ticket confirmation and a direct load,
 * based on the cell's release state, is_special and has_episode. The confirmation controllers send
 * the player back here through ShowNotEnughPopup, ShowConfirmTicketPopup, LoadStory and the Hide
 * methods. The chapter and character lists open and close through CommonPopupManager animations.
 * LoadStory passes the chosen episode and special mode to StoryController through static fields
 * before loading the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapPopupController : SingletonMonoBehaviour<MapPopupController>
{
    public GameObject Back;
    [SerializeField] GameObject ChapterListPopup;
    [SerializeField] GameObject ChapterPopup;
    [SerializeField] GameObject ConfirmSp;
    [SerializeField] GameObject NotEnughLevel;
    [SerializeField] ChapterScrollViewController ChapterList;
    [SerializeField] GameObject chaptertitle;
    [SerializeField] GameObject chaptername;
    [SerializeField] GameObject CharaListPopup;

    [SerializeField] MapSceneController controll;

    public static string NeedLevel;

    public static bool BeforeEpisodeFlg = false;

    MapConfirmTicketController MapConfirmTicketController;

    MapConfirmSpController MapConfirmSpController;
    // Use this for initialization
    void Start()
    {
        // The popups start inactive, so their controllers are found with includeInactive true;
        // Start must run before any Show method is called, or these fields are still null.
        this.MapConfirmTicketController = ChapterPopup.GetComponentInChildren<MapConfirmTicketController>(true);
        this.MapConfirmSpController = ConfirmSp.GetComponentInChildren<MapConfirmSpController>(true);
    }

    /// <summary>
    /// マップポップアップを表示する
    /// </summary>
    /// <param name="mapCell">マップのデータ</param>
    /// <param name="isRelease">解放されているかどうか</param>
    public void ShowMapPopup(MapCell mapCell, bool isRelease)
    {
        //　解放状態の判定
        if (!isRelease)
        {
            // For a locked cell, the cell's level is stored as NeedLevel and the level popup
            // opens, with no ticket check.
            NeedLevel = mapCell.lovers_level;
            // NeedLevel is assigned before activation, because the level popup reads it in its
            // OnEnable.
            NotEnughLevel.SetActive(true);
            return;
        }

        bool isSpcial = false;

        //　特別なマスかどうか
        if (mapCell.is_special.Equals("1") || mapCell.is_special.Equals("2"))
        {
            isSpcial = true;
        }

        // STEP チケットをチェックして前日談があるかどうか
        if (mapCell.has_episode.Equals("1"))
        {
            if (isSpcial)
            {
                //　前日談があるので前日談＋スペシャル確認する
                ShowConfirmSpPopup(mapCell, true);
            }
            else
            {
                // 前日談があるのでそのまま遷移する
                LoadStory(mapCell);
            }
        }
        else
        {
            // 前日談がないのでスペシャルかを確認する
            if (isSpcial)
            {
                //　スペシャルならスペシャル確認を挟む
                ShowConfirmSpPopup(mapCell);
            }
            else
            {
                //　何もないのでそのまま遷移する
                ShowConfirmTicketPopup(mapCell);
            }
        }

       

    }

    public void PopupCharaList()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(CharaListPopup, () =>
        {
            CharaListPopup.SetActive(true);
        }
        );
    }

    public void SelectCharaList(string chara_id)
    {
            // The popup is hidden, the character is stored and the chapter is loaded inside the
            // transition callback, so the swap happens while the star transition covers the
            // screen.
            SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut((isFedeOuted) => {
                CharaListPopup.SetActive(false);
                SingletonMonoBehaviour<DataManeger>.Instance.SetCStoryChara(chara_id);
                controll.LoadCharaChapter();
            });

    }

    public void ClosePopupChapterList()
    {
        // The chapter list and its backdrop are deactivated in the callback, after the closing
        // animation.
        SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(ChapterListPopup, () =>
        {
            ChapterListPopup.SetActive(false);
            Back.SetActive(false);
        }
        );
        
    }
    public void PopupChapterList()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(ChapterListPopup, () =>
        {
            Back.SetActive(true);
            // The list is rebuilt from the MapSceneController's keepmap each time the popup opens.
            ChapterList.SetChapterView(SingletonMonoBehaviour<MapSceneController>.Instance.keepmap);
        }
        );
       
    }

    public void PopupChapter(string chapter_no, string chapter_title)
    {
        // This opens the same ChapterListPopup object as PopupChapterList, but fills in its title
        // and name texts instead of rebuilding the list.
        SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(ChapterListPopup, () =>
        {
            Back.SetActive(true);
            ChapterListPopup.SetActive(true);
            chaptertitle.GetComponent<Text>().text = chapter_no;
            chaptername.GetComponent<Text>().text = chapter_title;
        }
              );

    }

    /// <summary>
    /// ストーリーをロードする
    /// </summary>
    public void LoadToStory(){
        // This loads the scene without setting StoryController.episode or isSpecial, so the story
        // uses whatever values they already hold.
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Story");
    } 

    /// <summary>
    /// チケットの消費確認ポップアップを表示
    /// </summary>
    /// <param name="isSp">スペシャルの時はtrue、通常時はfalse</param>
    public void ShowConfirmTicketPopup(MapCell mapCell, bool isSp = false)
    {
        // The fields are set before SetActive, because the popup's OnEnable reads CellData for the
        // ticket text.
        this.MapConfirmTicketController.CellData = mapCell;
        this.MapConfirmTicketController.IsSp = isSp;

        ChapterPopup.SetActive(true);
    }

    /// <summary>
    /// スペシャル用のポップアップを表示する
    /// </summary>
    public void ShowConfirmSpPopup(MapCell mapCell, bool hasEpi = false)
    {
        // The fields are set before the popup is shown, so its buttons act on this cell.
        this.MapConfirmSpController.CellData = mapCell;
        this.MapConfirmSpController.HasEpisode = hasEpi;

        ConfirmSp.SetActive(true);
    }

    /// <summary>
    /// レベル不足の表示を行う
    /// </summary>
    public void ShowNotEnughPopup()
    {
        NotEnughLevel.SetActive(true);
    }

    /// <summary>
    /// チケット消費確認ポップアップを非表示にする
    /// </summary>
    public void HideConfirmTicketPopup()
    {
        ChapterPopup.SetActive(false);
    }

    /// <summary>
    /// スペシャル時の確認ポップアップを閉じる
    /// </summary>
    public void HideConfirmSpPopup()
    {
        ConfirmSp.SetActive(false);
    }

    /// <summary>
    /// レベル不足ポップアップを非表示にする
    /// </summary>
    public void HideNotEnughPopup()
    {
        NotEnughLevel.SetActive(false);
    }

    /// <summary>
    /// ストーリーに遷移する
    /// </summary>
    /// <param name="isSp">スペシャルの時はtrue、通常時はfalse</param>
    public void LoadStory(MapCell mapCell, bool isSp = false)
    {
        //スペシャルの時
        if (isSp)
        {
            // 0が通常、1がスペシャル、2がスペシャル裏面
            StoryController.isSpecial = int.Parse(mapCell.is_special);
        }
        else
        {
            StoryController.isSpecial = 0;
        }

        // The whole cell is handed over through a static field, and the Story scene reads it after
        // the load.
        StoryController.episode = mapCell;

        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Story");
    }
}
