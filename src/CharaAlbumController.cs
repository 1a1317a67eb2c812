/*
 * On enable, this reads the selected character's id and builds the album, then shows a one-time
 * explanation popup once tutorial progress is 4 or more. Update compares that id every frame and
 * rebuilds when it changes. Character "6" has no story tab: SetAlbumData forces event mode and
 * hides both tabs, and Update turns event mode back off when leaving that character. Each rebuild
 * clears the old cells, walks the stills of the current mode, starts a new grid row every four
 * stills, and recomputes the counter and the page count.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

/// <summary>
/// Shows the main-story or event stills unlocked for the current character in a grid of four per row, with
/// an unlocked/total counter and vertical paging.
/// </summary>
public class CharaAlbumController : MonoBehaviour 
{
    /// <summary>
    /// Holds the character id seen last; Update compares it with Me each frame to detect a switch.
    /// </summary>
    public string PreCharaId;
    public bool EventMode;

    public GameObject ScrollContents;
    public GameObject Grid;
    public GameObject AlbumOnList;
    public GameObject AlbumOffList;
    public Text PageCount;

    public Button StoryTabBtn;
    public Button EventTabBtn;
    public Sprite StoryTabOn;
    public Sprite StoryTabOff;
    public Sprite EventTabOn;
    public Sprite EventTabOff;

    public ScrollSnapSelector2 ScrollSnap;

    private int TotalStillCount;
    private int GetStillCount;

    private ResRequest resRequest;

    private TStill[] Stills;

    void Awake(){
        resRequest = gameObject.AddComponent<ResRequest>();
    }

    void OnEnable () {
        PreCharaId = SingletonMonoBehaviour<Me>.Instance.getPreCharaId();
        SetAlbumData();
        // The key is written only in the popup's callback, so the popup appears again on each
        // enable until it is closed.
        if(int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4")
           && !PlayerPrefs.HasKey("is_first_view_chara_album")) {
            SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("アルバムについて","【アルバム】では、ストーリーで登場したスチルのシーンを振り返ることができるよ！","OK",
               (isSuccess) => {
                PlayerPrefs.SetInt("is_first_view_chara_album", 1);
            });
        }
	}

	// Update is called once per frame
	void Update () {
        if (PreCharaId != SingletonMonoBehaviour<Me>.Instance.getPreCharaId()){
            // PreCharaId still holds the old id here, so this resets the event mode that was
            // forced on for character "6" once the user leaves it.
            if(PreCharaId.Equals("6")){
                EventMode = false;
            }
            PreCharaId = SingletonMonoBehaviour<Me>.Instance.getPreCharaId();
            SetAlbumData();
        }
	}

	public void OnClickTab(bool _EventMode){
		EventMode = _EventMode;
		if(EventMode){
			this.EventTabBtn.GetComponent<Image>().sprite = EventTabOn;
			this.StoryTabBtn.GetComponent<Image>().sprite = StoryTabOff;
		}
		else{
			this.EventTabBtn.GetComponent<Image>().sprite = EventTabOff;
			this.StoryTabBtn.GetComponent<Image>().sprite = StoryTabOn;
		}
		SetAlbumData();
	}

    private void SetAlbumData(){
		if(PreCharaId.Equals("6")){
			EventMode = true;
			StoryTabBtn.gameObject.SetActive(false);
			EventTabBtn.gameObject.SetActive(false);
		}
		else{
			StoryTabBtn.gameObject.SetActive(true);
			EventTabBtn.gameObject.SetActive(true);
		}
        // Status is indexed by character id minus one, so id "1" reads Status[0].
        Stills = Chara.instance.Status[int.Parse (SingletonMonoBehaviour<Me>.Instance.getPreCharaId ()) - 1].t_still;
        SetScrollView();
    }

    //スチルリストセット
    private void SetScrollView() {

        foreach (Transform n in ScrollContents.transform) {
            Destroy (n.gameObject);
		}

        int count = 0;
		GameObject grid = null;
        TotalStillCount = 0;
        GetStillCount = 0;
        if (Stills.Length > 0) {
            for (int i = 0; i < Stills.Length; i++) {
				// Story mode lists and counts stills with event_id "0"; event mode lists and
				// counts the others.
				if(EventMode != Stills[i].event_id.Equals("0")){
					TotalStillCount++;

					// A new grid row starts before the first listed still and before every fourth
					// one after it: listed stills 0 to 3 share the first grid, and still 4 opens
					// the second.
					if (count % 4 == 0 || count == 0) {
						grid = Instantiate (this.Grid) as GameObject;
						grid.transform.SetParent (ScrollContents.transform);
						grid.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
					}

					if (Stills[i].is_open.Equals ("1")) {
						GetStillCount++;
						int index = i;
						GameObject cell = Instantiate (this.AlbumOnList) as GameObject;
						instaciateCell (cell, grid, index);
						cell.GetComponent<AlbumOnList>().SetData(index, Stills[i],resRequest);
						cell.GetComponent<Button> ().onClick.AddListener (() => {
							MypagePopupController.instance.ShowAlbumDetail (Stills [index]);
						});
					} else if (Stills[i].is_open.Equals ("0")) {
						int index = i;
						GameObject cell = Instantiate (this.AlbumOffList) as GameObject;
						instaciateCell (cell, grid, index);
						cell.GetComponent<Button> ().onClick.AddListener (() => {

						});
					}
					count++;
				}
            }
        }

        PageCount.text = GetStillCount + "/" + TotalStillCount;

        // Pages hold four stills, rounded up. For example, 9 stills give 2.25, then 3 pages; zero
        // stills give 0, which is raised to one page.
        float pageNum = TotalStillCount / 4f;
        if (pageNum == 0) {
            pageNum = 1f;
        }

        ScrollSnap.SetVerticalPages((int)System.Math.Ceiling(pageNum));
    }
		

	//アイテムリストをインスタンスして、gridに格納
	private void instaciateCell(GameObject _cell, GameObject _grid, int index){
		_cell.transform.SetParent(_grid.transform);
		_cell.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
	}
}
