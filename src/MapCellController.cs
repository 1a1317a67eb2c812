/*
 * Draws one map cell from its CellData and forwards taps to MapPopupController. Init must run
 * after CellData is set. It picks the special sprite and icons, the clear stamp, the current
 * episode pin and the level label. It also decides whether the cell is released by comparing
 * lovers_level with the player's master level. OnClickCell passes the cell and that release flag
 * on, and the flag then decides between the level popup and the story popups.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapCellController : MonoBehaviour
{

    bool _isRelease = false;
    public static bool BeforeEpisodeFlg = false;


    [SerializeField] Image CellImage;

    [SerializeField] GameObject ClearStamp;
    [SerializeField] GameObject LockIcon;
    [SerializeField] GameObject NotReleaseMask;
    [SerializeField] GameObject Pin;
    [SerializeField] GameObject IconSP;

    [SerializeField] Sprite StarCell;

    [SerializeField] GameObject NeedLevel;
    [SerializeField] GameObject NeedLevelText;
 
    /// <summary>
    /// マップのデータ
    /// </summary>
    public MapCell CellData { get; set; }

    /// <summary>
    /// 解放状態
    /// </summary>
    public bool IsRelease
    {
        // The setter is write-only; Init may later switch the flag to true, but it never switches
        // it back to false.
        set { _isRelease = value; }
    }

 
    // Use this for initialization
    void Start()
    {
    }

    //　ゲームのステートによって開放するか制御する。
    /// <summary>
    /// タイルの表示を制御する
    /// </summary>
    public void Init()
    {
        Debug.Log("init流れてる"+ CellData.episode_id);
        // This resets the static flag on MapPopupController, not this class's own
        // BeforeEpisodeFlg.
        MapPopupController.BeforeEpisodeFlg=false;
        // Special cells (is_special "1" or "2") drop the not-released mask even if the level check
        // below fails.
        if (CellData.is_special.Equals("1") || CellData.is_special.Equals("2"))
        {
            CellImage.sprite = StarCell;
            NotReleaseMask.SetActive(false);
            LockIcon.SetActive(true);
        }
        if (CellData.is_special.Equals("2"))
        {
            IconSP.SetActive(true);
        }

        if (!CellData.episode_id.Equals("0"))
        {
            NeedLevel.SetActive(true);
        }
        
        if (CellData.has_episode.Equals("1"))
        {
            ClearStamp.SetActive(true);
        }

        Debug.Log(SingletonMonoBehaviour<Me>.Instance.getMasterLevel());

        if (CellData.episode_id.Equals(SingletonMonoBehaviour<UserStatusManager>.Instance.GetCurrentEpisodeId()))
        {
            Pin.SetActive(true);
        }

        // Both values are parsed as integers: lovers_level "5" against master level "7" releases
        // the cell, while "8" against "7" does not.
        if (int.Parse(CellData.lovers_level) <= int.Parse(SingletonMonoBehaviour<Me>.Instance.getMasterLevel()))
        {
            Debug.Log("マスターレベルで解放"+ SingletonMonoBehaviour<Me>.Instance.getMasterLevel());

            Debug.Log("さらにIsReadMapがtureのときのみ解放");
            _isRelease = true;

        }

        if (_isRelease)
        {
            NotReleaseMask.SetActive(false);
        }
        // For example, lovers_level "5" shows as "Lv.5".
        NeedLevelText.GetComponent<Text>().text = "Lv." + CellData.lovers_level;
        Debug.Log("CellData.episode_id"+ CellData.lovers_level);
    }

    /// <summary>
    /// タップイベント
    /// </summary>
    public void OnClickCell()
    {
        SingletonMonoBehaviour<MapPopupController>.Instance.ShowMapPopup(CellData, _isRelease);
    }
}
