/*
 * Fills one row of the chapter list from a Chapter record, and switches the map to that chapter
 * when the row is picked. ChapterInit must run before Select. It sets the row's badges from the
 * chapter's cells, stores the chapter number, and looks up the scroll content object that Select
 * uses. Select turns the one-based chapter_id into a zero-based index, saves it, shows that
 * chapter in the story scroll view and closes the chapter list popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChapterScrollContetController : MonoBehaviour
{
    [SerializeField] GameObject StoryTitle;
    [SerializeField] GameObject StoryNo;
    [SerializeField] GameObject SaroriIcon;
    [SerializeField] GameObject StillIcon;
    [SerializeField] GameObject VoiceIcon;
    [SerializeField] GameObject Readed;

    [SerializeField] GameObject Chapters;

    [SerializeField] GameObject Popup;

    int chapternum;

    public GameObject ReadButton;
    public GameObject Lock;
    public GameObject New;


    public void ChapterInit(Chapter chapter)
    {
        // The row starts with both buttons hidden and both Readed and Lock shown; if map_cell is
        // empty, the loop never runs and this state stays.
        ReadButton.SetActive(false);
        New.SetActive(false);
        Readed.SetActive(true);
        Lock.SetActive(true);
        StoryTitle.GetComponent<Text>().text = chapter.title;
        chapternum = int.Parse(chapter.chapter_id);
        Popup = GameObject.Find("MapPopup");
        Chapters = GameObject.Find("/Canvas/MasterLv/StoryBg/ScrollView/ScrollContents");

        // Cells are checked in order until one decides the row. For example, is_read "1" followed
        // by a cell with can_read "1" and is_read "0" ends with New shown, while a first cell with
        // is_read "0" and can_read "0" ends with Lock shown.
        for (int i = 0; i < chapter.map_cell.Length; i++)
        {
            //　step1：読んでないマスが一つでもあるか。
            if (chapter.map_cell[i].can_read.Equals("1") && chapter.map_cell[i].is_read.Equals("0"))
            {
                //　STEP2：読んでないマスがあったときに表示する。
                ReadButton.SetActive(true);
                Readed.SetActive(false);
                Lock.SetActive(false);
                New.SetActive(true);
                break;
            }
            if (chapter.map_cell[i].is_read.Equals("1"))
            {
                //　チャプターに解放済みのマスが一つ以上のときReadedを表示する
                Readed.SetActive(true);
                Lock.SetActive(false);
            }
            if (!chapter.map_cell[i].is_read.Equals("1"))
            {
                //　チャプターに解放済みのマスが一つもなかったらチャプター台からReadedを消す
                Readed.SetActive(false);
                Lock.SetActive(true);
                break;
            }
        }
    }




    public void Select()
    {
        // A chapter_id of "3" is stored as index 2, both here and in requestChapter.
        PlayerPrefs.SetInt("mainchapter", chapternum - 1);
        MapSceneController.requestChapter = chapternum - 1;
        Chapters.GetComponent<StoryScrollViewController>().SetStoryView(SingletonMonoBehaviour<MapSceneController>.Instance.keepmap, chapternum - 1);
        FindObjectOfType<MapPopupController>().ClosePopupChapterList();
        
    }


}
