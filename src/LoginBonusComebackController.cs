/*
 * On enable, reads the comeback login-bonus entries from UserStatusManager, fades out
 * LoginBonusGetPopup and fills ItemGrid with one cell per day, labelled by need_days. Claimed
 * cells show their mark at once. Each claimable cell starts a delayed coroutine that reveals its
 * mark and then opens the comeback result popup. That popup sets each claimed icon's sprite, lists
 * the items and the next day's reward, and adds an event-gem line on the final day. Item kinds
 * "1", "5" and "6" pick the coin, ticket and candy sprites and wording.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GaoCommon.Models;
using Api;

public class LoginBonusComebackController : MonoBehaviour {

    public GameObject LoginBonusComebackItem;

    public GameObject ItemGrid;

    public GameObject LoginBonusGetPopup;

    public GameObject LoginBonusComebackGetPopup;

    public GameObject ComebackItemImg;

    public GameObject ComebackItemGrid;

    public Sprite CoinGetSp;

    public Sprite TicketGetSp;

    public Sprite CandyGetSp;

    public Text BonusText;

    public Text BonusGemCount;

    private ComebackData[] ComebackDatas;

    // Use this for initialization
    void OnEnable()
    {
        // The entries are kept in a field because DelayGetAnimation reads them again later. The
        // array must be non-null.
        ComebackDatas = UserStatusManager.Instance.getLoginBonusComeback();
        StartLoginBonusProcess();
    }

    public void StartLoginBonusProcess()
    {
        // The fade runs as a coroutine while SetGrid proceeds at once. The old popup is
        // deactivated only in the completion callback.
        StartCoroutine(PopupAnimation.DoLerpAlphaScale(LoginBonusGetPopup.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.2f, () =>
        {
            LoginBonusGetPopup.SetActive(false);
        }));
        SetGrid();
    }

    private void SetGrid()
    {
        // The gem count comes from the first entry alone, so the array must be non-empty.
        BonusGemCount.text = ComebackDatas[0].gems;
        for (int i = 0; i < ComebackDatas.Length; i++)
        {
            GameObject cellIns = (GameObject)Instantiate(LoginBonusComebackItem);
            cellIns.transform.SetParent(ItemGrid.transform);
            cellIns.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            SetItemImg(ComebackDatas[i], cellIns);
            cellIns.transform.Find("Days").GetComponent<Text>().text = ComebackDatas[i].need_days + "日目";
            cellIns.transform.Find("Amount").GetComponent<Text>().text = ComebackDatas[i].amount;
            // has_get "1" is checked before can_get, so a claimed day never animates. If has_get
            // is "0" and the day is not claimable, the mark is hidden. Any other has_get value
            // leaves the prefab default.
            if (ComebackDatas[i].has_get.Equals("1"))
            {
                // Disabling the Animator shows the claimed mark without playing its animation.
                cellIns.transform.Find("GetImg").GetComponent<Animator>().enabled = false;
                cellIns.transform.Find("GetImg").gameObject.SetActive(true);
            }
            else if (ComebackDatas[i].can_get.Equals("1"))
            {
                StartCoroutine(DelayGetAnimation(cellIns));
                // Each claimable day overwrites BonusText, so the last claimable day's text
                // remains.
                SetBonusText(ComebackDatas[i]);
            }
            else if (ComebackDatas[i].has_get.Equals("0"))
            {
                cellIns.transform.Find("GetImg").gameObject.SetActive(false);
            }
        }
    }

    private void SetItemImg(ComebackData lb, GameObject cell)
    {
        switch (lb.item_kind)
        {
            case "1":
                cell.transform.Find("ItemImg").GetComponent<Image>().sprite = CoinGetSp;
                break;
            case "5":
                cell.transform.Find("ItemImg").GetComponent<Image>().sprite = TicketGetSp;
                // Only ticket images are scaled to 90%; other kinds keep the prefab scale.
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
        // The mark appears 0.7 s after the grid is built. The result popup opens 1.2 s later,
        // about 1.9 s in total.
        yield return new WaitForSeconds(0.7f);
        cell.transform.Find("GetImg").gameObject.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        ShowItemGetBeginner(ComebackDatas);
    }

    private void SetGetBeginnerPopupItemImg(ComebackData lbb, GameObject cell)
    {
        // Appends one line per claimable entry to GetText and sets the sprite on the new popup
        // icon cell. An unknown kind changes neither.
        Text GetImg = LoginBonusComebackGetPopup.transform.Find("Bg/GetBg/GetText").GetComponent<Text>();
        switch (lbb.item_kind)
        {
            case "1":
                GetImg.text = GetImg.text + lbb.amount + "ジュエルをゲットしました！\n";
                cell.GetComponent<Image>().sprite = CoinGetSp;
                break;
            case "5":
                GetImg.text = GetImg.text + "チケット" + lbb.amount + "枚をゲットしました！\n";
                cell.GetComponent<Image>().sprite = TicketGetSp;
                break;
            case "6":
                GetImg.text = GetImg.text + "キャンディ" + lbb.amount + "個をゲットしました！\n";
                cell.GetComponent<Image>().sprite = CandyGetSp;
                break;
            default:
                break;
        }
    }

    private void SetBonusText(ComebackData lb)
    {
        // Builds the comeback day label, then a rich-text color tag around the amount and item
        // word. For example, need_days "2" with kind "5" and amount "3" gives the day-2 label
        // followed by a yellow ticket phrase for 3.
        BonusText.text = "カムバック後" + lb.need_days + "日目 ";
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

    private void ShowItemGetBeginner(ComebackData[] cd)
    {
        Text SKAniGetBeginnerImg = LoginBonusComebackGetPopup.transform.Find("Bg/Text4").GetComponent<Text>();
        Text Title = LoginBonusComebackGetPopup.transform.Find("Bg/Text").GetComponent<Text>();
        // The title's day count is the number of entries, not a field. For example, 7 entries show
        // 7.
        Title.text = cd.Length + "日間限定！\nカムバックログインボーナス";
        Text SKAniGetText = LoginBonusComebackGetPopup.transform.Find("Bg/GetBg/GetText2").GetComponent<Text>();
        float scale = 1.5f;
        bool isFind = false;
        // isFind marks that the previous entry was claimable, so only the entry right after it
        // adds the next-day line. For example, can_get flags 1,0,0 add an icon for index 0 and a
        // next-day line naming index 1.
        for (int i = 0; i < cd.Length; i++)
        {
            if (cd[i].can_get.Equals("1"))
            {
                GameObject cellIns = (GameObject)Instantiate(ComebackItemImg);
                cellIns.transform.SetParent(ComebackItemGrid.transform);
                // Popup icons are enlarged to 1.5 times in x and y.
                cellIns.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
                SetGetBeginnerPopupItemImg(cd[i],cellIns);
                SKAniGetBeginnerImg.text = "カムバックログインボーナス\n" + cd[i].need_days + "日目";
                isFind = true;
                // The final-day test compares the need_days string with the entry count as text.
                // With 7 entries, only a claimable day whose need_days is exactly "7" adds the gem
                // line; "07" would not match.
                if (cd[i].need_days.Equals(cd.Length.ToString()))
                {
                    SKAniGetText.text = SKAniGetText.text + "イベントジェム" + cd[i].gems + "個をゲットしました！";
                }
            }
            else if (isFind)
            {
                SKAniGetText.text = SKAniGetText.text + "明日は" + ConvertItemName(cd[i]) + "貰えるよ！";
                isFind = false;
            }
        }
        LoginBonusComebackGetPopup.SetActive(true);
    }

    public void OnClickLoadMypage()
    {
        LoadingManager.Instance.LoadLevelFade("Mypage");
    }

    private string ConvertItemName(ComebackData cd)
    {
        // An unknown kind returns an empty string, so the next-day line has no item name.
        string ret = string.Empty;
        switch (cd.item_kind)
        {
            case "1":
                ret = cd.amount + "ジュエル";
                break;
            case "5":
                ret = "チケット×" + cd.amount;
                break;
            case "6":
                ret = "キャンディ×" + cd.amount;
                break;
            default:
                break;
        }
        return ret;
    }

}
