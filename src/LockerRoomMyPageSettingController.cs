/*
 * Lets the player choose which characters appear on their my page and sends that choice to the
 * server: either one character in the center, or a pair on the left and right. The active states
 * of OneSelect and TwoSelect act as the mode. Whichever one is inactive decides which markers
 * SetCheck paints on the Grid children and which request ConfirmSettings sends. CheckSingle,
 * CheckLeft and CheckRight read those markers back into the center, left and right fields, so they
 * must run before those fields are sent. Server results replace the shared t_user_mypage in
 * DataManeger.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Api;

public class LockerRoomMyPageSettingController : MonoBehaviour
{
    //マイページキャラ設定API管理
    private TMypageAPI TMypageAPI;

    [SerializeField]
    private LockerRoomAvaterSetManager AvaterSet;

    //レベルが足りない時のポップアップ
    [SerializeField]
    private GameObject NotEnoughPopup;

    //設定完了時のポップアップ
    [SerializeField]
    private GameObject FinishPopup;

    //単独・複数
    public static int SingleOrDoubleFlg = 1;

    /// <summary>
    /// While this is inactive the screen is in center mode: SetCheck shows Center markers and
    /// ConfirmSettings sends the one-character request.
    /// </summary>
    public GameObject TwoSelect;
    /// <summary>
    /// While this is inactive the screen is in pair mode: SetCheck shows Left and Right markers and
    /// ConfirmSettings sends the two-character request.
    /// </summary>
    public GameObject OneSelect;

    public int[] single;

    //Gridオブジェクト
    public GameObject Grid;

    /// <summary>
    /// These hold the ids last found by CheckSingle, CheckLeft and CheckRight. Each keeps "1" until
    /// a marked child is found, and they are the values ConfirmSettings sends.
    /// </summary>
    private string center = "1";
    private string left = "1";
    private string right = "1";

    void Awake()
    {
        // The API component is added in Awake, so it is in place before Start or any button
        // handler runs.
        TMypageAPI = gameObject.AddComponent<TMypageAPI>() as TMypageAPI;
    }

    // Use this for initialization
    void Start()
    {
        // number_of_people is compared as the string "2". Any other value, "1" included, starts
        // the screen in center mode.
        if(SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.number_of_people.Equals("2")){
            OneSelect.SetActive(true);
            TwoSelect.SetActive(false);
        }else{
            OneSelect.SetActive(false);
            TwoSelect.SetActive(true);
        }

        SetCheck();
    }

    /// <summary>
    /// Closes the level popup with the shared close animation and deactivates it in the completion
    /// callback.
    /// </summary>
    public void ConfirmNoLevel(){
        SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(NotEnoughPopup, () =>
                                                            {
            NotEnoughPopup.SetActive(false);
        }
                                                                   );
    }
    /// <summary>
    /// Toggles the mode. Going from pair mode to center mode has no check, but going back to pair
    /// mode needs a master level of at least 30.
    /// </summary>
    public void TappedNumberOfPeople()
    {
        if(OneSelect.activeInHierarchy){
            OneSelect.SetActive(false);
            TwoSelect.SetActive(true);

            // CheckLeft("1") is true only when a child other than id "1" has a Left marker, and it
            // stores that id in left. Otherwise the loop turns on Left for any child whose
            // CharaId.Equals(1) is true. The right side does the same with "2". SetCheck at the
            // end then clears and repaints all markers from the stored ids.
            if (!CheckLeft("1"))
            {
                foreach (Transform child in Grid.transform)
                {
                    if (child.gameObject.GetComponent<LockerSelectedChara>().CharaId.Equals(1))
                    {
                        child.gameObject.GetComponent<LockerSelectedChara>().Left.SetActive(true);
                    }
                }
            }
            if (!CheckRight("2"))
            {
                foreach (Transform child in Grid.transform)
                {
                    if (child.gameObject.GetComponent<LockerSelectedChara>().CharaId.Equals(2))
                    {
                        child.gameObject.GetComponent<LockerSelectedChara>().Right.SetActive(true);
                    }
                }
            }

        }else{
            
            Debug.Log("########## :: " + SingletonMonoBehaviour<Me>.Instance.getMasterLevel());
            // The level string is parsed with int.Parse, so a non-numeric value throws. Below 30,
            // NotEnoughPopup runs through DoLerpAlphaScale from 0 to 1, and the return skips both
            // the mode switch and SetCheck, so the screen stays in center mode.
            if(int.Parse(SingletonMonoBehaviour<Me>.Instance.getMasterLevel()) < 30 ){
                StartCoroutine(SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(NotEnoughPopup.GetComponent<CanvasGroup>(), 0, 1, 1, 1.0f, 0.2f, () =>
                    {
                    }
                    ));
                return;
            }else{
                OneSelect.SetActive(true);
                TwoSelect.SetActive(false);
            }
        }

        SetCheck();

    }

    /// <summary>
    /// Rebuilds every marker from the stored my-page ids. A stored id of "0" is first overwritten
    /// in the shared data: left becomes "1" and right becomes "3". For example, a left id of "0"
    /// ends up marking the child whose CharaId is "1".
    /// </summary>
    private void SetCheck(){
        if(SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.left_user_chara_id.Equals("0")){
            SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.left_user_chara_id = "1";
        }
        if (SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.right_user_chara_id.Equals("0"))
        {
            SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.right_user_chara_id = "3";
        }

        // Each child's three markers are cleared before only the current mode's markers are set,
        // which removes any markers left over from the other mode.
        foreach (Transform child in Grid.transform)
        {
            child.gameObject.GetComponent<LockerSelectedChara>().Center.SetActive(false);
            child.gameObject.GetComponent<LockerSelectedChara>().Left.SetActive(false);
            child.gameObject.GetComponent<LockerSelectedChara>().Right.SetActive(false);

            // The stored id string is compared with the child's CharaId, and a match marks that
            // child as the center choice.
            if(!OneSelect.activeInHierarchy){
                if (SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.center_user_chara_id.Equals(child.gameObject.GetComponent<LockerSelectedChara>().CharaId))
                {
                    child.gameObject.GetComponent<LockerSelectedChara>().Center.SetActive(true);
                }
            }
            if(!TwoSelect.activeInHierarchy){
                if (SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.left_user_chara_id.Equals(child.gameObject.GetComponent<LockerSelectedChara>().CharaId))
                {
                    child.gameObject.GetComponent<LockerSelectedChara>().Left.SetActive(true);
                }
                if (SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage.right_user_chara_id.Equals(child.gameObject.GetComponent<LockerSelectedChara>().CharaId))
                {
                    child.gameObject.GetComponent<LockerSelectedChara>().Right.SetActive(true);
                }
             }

        }
    }

    //=====セレクトすべてがそれぞれ選択されて入るかチェック=====
    public bool CheckSingle(string charId){
        // Scans the whole grid and returns true if any child other than charId has its Center
        // marker on. Each match overwrites center, so with several marked children the last one in
        // Transform order is kept. ConfirmSettings passes "0" so that any marked child counts.
        Debug.Log("CheckSingle");

        bool isSelect = false;

        foreach (Transform child in Grid.transform)
        {
            if(!child.gameObject.GetComponent<LockerSelectedChara>().CharaId.Equals(charId) && child.gameObject.GetComponent<LockerSelectedChara>().Center.activeInHierarchy){
                Debug.Log("CheckSingle TRUE");
                isSelect = true;
                center = child.gameObject.GetComponent<LockerSelectedChara>().CharaId;
            }

        }

        return isSelect;
    }

    /// <summary>
    /// Works the same as CheckSingle but reads Right markers into right. When nothing is marked it
    /// returns false and leaves right unchanged.
    /// </summary>
    public bool CheckRight(string charId){

        bool isSelectL = false;

        foreach (Transform child in Grid.transform)
        {
            if(!child.gameObject.GetComponent<LockerSelectedChara>().CharaId.Equals(charId) && child.gameObject.GetComponent<LockerSelectedChara>().Right.activeInHierarchy){
                isSelectL = true;
                right = child.gameObject.GetComponent<LockerSelectedChara>().CharaId;
                Debug.Log("CheckRight right :: " + right);
            }

        }

        return isSelectL;
    }

    /// <summary>
    /// Works the same as CheckSingle but reads Left markers into left. When nothing is marked it
    /// returns false and leaves left unchanged.
    /// </summary>
    public bool CheckLeft(string charId){

        bool isSelectR = false;

        foreach (Transform child in Grid.transform)
        {
            if(!child.gameObject.GetComponent<LockerSelectedChara>().CharaId.Equals(charId) && child.gameObject.GetComponent<LockerSelectedChara>().Left.activeInHierarchy){
                isSelectR = true;
                left = child.gameObject.GetComponent<LockerSelectedChara>().CharaId;
                Debug.Log("CheckLeft left :: " + left);
            }

        }

        return isSelectR;
    }

    /// <summary>
    /// Validates the markers of the current mode, then sends the matching request.
    /// </summary>
    public void ConfirmSettings()
    {
        if(!OneSelect.activeInHierarchy){
            // In center mode, an alert is shown and the method returns when no child is centered.
            if(!CheckSingle("0")){
                SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("確認",
                                                                        "設定されてないよ",
                                                                       "OK",
                                                                       (bool isSuccess) =>{
                                                                       }
                                                                       );
                return;
            }else{
                // The loading overlay is shown before the request and hidden first thing in the
                // callback, whether the request succeeded or not.
                SingletonMonoBehaviour<LoadingManager>.Instance.ShowNetWorkLoading();
                TMypageAPI.RequestMyPageSetting(center,
                                                (bool isSuccess, TUserMypage[] _users) => {
                                                    SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();
                                                    if(isSuccess){
                                                        // On success, the first element of the returned
                                                        // array replaces the shared t_user_mypage, which
                                                        // Start and SetCheck read later. On failure nothing
                                                        // is changed and no message is shown.
                                                        SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage = _users[0];
                                                        Debug.Log("ひとり設定成功" + SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage);


                                                        // FinishPopup runs through DoLerpAlphaScale from 1
                                                        // to 0. Only when that finishes is it deactivated
                                                        // and the completion alert shown.
                                                        StartCoroutine(SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(FinishPopup.GetComponent<CanvasGroup>(), 1, 0, 1, 1.0f, 0.15f, () =>
                                                            {
                                                                FinishPopup.SetActive(false);
                                                                SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("確認",
                                                                                                                        "マイページのキャラを設定しました！",
                                                                                                                        "OK",
                                                                                                                        (bool isSuccess2) =>{
                                                                                                                        }
                                                                                                                        );
                                                            }
                                                                                                                       ));
                                                    }
                                                }
                                               );
            }
        }

        if(!TwoSelect.activeInHierarchy){
            // Left is checked before right, so when both are missing only the left alert appears.
            if(!CheckLeft("0")){
                SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("確認",
                                                                        "左が設定されてないよ",
                                                                       "OK",
                                                                       (bool isSuccess) =>{
                                                                       }
                                                                       );
            }else if (!CheckRight("0"))
            {
                SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("確認",
                                                                        "右が設定されてないよ",
                                                                       "OK",
                                                                       (bool isSuccess) =>{
                                                                       }
                                                                       );
            }else{
                Debug.Log("right :: " + right);
                Debug.Log("left :: " + left);
                // Unlike the single request, this call shows no loading overlay. It sends the ids
                // that CheckLeft and CheckRight have just stored.
                TMypageAPI.RequestMyPageSetting(left,
                                                right,
                                                (bool isSuccess, TUserMypage[] _users) => {
                                                    if(isSuccess){
                                                        // Success is handled as in the single request: the
                                                        // first returned record replaces the shared data,
                                                        // then the finish popup closes and the completion
                                                        // alert appears.
                                                        SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage = _users[0];
                                                        Debug.Log("ふたり設定成功" + SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage);
                                                        StartCoroutine(SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(FinishPopup.GetComponent<CanvasGroup>(), 1, 0, 1, 1.0f, 0.15f, () =>
                            {
                                FinishPopup.SetActive(false);
                                SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("確認",
                                                                        "マイページのキャラを設定しました！",
                                                                       "OK",
                                                                       (bool isSuccess2) =>{
                                                                       }
                                                                       );
}
                                                                                                                       ));
                                                    }
                                                }
                                               );

            }

        }

    }

}
