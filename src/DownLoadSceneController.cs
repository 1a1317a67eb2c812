/*
 * Runs a download screen that fetches every asset bundle in DataManeger's table one at a time
 * through CachingLoadAssetBundle, while a slideshow cycles character cards. StartLoadAsseteBundle
 * starts one load, then waits until that load's callback clears isDownLoading before it moves to
 * the next entry. Each callback advances loaded_count and updates the fill bar, the percentage
 * text and the arrow position. When every entry has reported, StartDidestStory sets up a fixed
 * first episode and loads the Story scene. With an empty table the loop never runs, so the Story
 * scene is not loaded from here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DownLoadSceneController : MonoBehaviour {

    public GameObject Content;
    public Image Chara;
    public Image Name;
    public Text Year;
    public Text Remark;

    public Sprite[] Charas;
    public Sprite[] Names;
    public string[] Years;
    public string[] Remarks;

    public int selectedChara = 1;

    public Image ProgressBar;
    public Text ProgressText;
    public GameObject Allow;

    CachingLoadAssetBundle cachingLoadAssetBundle;

    TAssetBundle[] t_asset_bundle;

    float total_count;
    float loaded_count;

    bool isDownLoading;

    void Awake()
    {
        // Awake runs before Start, so the table and the loader component exist before either
        // coroutine uses them.
        t_asset_bundle = DataManeger.Instance.t_assete_bunlde;
        cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
    }

    void Start () {
        Show();
        // Both coroutines are started by name, which is what lets StopCoroutine with the same
        // string in StopDownLoad and StartDidestStory stop the download loop.
        StartCoroutine("SLideShow");
        StartCoroutine("StartLoadAsseteBundle");
    }

    public void StopDownLoad()
    {
        StopCoroutine("StartLoadAsseteBundle");
    }

    IEnumerator StartLoadAsseteBundle()
    {
        yield return new WaitForSeconds(1.0f);

        // The counts are floats so that the division in the callback gives a fraction rather than
        // integer division.
        total_count = t_asset_bundle.Length;
        for (int i = 0; i < t_asset_bundle.Length; i++)
        {
            isDownLoading = true;

            string URL = "https://game-assets.example/" + t_asset_bundle[i].path;
            // The version string goes through int.Parse, so a non-numeric version throws
            // FormatException.
            cachingLoadAssetBundle.LoadAssetBundle(URL, t_asset_bundle[i].file_name, int.Parse(t_asset_bundle[i].version),
                new CachingLoadAssetBundle.CallBack((isSuccess, bundle)=>{
                // This runs whether or not isSuccess is true, so a failed load still counts toward
                // progress and clears the wait flag.
                isDownLoading = false;
                bundle = null;
                loaded_count++;
                float progress = (loaded_count / total_count);
                float perOne=progress*100;
                ProgressBar.fillAmount = progress;
                ProgressText.text = (int)perOne +"%" + " (" + (int)loaded_count + "/" + (int)total_count + ")";
                float stage_width= ProgressBar.GetComponent<RectTransform>().sizeDelta.x;
                float perTwo=stage_width/ 100;
                // Maps the percentage to an x offset from the bar's centre. With width 400 at 25%,
                // allowmove = 25 * 4 = 100, which is below 200, so the offset is -(200 - 100) =
                // -100. At 75% it is 300 - 200 = 100.
                float allowmove=perOne*perTwo;
                    if (allowmove < stage_width / 2)
                    {
                        float leftlong = stage_width / 2 - allowmove;
                        leftlong = -leftlong;
                        allowmove = leftlong;
                    }
                    else
                    {
                        allowmove -= stage_width / 2;
                    }
                Allow.GetComponent<RectTransform>().localPosition=new Vector3
                        (allowmove, Allow.GetComponent<RectTransform>().localPosition.y, Allow.GetComponent<RectTransform>().localPosition.z);

                Debug.Log("stage_width :: " + loaded_count + " :: " + total_count);
                // The last callback starts the story from inside the callback.
                if (loaded_count >= total_count)
                { StartDidestStory(); }
                }));
            // Polls once per frame until the callback clears the flag, which keeps the loads
            // strictly sequential.
            while (isDownLoading)
            { yield return null; }
        }
        yield return null;
    }

    void StartDidestStory()
    {
        StopCoroutine ("StartLoadAsseteBundle");
        Debug.Log("StartDidestStory");
        // Every episode field is set as a string, and the values are fixed.
        MapCell mapCell = new MapCell();
        mapCell.can_read = "1";
        mapCell.chapter = "1";
        mapCell.chapter_list = "1";
        mapCell.episode_id = "1";
        mapCell.episode_name = "ダイジェストストーリー";
        mapCell.episode_title = "ブロークン";
        mapCell.is_read = "1";
        StoryController.episode = mapCell;
        LoadingManager.Instance.LoadLevelAnime("Story");
    }

    void Show()
    {
        // selectedChara indexes all four arrays directly, so each array needs at least 8 entries
        // for the 1 to 7 range the navigation uses.
        Chara.sprite = Charas[selectedChara];
        Name.sprite = Names[selectedChara];
        Year.text = Years[selectedChara];
        Remark.text = Remarks[selectedChara];
    }


    public IEnumerator SLideShow()
    {
        for (;;) {
            // The first advance comes 7 seconds after Start, and the loop never ends on its own.
            yield return new WaitForSeconds(7);
            TappedNext();
            OpenLerpAlphaScale(Content, ()=> {});
        }
    }

    public void TappedNext()
    {
        // Cycles from 1 to 7 and wraps 7 back to 1, so index 0 is only reached if selectedChara is
        // set to 0 from outside.
        if (selectedChara == 7)
            selectedChara = 1;
        else
            selectedChara = selectedChara + 1;
        Show();
    }

    public void TappedPrev()
    {
        if (selectedChara == 1)
            selectedChara = 7;
        else
            selectedChara = selectedChara - 1;
        Show();
    }

    public void OpenLerpAlphaScale(GameObject c, Action callback)
    {
        StartCoroutine(DoLerpAlphaScale(c.GetComponent<CanvasGroup>(), 0.0f, 1.0f, 1.0f,1.0f, 0.5f, callback ));
    }

    public void CloseLerpAlphaScale(GameObject c, Action callback)
    {
        StartCoroutine(DoLerpAlphaScale(c.GetComponent<CanvasGroup>(), 1.0f, 0.0f, 1.0f,1.0f, 0.5f, callback ));
    }

    /// <summary>
    /// Fades alpha and scale from the "from" values to the "to" values over time seconds, then sets
    /// the end values exactly and invokes callback if it is not null.
    /// </summary>
    public IEnumerator DoLerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback)
    {
        float timer = 0;
        c.gameObject.SetActive(true);
        c.alpha = fromAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(fromScale, fromScale);
        while(timer<=time)
        {
            timer += Time.deltaTime;
            // On the last frame timer/time can exceed 1, but Mathf.Lerp clamps t, so values never
            // overshoot.
            c.alpha = Mathf.Lerp(fromAlpha, toAlpha, timer/time);
            c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(Mathf.Lerp(fromScale, toScale, timer/time), Mathf.Lerp(fromScale, toScale, timer/time));
            yield return null;
        }
        c.alpha = toAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(toScale, toScale);
        if (callback != null) callback();
    }

    /// <summary>
    /// This is a parameterless callback type used by the fade methods.
    /// </summary>
    public delegate void Action();

    void Update () {
    }
}
