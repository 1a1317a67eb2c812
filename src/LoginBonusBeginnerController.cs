/*
 * On enable, reads the beginner login-bonus entries from UserStatusManager, fades out
 * LoginBonusGetPopup and fills ItemGrid with one cell per day. Claimed cells show their get mark
 * at once. Each claimable cell starts a delayed coroutine that reveals its mark and then opens the
 * result popup, which lists the claimed items and the next day's reward. Item kinds "1", "5" and
 * "6" pick the coin, ticket and candy sprites and wording; any other kind leaves the image and
 * text unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GaoCommon.Models;
using Api;

public class LoginBonusBeginnerController : MonoBehaviour {

    public GameObject LoginBonusBeginnerItem;

    public GameObject ItemGrid;

    public GameObject LoginBonusGetPopup;

    public GameObject LoginBonusBeginnerGetPopup;

    public GameObject BeginnerItemImg;

    public GameObject BeginnerItemGrid;

    public Sprite CoinGetSp;

    public Sprite TicketGetSp;

    public Sprite CandyGetSp;

    public Text BonusText;

    private TLoginBonusBeginner[] LoginBonusBeginners;


    // Use this for initialization
    void OnEnable()
    {
        // The entries are kept in a field because DelayGetAnimation reads them again later. The
        // array must be non-null.
        LoginBonusBeginners = UserStatusManager.Instance.getLoginBonusBeginner();
        StartLoginBonusProcess();
    }

    public void StartLoginBonusProcess()
    {
        // The fade runs as a coroutine, and SetGrid starts at once without waiting for it. The
        // popup is deactivated only in the completion callback.
        StartCoroutine(PopupAnimation.DoLerpAlphaScale(LoginBonusGetPopup.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.2f, () =>
        {
            LoginBonusGetPopup.SetActive(false);
        }));
        SetGrid();
    }

    private void SetGrid()
    {
        for (int i = 0; i < LoginBonusBeginners.Length; i++)
        {
            GameObject cellIns = (GameObject)Instantiate(LoginBonusBeginnerItem);
            cellIns.transform.SetParent(ItemGrid.transform);
            cellIns.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            SetItemImg(LoginBonusBeginners[i],cellIns);
            cellIns.transform.Find("Days").GetComponent<Text>().text = LoginBonusBeginners[i].elasped_days + "日目";
            cellIns.transform.Find("Amount").GetComponent<Text>().text = LoginBonusBeginners[i].amount;
            // has_get "1" is checked before can_get, so a claimed day never animates. If has_get
            // is "0" and the day is not claimable, the mark is hidden. Any other has_get value
            // leaves the prefab default.
            if (LoginBonusBeginners[i].has_get.Equals("1"))
            {
                // The Animator is disabled so an already-claimed mark appears without playing its
                // animation.
                cellIns.transform.Find("GetImg").GetComponent<Animator>().enabled = false;
                cellIns.transform.Find("GetImg").gameObject.SetActive(true);
            }
            else if (LoginBonusBeginners[i].can_get.Equals("1"))
            {
                StartCoroutine(DelayGetAnimation(cellIns));
                // SetBonusText overwrites BonusText, so when several days are claimable, the last
                // one's text remains.
                SetBonusText(LoginBonusBeginners[i]);
            }
            else if (LoginBonusBeginners[i].has_get.Equals("0"))
            {
                cellIns.transform.Find("GetImg").gameObject.SetActive(false);
            }
        }
    }

    private void SetItemImg(TLoginBonusBeginner lb, GameObject cell)
    {
        switch (lb.item_kind)
        {
            case "1":
                cell.transform.Find("ItemImg").GetComponent<Image>().sprite = CoinGetSp;
                break;
            case "5":
                cell.transform.Find("ItemImg").GetComponent<Image>().sprite = TicketGetSp;
                // Only ticket images are shrunk to 90%; other kinds keep the prefab scale.
                cell.transform.Find("ItemImg").GetComponent<RectTransform>().localScale = new Vector2(0.9f, 0.9f);
                break;
            case "6":
                cell.transform.Find("ItemImg").GetComponent<Image>().sprite = CandyGetSp;
                break;
            default:
                break;
        }
    }

    private IEnumerator DelayGetAnimation(GameObject cell)
    {
        // The mark appears 0.7 s after the grid is built. The result popup opens 1.2 s after that,
        // about 1.9 s in total.
        yield return new WaitForSeconds(0.7f);
        cell.transform.Find("GetImg").gameObject.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        ShowItemGetBeginner(LoginBonusBeginners);
    }

    private void SetGetBeginnerPopupItemImg(TLoginBonusBeginner lbb)
    {
        Text GetImg = LoginBonusBeginnerGetPopup.transform.Find("Bg/GetBg/GetText").GetComponent<Text>();
        switch (lbb.item_kind)
        {
            case "1":
                // Text is appended to whatever GetText already holds, so each claimable entry adds
                // one line ending in a newline.
                GetImg.text = GetImg.text + lbb.amount + "ジュエルをゲットしました！\n";
                break;
            case "5":
                GetImg.text = GetImg.text+ "チケット" + lbb.amount + "枚をゲットしました！\n";
                break;
            case "6":
                GetImg.text = GetImg.text + "キャンディ" + lbb.amount + "個をゲットしました！\n";
                break;
            default:
                break;
        }
    }

    private void SetBonusText(TLoginBonusBeginner lb)
    {
        // Builds the day label, then a rich-text color tag wrapping the amount and item word. For
        // example, day "3", kind "1" and amount "100" yields the day-3 label followed by a yellow
        // "100" jewel phrase and "GET !".
        BonusText.text = "インストール後" + lb.elasped_days + "日目 ";
        switch (lb.item_kind)
        {
            case "1":
                BonusText.text = BonusText.text + "<color=#FFFF25>" + lb.amount + "ジュエル</color>GET !";
                break;
            case "5":
                BonusText.text = BonusText.text + "<color=#FFFF25>チケット" + lb.amount + "枚</color>GET !";
                break;
            case "6":
                BonusText.text = BonusText.text + "<color=#FFFF25>キャンディ" + lb.amount + "個</color>GET !";
                break;
            default:
                break;
        }
    }

    private void ShowItemGetBeginner(TLoginBonusBeginner[] lbb)
    {
        Text BeginnerGetImg = LoginBonusBeginnerGetPopup.transform.Find("Bg/Text4").GetComponent<Text>();
        Text Title = LoginBonusBeginnerGetPopup.transform.Find("Bg/Text").GetComponent<Text>();
        // The day count in the title comes from the first entry's max_elasped_days, so the array
        // must be non-empty.
        Title.text = lbb[0].max_elasped_days + "日間限定！\nビギナーログインボーナス";
        Text SKAniGetText = LoginBonusBeginnerGetPopup.transform.Find("Bg/GetBg/GetText2").GetComponent<Text>();
        float scale = 1.5f;
        bool isFind = false;
        // isFind records that the previous entry was claimable, so only the entry right after it
        // adds the next-day line. For example, can_get flags 0,1,0,0 add one icon for index 1 and
        // a next-day line naming index 2. If the claimable entry is last, no next-day line is
        // added.
        for (int i = 0; i < lbb.Length; i++)
        {
            if (lbb[i].can_get.Equals("1"))
            {
                GameObject cellIns = (GameObject)Instantiate(BeginnerItemImg);
                cellIns.transform.SetParent(BeginnerItemGrid.transform);
                // Popup icons are enlarged to 1.5 times in x and y.
                cellIns.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
                SetGetBeginnerPopupItemImg(lbb[i]);
                // When several entries are claimable, this label keeps the last one's day.
                BeginnerGetImg.text = "ビギナーログインボーナス\n" + lbb[i].elasped_days + "日目";
                isFind = true;
            }
            else if (isFind)
            {
                SKAniGetText.text = SKAniGetText.text + "明日は" + ConvertItemName(lbb[i]) + "貰えるよ！";
                isFind = false;
            }
        }
        LoginBonusBeginnerGetPopup.SetActive(true);
    }

    public void OnClickLoadMypage()
    {
        LoadingManager.Instance.LoadLevelFade("Mypage");
    }

    private string ConvertItemName(TLoginBonusBeginner lbb)
    {
        // An unknown kind returns an empty string, so the next-day line has no item name.
        string ret = string.Empty;
        switch (lbb.item_kind)
        {
            case "1":
                ret = lbb.amount + "ジュエル";
                break;
            case "5":
                ret = "チケット×" + lbb.amount;
                break;
            case "6":
                ret = "キャンディ×" + lbb.amount;
                break;
            default:
                break;
        }
        return ret;
    }

}
