/*
 * Runs the locker room scene, where the player dresses a character avatar from item sets that the
 * server supplies. Start picks the character from the DataManeger mypage data, asks LockerRoomAPI
 * for that character's sets, draws the worn set through AvaterSet and fills a banner grid with the
 * non-default sets. Tapping a banner lists that set's items. Tapping an item either asks to
 * confirm a full reset, when another set is worn, or sends a wear/remove request and redraws the
 * affected body parts from sprites fetched through LoadImageProgress. Each successful response
 * replaces the shared avatorItemSetMaster array, which later lookups such as CheckOuterBack
 * search, while a separate path loads per-type thumbnails from AvaterData and saves their item
 * numbers with SaveAvater.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Api;

public class LockerRoomSceneController : SingletonMonoBehaviour<LockerRoomSceneController>
{
		

	[SerializeField]
	private CharaAvatarController AvatarController;

    [SerializeField]
    private GameObject MypagePopup;

    [SerializeField]
    private LockerRoomTypeSelectController TypeSelect;

	[SerializeField]
	private LockerRoomItemSelectController ItemSelect;


    [SerializeField]
    private GameObject SelectClothingSetArea;

    [SerializeField]
    private GameObject SelectClothingArea;

    public Animator ChangeAnime;

    public LockerRoom AvaterData;
    
    public int SelectedCharactor;

	public CharaProfile chraProfile;
    
	#region 服ピック

	private const string DEFAULT_PARH = "Sprites/AvaterType";

    [SerializeField]
    private LockerRoomAvaterSetManager AvaterSet;

    [SerializeField]
    private LockerRoomTypeSelectController AvaterTypeList;

    [SerializeField]
    private GameObject Popup;

    [SerializeField]
    private GameObject FinishPopup;

	[SerializeField]
	private GameObject TypePopup;

	[SerializeField]
	private GameObject ItemPopup;


    /// <summary>
    /// Handshake between GetItemThumImage and its download callback: it is 0 while a slot's
    /// thumbnail is pending and 1 once the callback has run or the slot has no file. The coroutine
    /// then resets it to 0 for the next slot.
    /// </summary>
    private int imflg = 0;

    private bool upflg;

    private bool dlflg;

    /// <summary>
    /// Item numbers that GetItemThumImage fills for the chosen avatar type and SaveAvater sends;
    /// after a successful save SaveAvater sets all six back to null.
    /// </summary>
    public string head_itemno = null;
    public string neck_itemno= null;
    public string outer_itemno= null;
    public string inner_itemno= null;
    public string shoes_itemno= null;
    public string bottoms_itemno= null;


	public string savachara_id;
    //サムネ画像を格納する配列
    public Sprite[][]  typethumimages = new Sprite[7][];
    //アイテム画像を格納する配列
    public Sprite[][]  itemthumimages = new Sprite[7][];
    //ファイルネームを格納する配列
    public string[][]  itemfilenames = new string[7][];
    //アイテムIDを格納する配列
     public string[][]  itemno = new string[7][];
    //アイテムを取得しているかどうか
    public string head_has;
    /// <summary>
    /// Holds "1" when has_get_neck is "1" for the loaded type. GetItemThumImage resets every *_has
    /// field to "0" before each load.
    /// </summary>
    public string neck_has;
    public string outer_has;
    public string inner_has;
    public string bottoms_has;
    public string shoes_has;
    public string changeinoutflg;
	public Sprite bunner;

    private bool isFirst;

    public int innnerflg = 0;
    public int outerflg = 0;

    public string keepouterfilename;

    /// <summary>
    /// Latest set list for SelectedCharaId. It is replaced on every successful RequestByCharaId,
    /// RequestReSet and RequestSet response, and SetScrollView, TappedBanner, CheckOuterBack and
    /// SetDefault search it.
    /// </summary>
    private TAvatorItemSetMasterTable[] avatorItemSetMaster;
    /// <summary>
    /// Receives the whole response array, not a single entry, when any entry in Start's response
    /// has is_default "1"; ChangeCharactor does not assign it.
    /// </summary>
    private TAvatorItemSetMasterTable[] avatorItemSetMasterDefault;

    public GameObject Grid;

    public GameObject Node;

    public GameObject GridItem;

    public GameObject NodeItem;

    public Image GridItemHederImage;

	/// <summary>
	/// Added to this GameObject in Start, and every set-list request in the scene goes through it,
	/// while SaveAvater and ReloadParamater add their own LockerRoomAPI components.
	/// </summary>
	private LockerRoomAPI lockerRoomApi;

    /// <summary>
    /// Character id as a decimal string; the drawing code parses it with int.Parse, so a
    /// non-numeric value throws a FormatException there.
    /// </summary>
    public string SelectedCharaId;

    /// <summary>
    /// The set currently worn. ChangeingAvaterSetId below is the set whose items are being browsed,
    /// and TappedItem compares the two to choose between a reset and a single-item request.
    /// </summary>
    public string SelectedAvaterSetId;

    public string ChangeingAvaterSetId;

    public GameObject AvatorMiniLoading;

    public GameObject HeaderMiniLoadnig;

    /// <summary>
    /// Set being browsed. It is assigned on a banner tap and swapped for the matching entry of each
    /// new RequestSet response, so SetItem reads the server's current is_set flags.
    /// </summary>
    private TAvatorItemSetMasterTable currentAvatorItemSetMaster;


	public void TappedBack(){
        // Returns, through the loading manager's animated load, to the scene name stored under the
        // PlayerPrefs key "BEFORESCENE".
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime(PlayerPrefs.GetString("BEFORESCENE"));
	}
    #endregion
	public void TappedChange(){
		// Flips the Animator's "isOpen" bool, so a tap opens a closed change panel and closes an
		// open one.
		if (ChangeAnime.GetBool ("isOpen")) {
			ChangeAnime.SetBool ("isOpen",false);
		} else {
			ChangeAnime.SetBool ("isOpen",true);
		}
	}


    public void ReturnMenu(){
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Mypage");
    }


	void Start ()
	{
        isFirst = true;


        // The API component is added before the request because both this request and later taps
        // use lockerRoomApi.
        lockerRoomApi = this.gameObject.AddComponent<LockerRoomAPI>();

            // number_of_people is compared as a string: exactly "1" selects the centre character,
            // and any other value selects the left one.
            if(SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.number_of_people.Equals("1")){
                SelectedCharaId = SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.center_user_chara_id;
            } else {
                SelectedCharaId = SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.left_user_chara_id;
    		}
			AvaterSet.SetOrigin (SelectedCharaId);

			// On success each entry whose is_set is "1" is drawn, then the banner grid is built;
			// on failure nothing is drawn and the grid stays empty.
			lockerRoomApi.RequestByCharaId(SelectedCharaId, delegate (bool isSuccess, TAvatorItemSetMasterTable[] avatorItemSetMaster_){

				if(isSuccess){

					avatorItemSetMaster = avatorItemSetMaster_;

					for(int i = 0; i < avatorItemSetMaster.Length; i++){

						if(avatorItemSetMaster[i].is_set.Equals("1")){

                            SelectedAvaterSetId = avatorItemSetMaster[i].avator_item_set_master_id;
                            
							SetAvator(avatorItemSetMaster[i], SelectedCharaId); 

						}

						if(avatorItemSetMaster[i].is_default.Equals("1")){
							avatorItemSetMasterDefault = avatorItemSetMaster;
						}

					}

					SetScrollView();

				}

			});

	}
    /// <summary>
    /// Changes the charactor.
    /// </summary>
    /// <param name="chara_id">Chara identifier.</param>

    public void ChangeCharactor(string chara_id){

    	// Only closes an open change panel; a closed one is left as it is.
    	if (ChangeAnime.GetBool ("isOpen")) {
            ChangeAnime.SetBool ("isOpen",false);
        }

		AvaterSet.UnderPants (true);

        // Switches back from the item list to the set list so that the previous character's items
        // stay hidden.
        SelectClothingSetArea.SetActive(true);
        SelectClothingArea.SetActive(false);

		SelectedCharaId = chara_id;

        AvaterSet.SetOrigin (SelectedCharaId);

        // Old banners are destroyed before the new request so that the grid holds only the new
        // character's sets; Unity's Destroy takes effect at the end of the frame.
        foreach (Transform child in Grid.transform)
            {
                Destroy(child.gameObject); 
            }
        

			// Same handling as in Start, except that avatorItemSetMasterDefault is not reassigned
			// here.
			lockerRoomApi.RequestByCharaId(chara_id, delegate (bool isSuccess, TAvatorItemSetMasterTable[] avatorItemSetMaster_){

			if(isSuccess){
				
				avatorItemSetMaster = avatorItemSetMaster_;

					for(int i = 0; i < avatorItemSetMaster.Length; i++){

						if(avatorItemSetMaster[i].is_set.Equals("1")){

                            SelectedAvaterSetId = avatorItemSetMaster[i].avator_item_set_master_id;

							SetAvator(avatorItemSetMaster[i], SelectedCharaId); 

						}
					
					}

				SetScrollView();

			}

		});

    }
    /// <summary>
    /// Sets the scroll view.
    /// </summary>
    private void SetScrollView(){

		// Builds one banner per non-default set, so default sets are never listed. If more than
		// one listed entry has is_set "1", SelectedAvaterSetId ends on the last of them in array
		// order.
		for(int i = 0; i < avatorItemSetMaster.Length; i++){

			if(!avatorItemSetMaster[i].is_default.Equals("1")){
		
			GameObject _node = Instantiate(Node) as GameObject;

            _node.transform.SetParent( Grid.transform );

            // SetParent keeps the world scale by default, so under a scaled canvas the local scale
            // would not be 1; resetting it makes each banner match the prefab size.
            _node.transform.localScale = new Vector3(1f, 1f, 1f);

			_node.GetComponent<LockerRoomTypeContentSetting>().SetData(avatorItemSetMaster[i]);

				if(avatorItemSetMaster[i].is_set.Equals("1")){
					SelectedAvaterSetId = avatorItemSetMaster[i].avator_item_set_master_id;
				}

			}

		}

    }

    /// <summary>
    /// Sets the avator.
    /// </summary>
    /// <param name="avatorItemSetMaster">Avator item set master.</param>
    /// <param name="chara_id">Chara identifier.</param>
    public void SetAvator(TAvatorItemSetMasterTable avatorItemSetMaster, string chara_id){

		// Draws a whole set slot by slot, using the parsed id minus one as the image index
		// (chara_id "3" gives 2). A worn head whose file name holds "all" after its first
		// character counts as covering the body, because IndexOf > 0 rejects a name that starts
		// with "all". After that head downloads, inner, bottoms and shoes are drawn naked;
		// otherwise the head is drawn and those three get their default parts.
		if(avatorItemSetMaster.head.file_name.IndexOf("all") > 0 && avatorItemSetMaster.head.is_set.Equals("1")){
		
			GetItemImageCallBack(avatorItemSetMaster.head.file_name, int.Parse(chara_id) - 1, delegate(bool isSuccess){
                AvaterSet.SetDefaultInnerNaked(chara_id);
				AvaterSet.SetDefaultBottomNaked(chara_id);
                AvaterSet.SetDefaultShoesNaked(chara_id);
			});

		} else {

			SetImage(avatorItemSetMaster.head, int.Parse(chara_id) - 1);
            AvaterSet.SetDefaultInner(chara_id);
            AvaterSet.SetDefaultBottom(chara_id);
            AvaterSet.SetDefaultShoes(chara_id);

		}

		SetImage(avatorItemSetMaster.neck, int.Parse(chara_id) - 1);

		// When outer and inner are both worn and named, only the outer's "_front" image is
		// fetched, and the inner is drawn naked once it arrives. An outer worn over inner "0"
		// draws the outer with a naked inner. Any other combination lets SetImage draw each piece,
		// and SetImage skips pieces that are empty or not worn.
		if(!avatorItemSetMaster.outer.file_name.Equals(string.Empty) && !avatorItemSetMaster.inner.file_name.Equals(string.Empty)
			&& avatorItemSetMaster.outer.is_set.Equals("1") && avatorItemSetMaster.inner.is_set.Equals("1")){

			GetItemImageCallBack(avatorItemSetMaster.outer.file_name + "_front", int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess){
                AvaterSet.SetDefaultInnerNaked(SelectedCharaId);
            });

        } else if(avatorItemSetMaster.outer.is_set.Equals("1") && avatorItemSetMaster.inner.is_set.Equals("0")){

            SetImage(avatorItemSetMaster.outer, int.Parse(chara_id) - 1);
            AvaterSet.SetDefaultInnerNaked(chara_id);

		} else {

			SetImage(avatorItemSetMaster.outer, int.Parse(chara_id) - 1);
			SetImage(avatorItemSetMaster.inner, int.Parse(chara_id) - 1);

		}

		if(!avatorItemSetMaster.bottoms.file_name.Equals(string.Empty) && !avatorItemSetMaster.shoes.file_name.Equals(string.Empty)
			&& avatorItemSetMaster.bottoms.is_set.Equals("1") && avatorItemSetMaster.shoes.is_set.Equals("1")){

			GetItemImage(avatorItemSetMaster.shoes.file_name, int.Parse(chara_id) - 1, delegate(bool isSuccess){
				AvaterSet.SetDefaultBottomNaked(chara_id);
			});
    
		} else if(avatorItemSetMaster.bottoms.is_set.Equals("0") && avatorItemSetMaster.shoes.is_set.Equals("1")){

            GetItemImageCallBack(avatorItemSetMaster.shoes.file_name + "_front_default", int.Parse(chara_id) - 1, delegate(bool isSuccess){
                AvaterSet.SetDefaultBottomNaked(chara_id);
            });
            
        } else if(avatorItemSetMaster.bottoms.is_set.Equals("1") && avatorItemSetMaster.shoes.is_set.Equals("0")){

            GetItemImageCallBack(avatorItemSetMaster.bottoms.file_name, int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess){
                AvaterSet.SetDefaultShoesNaked(SelectedCharaId);
            });

		} else {

			SetImage(avatorItemSetMaster.bottoms, int.Parse(chara_id) - 1);
			SetImage(avatorItemSetMaster.shoes, int.Parse(chara_id) - 1);

		}
		
		// The naked slot is handled last through SetImage, so it is drawn only when its file is
		// named and its is_set is "1".
		SetImage (avatorItemSetMaster.naked, int.Parse (chara_id) - 1);
    }

	public void SetDefault(){

		// Calls SetAvator for every non-default set in array order, each with SelectedCharaId, so
		// the parts of later sets are drawn after those of earlier ones.
		for(int i = 0; i < avatorItemSetMaster.Length; i++){

			if(!avatorItemSetMaster[i].is_default.Equals("1")){
				SetAvator(avatorItemSetMaster[i], SelectedCharaId);
			}

		}
		
	}
		

	/// <summary>
	/// Sets the image front.
	/// </summary>
	/// <param name="avatorItem">Avator item.</param>
	/// <param name="chara_id">Chara identifier.</param>
	private void SetImageFront(AvatorItem avatorItem, int chara_id){


		// Loads the "_front" variant with the given index (for example "o1" becomes "o1_front");
		// the outer-back lookup below parses SelectedCharaId instead of using that index.
		string _file_name = avatorItem.file_name + "_front";

		Debug.Log("SetImageFront :: " + _file_name);
	
		GetItemImage(_file_name, chara_id);

			if(avatorItem.file_name.Contains("-o-")){

				string _outerBack = this.CheckOuterBack(avatorItem.file_name);

				if(!_outerBack.Equals(string.Empty)){
					this.GetItemImage(_outerBack, int.Parse (SelectedCharaId));
				}

			}

	}

	/// <summary>
	/// Sets the image.
	/// </summary>
	/// <param name="avatorItem">Avator item.</param>
	/// <param name="chara_id">Chara identifier.</param>
	private void SetImage(AvatorItem avatorItem, int chara_id){

		Debug.Log("SetImage :: " + avatorItem.file_name);

		// Draws only pieces that have a file name and is_set "1". A name containing "-o-" also
		// starts a fetch of the outer_back image recorded for the set that holds this file as its
		// outer.
		if(!avatorItem.file_name.Equals(string.Empty) && avatorItem.is_set.Equals("1")){

					GetItemImage(avatorItem.file_name, chara_id);

			if(avatorItem.file_name.Contains("-o-")){
				
				string _outerBack = this.CheckOuterBack(avatorItem.file_name);

				if(!_outerBack.Equals(string.Empty)){
					
					this.GetItemImage(_outerBack, int.Parse (SelectedCharaId));

				}

			}
			
		}


	}

	/// <summary>
	/// Tappeds the banner.
	/// </summary>
	/// <param name="avatorItemSetMaster_">Avator item set master.</param>
	/// <param name="sp">Banner sprite.</param>

    public void TappedBanner(TAvatorItemSetMasterTable avatorItemSetMaster_, Sprite sp){

        GridItemHederImage.sprite = null;

        HeaderMiniLoadnig.SetActive(true);

        // The tapped set becomes the browsed set, while SelectedAvaterSetId keeps the worn one
        // until CheckItem succeeds.
        ChangeingAvaterSetId = avatorItemSetMaster_.avator_item_set_master_id;

        currentAvatorItemSetMaster = avatorItemSetMaster_;


        Debug.Log("SelectedAvaterSetId :: " + SelectedAvaterSetId);
        Debug.Log("ChangeingAvaterSetId :: " + this.ChangeingAvaterSetId);

		foreach (Transform child in GridItem.transform)
        	{
            	Destroy(child.gameObject); 
        	}

			// Replaces the parameter with the entry of the same id from the latest list, and keeps
			// the passed set when no id matches. currentAvatorItemSetMaster keeps the object that
			// was passed in.
			for(int i = 0; i < avatorItemSetMaster.Length; i++){

				if(avatorItemSetMaster[i].avator_item_set_master_id.Equals(ChangeingAvaterSetId)){
					avatorItemSetMaster_ = avatorItemSetMaster[i];
				}

			}
	

			GridItemHederImage.sprite = sp;

			HeaderMiniLoadnig.SetActive(false);


            // CommonPopupManager fades the item area in, and the set area is hidden only in its
            // completion callback.
            SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(SelectClothingArea, delegate {
                SelectClothingSetArea.SetActive(false);
            });


		// Nodes are added in a fixed order: head, neck, outer, inner, bottoms, shoes. AddItem
		// skips pieces with no file name, so a set with four named pieces shows four nodes.
		AddItem(avatorItemSetMaster_.head, "head");
		AddItem(avatorItemSetMaster_.neck, "neck");
		AddItem(avatorItemSetMaster_.outer, "outer");
		AddItem(avatorItemSetMaster_.inner, "inner");
		AddItem(avatorItemSetMaster_.bottoms, "bottoms");
		AddItem(avatorItemSetMaster_.shoes, "shoes");

    }

	/// <summary>
	/// Adds the item.
	/// </summary>
	/// <param name="avatorItem">Avator item.</param>
	private void AddItem(AvatorItem avatorItem, string kind){

		if(!avatorItem.file_name.Equals(string.Empty)){

                    GameObject _node = Instantiate(NodeItem) as GameObject;

                    _node.transform.SetParent( GridItem.transform );

                    _node.transform.localScale = new Vector3(1f, 1f, 1f);

					// Each node receives the item and its slot name, which TappedItem later gets
					// back as kind.
					_node.GetComponent<LockerRoomItemContentSetting>().SetData(avatorItem, kind);

		}

	}
    /// <summary>
    /// Checks the item.
    /// </summary>

    public void CheckItem(){

		// Asks through PopupManager whether to take off the current set and wear the selected
		// item. When the dialog reports true, RequestReSet is sent for the character, and on
		// success the browsed set becomes the worn one and is redrawn from a fresh origin. The
		// tapped item itself is not sent here; once the ids match, the next tap goes through
		// RequestSet.
		SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("確認", "今着ているセットを全て脱いで選択したアイテムを着用しますか？", "いいえ", "はい", delegate(bool isSuccess){

			if(isSuccess){

				lockerRoomApi.RequestReSet(this.SelectedCharaId, delegate(bool isSuccess_, TAvatorItemSetMasterTable[] avatorItemSetMaster_){

					if(isSuccess_){

						this.avatorItemSetMaster = avatorItemSetMaster_;

						this.SelectedAvaterSetId = this.ChangeingAvaterSetId;

						AvaterSet.SetOrigin (SelectedCharaId);

						for(int i = 0; i < avatorItemSetMaster.Length; i++){

							// If no entry carries the adopted id, only the origin reset above
							// shows.
							if(avatorItemSetMaster[i].avator_item_set_master_id.Equals(this.SelectedAvaterSetId)){

                                this.SelectedAvaterSetId = avatorItemSetMaster[i].avator_item_set_master_id;

								SetAvator(avatorItemSetMaster[i], SelectedCharaId); 

							}

						}


					}

				});

			}

		});

    }

	/// <summary>
	/// Checks the outer back.
	/// </summary>
	/// <returns>The outer back.</returns>
	/// <param name="fileName">File name.</param>
	private string CheckOuterBack(string fileName){

		string _res = string.Empty;

		// Linear search of the latest list that returns the outer_back of the first set whose
		// outer file equals fileName, or an empty string when no set matches.
		for(int i = 0; i < avatorItemSetMaster.Length; i++){

			if(avatorItemSetMaster[i].outer.file_name.Equals(fileName)){

				_res = avatorItemSetMaster[i].outer_back;

				break;

			}

		}

		return _res;

	}

	/// <summary>
	/// Sets the item.
	/// </summary>
	/// <param name="avatorItem">Avator item.</param>
	/// <param name="kind">Kind.</param>
	private void SetItem(AvatorItem avatorItem, string kind){

		// Redraws from currentAvatorItemSetMaster after a wear request, not only the tapped slot.
		// A worn "all" head is reloaded with naked inner, bottoms and shoes; otherwise only a
		// tapped head or neck is fetched, using the unadjusted id as the index.
		if(currentAvatorItemSetMaster.head.file_name.IndexOf("all") > 0 
            && currentAvatorItemSetMaster.head.is_set.Equals("1")){
			
			GetItemImageCallBack(currentAvatorItemSetMaster.head.file_name, int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess){

                AvaterSet.SetDefaultInnerNaked(SelectedCharaId);
                AvaterSet.SetDefaultBottomNaked(SelectedCharaId);
                AvaterSet.SetDefaultShoesNaked(SelectedCharaId);
            });

            Debug.Log("SetItem 01");
		
		} else if(kind.Equals("head") || kind.Equals("neck")){
				
			GetItemImage(avatorItem.file_name, int.Parse(SelectedCharaId));
		
		}

        Debug.Log("kind :: " + kind);

		// Follows SetAvator's outer rules, with two differences: an outer worn over inner "0"
		// loads the plain outer file through GetItemImageCallBack, and the fallback fetches each
		// worn piece with the unadjusted id.
		if(!currentAvatorItemSetMaster.outer.file_name.Equals(string.Empty) && !currentAvatorItemSetMaster.inner.file_name.Equals(string.Empty)
			&& currentAvatorItemSetMaster.outer.is_set.Equals("1") && currentAvatorItemSetMaster.inner.is_set.Equals("1")){

            GetItemImageCallBack(currentAvatorItemSetMaster.outer.file_name + "_front", int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess){

					AvaterSet.SetDefaultInnerNaked(SelectedCharaId);
            
			});

            Debug.Log("SetItem 02");

        } else if(currentAvatorItemSetMaster.outer.is_set.Equals("1") && currentAvatorItemSetMaster.inner.is_set.Equals("0")){

            GetItemImageCallBack(currentAvatorItemSetMaster.outer.file_name, int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess){

				AvaterSet.SetDefaultInnerNaked(SelectedCharaId);

            });

            Debug.Log("SetItem 03");

		} else {

			if(currentAvatorItemSetMaster.outer.is_set.Equals("1")){
				GetItemImage(currentAvatorItemSetMaster.outer.file_name, int.Parse(SelectedCharaId));
			
				Debug.Log("SetItem 04");
            
			}

			if(currentAvatorItemSetMaster.inner.is_set.Equals("1")){
				GetItemImage(currentAvatorItemSetMaster.inner.file_name, int.Parse(SelectedCharaId));
			
				Debug.Log("SetItem 05");

			}
			
            Debug.Log("SetItem 06");

		}

		// Follows SetAvator's bottoms and shoes rules; in the first branch GetItemImage appends
		// "_front" to the shoes file before fetching it.
		if(!currentAvatorItemSetMaster.bottoms.file_name.Equals(string.Empty) && !currentAvatorItemSetMaster.shoes.file_name.Equals(string.Empty)
			&& currentAvatorItemSetMaster.bottoms.is_set.Equals("1") && currentAvatorItemSetMaster.shoes.is_set.Equals("1")){

			GetItemImage(currentAvatorItemSetMaster.shoes.file_name, int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess){
				if(currentAvatorItemSetMaster.bottoms.is_set.Equals("1")){
					AvaterSet.SetDefaultBottomNaked(SelectedCharaId);
				} else {
					AvaterSet.SetDefaultBottom(SelectedCharaId);
				}
			});
            
			Debug.Log("SetItem 07");

		} else if(currentAvatorItemSetMaster.bottoms.is_set.Equals("0") && currentAvatorItemSetMaster.shoes.is_set.Equals("1")){

            GetItemImageCallBack(currentAvatorItemSetMaster.shoes.file_name + "_front_default", int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess){
                AvaterSet.SetDefaultBottomNaked(SelectedCharaId);
            });
            
            Debug.Log("SetItem 08");

        } else if(currentAvatorItemSetMaster.bottoms.is_set.Equals("1") && currentAvatorItemSetMaster.shoes.is_set.Equals("0")){

            GetItemImageCallBack(currentAvatorItemSetMaster.bottoms.file_name, int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess){
                AvaterSet.SetDefaultShoesNaked(SelectedCharaId);
            });

				Debug.Log("SetItem 09");

		} else {

			SetImage(currentAvatorItemSetMaster.bottoms, int.Parse(SelectedCharaId) - 1);
			SetImage(currentAvatorItemSetMaster.shoes, int.Parse(SelectedCharaId) - 1);

		}

		// A tapped piece whose name contains "-o-" also has its outer_back image fetched.
		if(avatorItem.file_name.Contains("-o-")){
			
			string _outerBack = this.CheckOuterBack(avatorItem.file_name);

			if(!_outerBack.Equals(string.Empty)){
				this.GetItemImage(_outerBack, int.Parse (SelectedCharaId));
				Debug.Log("SetItem 10");
			}

		}

	}

    /// <summary>
    /// Handles a tap on an item node. Wearing or removing sends RequestSet with "1" or "0" and the
    /// item's user_item_id under a network overlay. Each success replaces the set list, writes it
    /// into DataManeger's mypage data and re-finds the browsed set by id before redrawing.
    /// </summary>
    public void TappedItem(AvatorItem avatorItem, string kind, bool is_set){

		AvaterSet.UnderPants (true);

		// If the browsed set is not the worn one, the tap only opens CheckItem's reset
		// confirmation and sends no item request.
		if(!SelectedAvaterSetId.Equals(ChangeingAvaterSetId)){

			this.CheckItem();
		
			return;

		}

        if(is_set){

			SingletonMonoBehaviour<LoadingManager>.Instance.ShowNetWorkLoading();

            lockerRoomApi.RequestSet(SelectedCharaId, avatorItem.user_item_id, "1", delegate(bool isSuccess, TAvatorItemSetMasterTable[] avatorItemSetMaster_){

				// The network loading is hidden whether or not the request succeeds.
				SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();

				if(isSuccess){

					this.avatorItemSetMaster = avatorItemSetMaster_;

					// マイページデータに上書き
					SingletonMonoBehaviour<DataManeger>.Instance.UpdateMyPageAvator(SelectedCharaId, avatorItemSetMaster);


					for(int j = 0; j < avatorItemSetMaster.Length; j++){

						if(avatorItemSetMaster[j].avator_item_set_master_id.Equals(currentAvatorItemSetMaster.avator_item_set_master_id)){
							currentAvatorItemSetMaster = avatorItemSetMaster[j];
							break;
						}

					}

					// SetItem redraws with the refreshed set, so the server's flags decide which
					// parts are fetched.
					SetItem(avatorItem, kind);

				}

			});

        } else {

			SingletonMonoBehaviour<LoadingManager>.Instance.ShowNetWorkLoading();

            lockerRoomApi.RequestSet(SelectedCharaId, avatorItem.user_item_id, "0", delegate(bool isSuccess, TAvatorItemSetMasterTable[] avatorItemSetMaster_){

				SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();

				if(isSuccess){

					this.avatorItemSetMaster = avatorItemSetMaster_;

					// マイページデータに上書き
					SingletonMonoBehaviour<DataManeger>.Instance.UpdateMyPageAvator(SelectedCharaId, avatorItemSetMaster);


                    for(int j = 0; j < avatorItemSetMaster.Length; j++){

						if(avatorItemSetMaster[j].avator_item_set_master_id.Equals(currentAvatorItemSetMaster.avator_item_set_master_id)){
							currentAvatorItemSetMaster = avatorItemSetMaster[j];
							break;
						}

					}

					// On removal only the branch matching kind runs, and it puts back default
					// parts. Removing a head whose name holds "-all-" while no inner is worn also
					// restores the default inner, bottoms and shoes.
					if(kind.Equals("head")){
                        AvaterSet.SetDefaultHead(SelectedCharaId);

						if(!currentAvatorItemSetMaster.inner.is_set.Equals("1")){

                        	Debug.Log("################ INNER SET!!!");

							if(avatorItem.file_name.Contains("-all-")){
                                AvaterSet.SetDefaultInner(SelectedCharaId);
                                AvaterSet.SetDefaultBottom(SelectedCharaId);
                                AvaterSet.SetDefaultShoes(SelectedCharaId);
							}
						}

                    }

                    if(kind.Equals("neck")){
                        AvaterSet.SetDefaultNeck(SelectedCharaId);
                    }

					// Removing the outer with an inner worn fetches the inner image twice and
					// draws the default outer front and back after the second download. Without an
					// inner, the default inner and outer parts are drawn at once.
					if(kind.Equals("outer")){

                        if(currentAvatorItemSetMaster.inner.is_set.Equals("1")){

                            Debug.Log("################ INNER SET!!!");

							GetItemImage(currentAvatorItemSetMaster.inner.file_name, int.Parse(SelectedCharaId));

                            GetItemImageCallBack(currentAvatorItemSetMaster.inner.file_name, int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess_){
								AvaterSet.SetDefaultOuterfront(SelectedCharaId);
								AvaterSet.SetDefaultOuterback(SelectedCharaId);
							});

                        } else {
                            
							AvaterSet.SetDefaultInner(SelectedCharaId);
							AvaterSet.SetDefaultOuterfront(SelectedCharaId);
							AvaterSet.SetDefaultOuterback(SelectedCharaId);

                        }

					}

					if(kind.Equals("inner")){

						// Removing the inner while the outer is worn reloads the outer with the
						// unadjusted id and then draws a naked inner.
						if(currentAvatorItemSetMaster.outer.is_set.Equals("1")){

							GetItemImageCallBack(currentAvatorItemSetMaster.outer.file_name, int.Parse(SelectedCharaId), delegate(bool isSuccess_){
								AvaterSet.SetDefaultInnerNaked(SelectedCharaId);
							});
						} else {
							AvaterSet.SetDefaultInner(SelectedCharaId);
						}

					}

					if(kind.Equals("bottoms")){

						// Removing the bottoms while shoes are worn loads "<shoes>_front_default"
						// and then draws a naked bottom; otherwise the default bottoms and shoes
						// are drawn.
						if(currentAvatorItemSetMaster.shoes.is_set.Equals("1")){

							GetItemImageCallBack(currentAvatorItemSetMaster.shoes.file_name + "_front_default", int.Parse(SelectedCharaId) - 1, delegate(bool isSuccess_){
                                AvaterSet.SetDefaultBottomNaked(SelectedCharaId);
                            });

						} else {
                            Debug.Log("<color=yellow>BOTTOMS</color>");
							AvaterSet.SetDefaultBottom(SelectedCharaId);
							AvaterSet.SetDefaultShoes(SelectedCharaId);

						}

					}

					if(kind.Equals("shoes")){

                        // Removing the shoes depends on the bottoms: "1" reloads the bottoms and
                        // draws naked shoes, "0" restores the default bottoms and shoes, and any
                        // other value restores only the default shoes.
                        if(currentAvatorItemSetMaster.bottoms.is_set.Equals("1")){

							GetItemImageCallBack(currentAvatorItemSetMaster.bottoms.file_name, int.Parse(SelectedCharaId), delegate(bool isSuccess_){
								AvaterSet.SetDefaultShoesNaked(SelectedCharaId);
							});
                            
						} else if(currentAvatorItemSetMaster.bottoms.is_set.Equals("0")) {
                            
							AvaterSet.SetDefaultBottom(SelectedCharaId);
							AvaterSet.SetDefaultShoes(SelectedCharaId);

						} else {
                            AvaterSet.SetDefaultShoes(SelectedCharaId);
                        }
                    }

				}

			});

        }

    }

	void Update (){

	}
    /// <summary>
    /// Sets the avatar data.
    /// </summary>
    /// <param name="lockerRoom">Locker room.</param>
    private void SetAvatorData(LockerRoom lockerRoom){

	}

    /// <summary>
    /// Sets the type of the avatar.
    /// </summary>
    /// <param name="charaid">Charaid.</param>
    public void SetAvaterType(string charaid){
        TypeSelect.SetAvaterType(charaid);
    }

	public void SetItemType(int charaid, int typeid, Sprite thum){
			// Keeps thum as the banner handed to ItemSelect when the thumbnails finish; the
			// coroutine parses the id string back into an index.
			string _charaid = charaid.ToString();
			bunner = thum;
			StartCoroutine (GetItemThumImage (_charaid, typeid)); 
	}
    /// <summary>
    /// Tappeds the mypage button.
    /// </summary>
    public void TappedMypageButton(){

        // Runs CommonPopupManager's alpha/scale lerp on MypagePopup's CanvasGroup with an empty
        // completion callback.
        StartCoroutine(SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(MypagePopup.GetComponent<CanvasGroup>(), 0f, 1f, 1f, 1f, 0.2f, delegate {
        }));

    }

    /// <summary>
    /// アバター情報をセーブ
    /// </summary>
    public void SaveAvater(){
		
		// Each save adds another LockerRoomAPI component to this GameObject.
		LockerRoomAPI _api = this.gameObject.AddComponent<LockerRoomAPI>();

		// The six item numbers go in the API's argument order, neck before head, and any that
		// GetItemThumImage did not fill are sent as null.
		_api.RequestSet(SelectedCharaId,  neck_itemno, head_itemno, outer_itemno, inner_itemno, bottoms_itemno, shoes_itemno, delegate(bool isSuccess_, UserStatus _lockerRoom){

			if(isSuccess_){

				SingletonMonoBehaviour<UserStatusManager>.Instance.SetAvaterStatus(_lockerRoom); 
				
                Debug.Log ("アバターセーブ完了");
				Debug.Log (_lockerRoom);
                
                Popup.SetActive (true);
				FinishPopup.SetActive (true);

                // All item numbers are cleared here before the next save.
                head_itemno = null;
                bottoms_itemno = null;
                neck_itemno = null;
                outer_itemno = null;
                inner_itemno = null;
                shoes_itemno = null;

                // Refreshes AvaterData so that the next thumbnail load reads the saved state.
                ReloadParamater ();
			
			}

		});

    }
    /// <summary>
    /// Reloads the paramater.
    /// </summary>
	public void ReloadParamater (){
        LockerRoomAPI api = this.gameObject.AddComponent<LockerRoomAPI>();

        // On success AvaterData is replaced, and on failure it keeps its old value.
        // GetItemThumImage indexes into it, so it has to be loaded before SetItemType runs.
        api.RequestInit(delegate(bool isSuccess, LockerRoom _lockerRoom){
			
			if(isSuccess){
                AvaterData = _lockerRoom;
                Debug.Log ("ステータスリロード完了");
            }

        });
        }
    /// <summary>
    /// Gets the item image.
    /// </summary>
    /// <param name="filename">Filename.</param>
    /// <param name="charaname">Charaname.</param>
    /// <param name="callback">Callback.</param>
    public void GetItemImage(string filename, int charaname, CallBack callback)
	{
		AvatorMiniLoading.SetActive (true);

		string chara = charaname.ToString ();

        SingletonMonoBehaviour<LoadingManager>.Instance.ShowNetWorkLoading();

        // Requests filename + "_front" (for example "b2" becomes "b2_front"), but AvaterSet
        // receives the plain filename. Both loading overlays shown above are hidden in either
        // result branch.
        SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(6, filename + "_front", delegate (bool isSuccess, Sprite result) {

            if (isSuccess)
            {

                // The loading overlays are hidden here on success, and in the else branch on
                // failure.
                SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();

                AvaterSet.SetingToParts(chara, result, filename);

				// Once AvaterSet has the sprite, the local reference is dropped and
				// Resources.UnloadUnusedAssets frees assets that nothing references.
				result = null;

				Resources.UnloadUnusedAssets ();

				AvatorMiniLoading.SetActive (false);
				// The callback runs whether or not the download succeeds, so the default body
				// parts set inside it are always applied.
				callback(true);

            }
            else
            {
                SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();
                AvatorMiniLoading.SetActive (false);
                callback(false);
            }

        });
    }

    /// <summary>
    /// Fetches filename as given, with no suffix, and reports the result through callback.
    /// </summary>
    public void GetItemImageCallBack (string filename, int charaname, CallBack callback){

        Debug.Log("GetItemImageCallBack :: " + filename);

        AvatorMiniLoading.SetActive(true);

        string chara = charaname.ToString();

        SingletonMonoBehaviour<LoadingManager>.Instance.ShowNetWorkLoading();

        SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(6, filename, delegate (bool isSuccess, Sprite result) {

            if (isSuccess)
            {

                SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();

                AvaterSet.SetingToParts(chara, result, filename);

                result = null;

                Resources.UnloadUnusedAssets ();

                AvatorMiniLoading.SetActive(false);
                callback(true);

            }
            else
            {
                SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();
                AvatorMiniLoading.SetActive (false);
                callback(false);
            }

        });

		// The outer-back fetch starts right after the main request is issued, not from its
		// callback, so it does not wait for the front image.
		if(filename.Contains("-o-")){
			
			string _outerBack = this.CheckOuterBack(filename);

			if(!_outerBack.Equals(string.Empty)){
				this.GetItemImage(_outerBack, int.Parse (SelectedCharaId));
			}

		}

    }

	/// <summary>
	/// Completion signature for the two loaders that take a callback; every delegate passed in this
	/// class ignores the flag.
	/// </summary>
	public delegate void CallBack(bool isSuccess);

    /// <summary>
    /// Gets the item image.
    /// </summary>
    /// <param name="filename">Filename.</param>
    /// <param name="charaname">Charaname.</param>
    public void GetItemImage (string filename, int charaname)
    {
		AvatorMiniLoading.SetActive (true);

		string chara = charaname.ToString ();

        SingletonMonoBehaviour<LoadingManager>.Instance.ShowNetWorkLoading();

        // Fire-and-forget loader with the same overlay and unload handling as the callback
        // versions, but with no suffix and no completion notice.
        SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(6, filename, delegate (bool isSuccess, Sprite result) {

            if (isSuccess)
            {

                SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();

                AvaterSet.SetingToParts(chara, result, filename);

				result = null;

				Resources.UnloadUnusedAssets ();

				AvatorMiniLoading.SetActive (false);

            }
            else
            {
                SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();
                AvatorMiniLoading.SetActive (false);
            }

        });
    }
    /// <summary>
    /// Changes the charactor2.
    /// </summary>
    /// <param name="chara_id">Chara identifier.</param>
    public void ChangeCharactor2(string chara_id){
        Debug.Log("チェンジキャラID"+chara_id);
        TypePopup.SetActive (true);
        ItemPopup.SetActive (false);
       
		// Shows the type popup in place of the item popup and resets AvaterSet's parts for the
		// given id through its single-argument overload.
		AvaterSet.SetingToParts (chara_id);

    }
    /// <summary>
    /// Gets the item thum image.
    /// </summary>
    /// <returns>The item thum image.</returns>
    /// <param name="chara_id">Chara identifier.</param>
    /// <param name="type">Type.</param>
    private IEnumerator GetItemThumImage(string chara_id,int type)
    {
        Debug.Log("アイテムサムネDL開始");
			// chara_id is used directly as the array index, so it must parse to a value from 0 to
			// 6 to fit the seven-element outer arrays. The per-character arrays are recreated,
			// which drops thumbnails from an earlier load.
			int chara = int.Parse(chara_id);
        
            itemthumimages[chara] = new Sprite[7];
            itemfilenames[chara] = new string[7];
            itemno[chara] = new string[7];
        
            string filename = string.Empty;
            head_has = "0";
            neck_has = "0";
            outer_has = "0";
            inner_has = "0";
            bottoms_has = "0";
            shoes_has = "0";

            // Slots 0 to 5 are head, neck, outer, inner, bottoms and shoes, filling the first six
            // of the seven entries. Each named slot writes its item number to itemno and to the
            // matching *_itemno field, while an unnamed slot leaves that field at its earlier
            // value.
            for (int j = 0; j < 6; j++)
            {

              if (j == 0){
			   filename = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].head_file_name;
               if(filename != string.Empty){
                    head_itemno = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].head_item_id;
                    itemno[chara][j] = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].head_item_id;
                    if(AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].has_get_head == "1"){
                    head_has = "1";
                    }
                   }
			  }
            if (j == 1){
			   filename = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].neck_file_name;
                if(filename != string.Empty){
                    neck_itemno = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].neck_item_id;
                    itemno[chara][j] = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].neck_item_id;
                    if(AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].has_get_neck == "1"){
                     neck_has = "1";
                }
            }
            } 
            if (j == 2){
			   filename = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].outer_file_name;
               if(filename != string.Empty){
                    outer_itemno = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].outer_item_id;
                    itemno[chara][j] = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].outer_item_id;
                    if(AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].has_get_outer == "1"){
                     outer_has = "1";
                    }
               }
             }
            if (j == 3){
			   filename = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].inner_file_name;
               if(filename != string.Empty){
                    inner_itemno = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].inner_item_id;
                    itemno[chara][j] = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].inner_item_id;
                    if(AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].has_get_inner == "1"){
                     inner_has = "1";
                    }
               }
            }
            if (j == 4){
			   filename = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].bottoms_file_name;
               if(filename != string.Empty){
                    bottoms_itemno = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].bottoms_item_id;
                    itemno[chara][j] = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].bottoms_item_id;
                        if(AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].has_get_bottoms == "1"){
                        bottoms_has = "1";
                    }
                }
            }
            if (j == 5){
			   filename = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].shoes_file_name;
               if(filename != string.Empty){
                    shoes_itemno = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].shoes_item_id;
                    itemno[chara][j] = AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].shoes_item_id;
                        if(AvaterData.avatar.avatar_list.chara_id[chara].avatar_type[type].has_get_shoes == "1"){
                        shoes_has = "1";
                    }
                   }
            }
            Debug.Log("ファイルネームitem"+filename);
         
                // An empty file name marks the slot done at once, so the wait below passes without
                // a download.
                if (filename == string.Empty)
                {
                    imflg = 1;
                }
                if (imflg != 1)
                {
                    // The callback captures j and filename, and the coroutine waits for it before
                    // either changes, so the result is stored in the slot that started the
                    // request.
                    LoadImageProgress.Instance.ContinueRequest(5, filename, delegate (bool isSuccess, Sprite result)
                    {

                    if (isSuccess)
                    {
                        // ・画像を配列にセット
                        Debug.Log("imageを配列にセット"+j);
                        itemfilenames[chara][j] = filename;
                        itemthumimages[chara][j] = result;
                    }
                    imflg = 1;

                });
            }
            

            
            // Each slot waits here until the thumbnail callback sets imflg to 1, whether or not
            // the download succeeds.
            while(imflg != 1)
            {
                yield return 0;
            }

            // Both are reset before the next slot begins.
            imflg = 0;
            filename = string.Empty;
        }

        Debug.Log("itemthumDL完了");
        // After all six slots, the view switches from the set list to the item list and hands the
        // type and banner to ItemSelect.
        SelectClothingSetArea.SetActive(false);
        SelectClothingArea.SetActive(true);
        ItemSelect.SetAvaterItem(chara_id,type,bunner);
    }
}
