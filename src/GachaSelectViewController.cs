/*
 * Fills one gacha list node. Init stores the item, fills the title, price, balance and period
 * texts, and requests three banner images named file_name plus "_1", "_2" and "_3" through
 * LoadImageProgress. Each successful load sets its Image and increments download_count. The
 * PlayImages coroutine waits until all three have loaded, then keeps cross-fading the banners. The
 * button handlers pass the stored item or list index on to GachaSceneController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaSelectViewController : MonoBehaviour
{
    [SerializeField]
    private GameObject GachaTitle;
    [SerializeField]
    private GameObject GachaKikan;
    [SerializeField]
    private GameObject GachaImage;
    public GameObject GachaImage_2;
    public GameObject GachaImage_3;

    [SerializeField]
    private GameObject GachaUseJuel10;
    [SerializeField]
    private GameObject HaveJuel;
    [SerializeField]
    private GameObject HaveTicket;

    public GameObject MiniLoading;

    GachaItem items;

    int type;

    public string gacha_id;

    /// <summary>
    /// Counts successful image loads only. If any load fails it never reaches 3, and PlayImages
    /// keeps polling once a second without ever fading.
    /// </summary>
    private int download_count;

    public void Init(GachaItem item, int gachatype)
    {
        type = gachatype;

        gacha_id = item.gacha_id;

        SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(3, item.file_name + "_1", (bool isSuccess, Sprite result) =>
        {
            if (isSuccess)
            {
                GachaImage.GetComponent<Image>().sprite = result;
                result = null;
                // Only the first image's load hides the mini loading indicator.
                MiniLoading.SetActive(false);
                download_count++;
                Resources.UnloadUnusedAssets();
            }
        }
            );

        SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(3, item.file_name + "_2", (bool isSuccess, Sprite result) =>
        {
            if (isSuccess)
            {
                GachaImage_2.GetComponent<Image>().sprite = result;
                result = null;
                download_count++;
                Resources.UnloadUnusedAssets();
            }
        }
            );

        SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(3, item.file_name + "_3", (bool isSuccess, Sprite result) =>
        {
            if (isSuccess)
            {
                GachaImage_3.GetComponent<Image>().sprite = result;
                result = null;
                download_count++;
                Resources.UnloadUnusedAssets();
            }
        }
            );

        // Started by name, so StopCoroutine("PlayImages") can stop it. It does not read items, so
        // starting it before items is set is fine.
        StartCoroutine("PlayImages");

        items = item;

        GachaTitle.GetComponent<Text>().text =  item.gacha_title;
        HaveJuel.GetComponent<Text>().text = Me.Instance.getCoin();
        GachaUseJuel10.GetComponent<Text>().text = item.ten_coin;
        // Convert.ToDateTime parses with the current culture. An unparseable date throws, and then
        // the period and HaveTicket texts are left unset.
        System.DateTime startDate = System.Convert.ToDateTime(item.publish_date);
        System.DateTime endDate = System.Convert.ToDateTime(item.publish_end);
       
        // Shows month/day for start and end, with no year and no zero padding.
        GachaKikan.GetComponent<Text>().text = startDate.Month + "/" + startDate.Day + "〜" + endDate.Month + "/" + endDate.Day;

        HaveTicket.GetComponent<Text>().text = Me.Instance.getGachaTicket();
    }

    IEnumerator PlayImages() {
        while (true) {
            yield return new WaitForSeconds(1f);
            if (download_count >= 3) {
                break;
            }
        }

        // Each cycle waits 4 s, fades GachaImage out, waits 4 s, fades GachaImage_2 out, waits 4
        // s, then fades GachaImage back in and restores GachaImage_2. Each fade takes about 20
        // steps of 0.05, and each step waits at least one frame, so at 60 fps a fade takes about a
        // third of a second.
        float alfa = 1;

        while (true)
        {
            yield return new WaitForSeconds(4);
            alfa = 1;
            while (true)
            {
                alfa -= 0.05f;
                GachaImage.GetComponent<CanvasGroup>().alpha = alfa;
                yield return new WaitForSeconds(0.01f);
                if (alfa <= 0)
                {
                    break;
                }
            }
            yield return new WaitForSeconds(4);
            alfa = 1;
            while (true)
            {
                alfa -= 0.05f;
                GachaImage_2.GetComponent<CanvasGroup>().alpha = alfa;
                yield return new WaitForSeconds(0.01f);
                if (alfa <= 0)
                {
                    break;
                }
            }
            yield return new WaitForSeconds(4);
            alfa = 0;
            while (true)
            {
                alfa += 0.05f;
                GachaImage.GetComponent<CanvasGroup>().alpha = alfa;
                yield return new WaitForSeconds(0.01f);
                if (alfa >= 1)
                {
                    break;
                }
            }
            // Restores GachaImage_2 to full alpha for the next cycle once GachaImage is opaque
            // again.
            GachaImage_2.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    public void ClickDetail()
    {
        // Depends on a scene object named exactly "Controller". type is this node's list index,
        // used as gacha_no.
        GameObject.Find("Controller").GetComponent<GachaSceneController>().SetGachaDetail(type);
    }

    public void Gacha1()
    {
        FindObjectOfType<GachaSceneController>().SelectGacha1(items);
    }

    public void Gacha10()
    {
        FindObjectOfType<GachaSceneController>().SelectGacha10(items);
    }
}
