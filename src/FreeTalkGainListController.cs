/*
 * Shows gain notices for lovers points and gems: each notice is a child object with an "Amount"
 * Text and a CanvasGroup that fades in, stays, then fades out. A Show method writes "+amount" into
 * its notice and starts ShowList, which fades the notice in over half a second. The fade's
 * callback starts HideList, which waits three seconds, fades the notice out and deactivates it.
 * The fade and wait coroutines go into CoroutineList so HideAll can stop them and reset every
 * child to inactive and transparent. That list exists only after Init, which Awake calls only for
 * the first instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FreeTalkGainListController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged and never call Init.
    /// </summary>
    public static FreeTalkGainListController Instance;
    public GameObject LoversPointStandard;
    public GameObject LoversPointAvatarBonus;
    public GameObject LoversPointEvent;
    public GameObject LoversPointNewKeyword;
    public GameObject LoversPointDailyKeyword;
    public GameObject LoversPointKeyword;
    public GameObject LoversPointEventAvatarBonus;
    public GameObject GemEvent;
    public GameObject GemEventNewKeyword;
    public GameObject GemEventDailyKeyword;
    public GameObject GemEventKeyword;
    public GameObject GemEventAvatarBonus;

    /// <summary>
    /// Holds the fade and wait coroutines started by ShowList and HideList so HideAll can stop
    /// them; it is null until Init runs.
    /// </summary>
    private List<Coroutine> CoroutineList;
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            Init();
        }
    }
    public void Init()
    {
        // A new list replaces the old one, so handles of coroutines already stopped are dropped.
        CoroutineList = new List<Coroutine>();
    }
    public void HideAll()
    {
        if(CoroutineList.Count > 0)
        {
            for (int i = 0; i < CoroutineList.Count; i++)
            {
                StopCoroutine(CoroutineList[i]);
            }
            Init();
        }
        // Every direct child is hidden and set to alpha 0, so each child needs a CanvasGroup for
        // the alpha line to work.
        foreach (Transform child in this.gameObject.transform)
        {
            child.gameObject.SetActive(false);
            child.GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
    public void ShowLoversPointStandard(int amount)
    {
        // A coroutine cannot start on an inactive object, so while the controller is hidden in the
        // hierarchy nothing is updated or shown.
        if (this.gameObject.activeInHierarchy)
        {
            // An amount of 30 is shown as "+30".
            LoversPointStandard.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(LoversPointStandard));
        }
    }
    public void ShowLoversPointAvatarBonus(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            LoversPointAvatarBonus.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(LoversPointAvatarBonus));
        }
    }
        
    
    public void ShowLoversPointEvent(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            LoversPointEvent.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(LoversPointEvent));
        }
    }
    public void ShowLoversPointNewKeyword(int amount)
    {
    if (this.gameObject.activeInHierarchy)
    {
        LoversPointNewKeyword.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
        StartCoroutine(ShowList(LoversPointNewKeyword));
    }
}
    
    public void ShowLoversPointDailyKeyword(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            LoversPointDailyKeyword.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(LoversPointDailyKeyword));
        }
    }
    public void ShowLoversPointKeyword(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            LoversPointKeyword.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(LoversPointKeyword));
        }
    }
    public void ShowLoversPointEventAvatarBonus(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            LoversPointEventAvatarBonus.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(LoversPointEventAvatarBonus));
        }
    }
    public void ShowGemEvent(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            GemEvent.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(GemEvent));
        }
    }
    public void ShowGemEventNewKeyword(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            GemEventNewKeyword.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(GemEventNewKeyword));
        }
    }
    public void ShowGemEventDailyKeyword(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            GemEventDailyKeyword.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(GemEventDailyKeyword));
        }
    }
    public void ShowGemEventKeyword(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            GemEventKeyword.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(GemEventKeyword));
        }
    }
    public void ShowGemEventAvatarBonus(int amount)
    {
        if (this.gameObject.activeInHierarchy)
        {
            GemEventAvatarBonus.transform.Find("Amount").GetComponent<Text>().text = "+" + amount;
            StartCoroutine(ShowList(GemEventAvatarBonus));
        }
    }

    /// <summary>
    /// Callback type for DoLerpAlphaScale, taking no arguments; inside this class it is used in
    /// place of System.Action.
    /// </summary>
    public delegate void Action();
    /// <summary>
    /// The outer coroutine only starts the fade and ends after one frame; the fade runs 0.5 seconds
    /// from alpha 0 to 1 at a constant scale of 1, then its callback starts HideList for the same
    /// notice.
    /// </summary>
    IEnumerator ShowList(GameObject list)
    {
        list.SetActive(true);
        CoroutineList.Add(StartCoroutine(DoLerpAlphaScale(list.GetComponent<CanvasGroup>(), 0f, 1f, 1f, 1f, 0.5f, () =>
        {
            CoroutineList.Add(StartCoroutine(HideList(list)));
        })));

        yield return null;
    }
    /// <summary>
    /// Holds the notice fully shown for 3 seconds, then fades alpha from 1 to 0 over 0.5 seconds
    /// and deactivates it, so a notice is visible about 4 seconds in all.
    /// </summary>
    IEnumerator HideList(GameObject list)
    {
        yield return new WaitForSeconds(3f);
        CoroutineList.Add(StartCoroutine(DoLerpAlphaScale(list.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.5f, () =>
        {
            list.SetActive(false);
        })));
    }

    /// <summary>
    /// Moves alpha and uniform scale from the "from" values to the "to" values over time seconds,
    /// advancing by Time.deltaTime each frame, then sets the end values exactly and calls callback
    /// when it is not null.
    /// </summary>
    public IEnumerator DoLerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback)
    {
        float timer = 0f;
        c.gameObject.SetActive(true);
        c.alpha = fromAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(fromScale, fromScale);
        // Because the loop tests timer before adding deltaTime, timer/time can exceed 1 on the
        // last frame; Mathf.Lerp clamps it. With time 0.5 and 0.2-second frames, t runs 0.4, 0.8,
        // 1.2 (used as 1), then the loop exits.
        while (timer <= time)
        {
            timer += Time.deltaTime;
            c.alpha = Mathf.Lerp(fromAlpha, toAlpha, timer / time);
            c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(Mathf.Lerp(fromScale, toScale, timer / time), Mathf.Lerp(fromScale, toScale, timer / time));
            yield return null;
        }
        // Guarantees the exact end values whatever the frame timing.
        c.alpha = toAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(toScale, toScale);
        if (callback != null) callback();
    }
}
