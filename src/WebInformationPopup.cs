/*
 * Shows a server web page inside a popup and reacts to messages the page sends back. Each Show
 * method sets the title, calls SetWebView to reset the loading state, attach handlers and size the
 * view, then loads a page with the player's uuid appended. When loading ends, OnLoadComplete asks
 * the popup manager to reveal the popup if it is still invisible, and the small loading indicator
 * is hidden after a short delay. A message either fetches and plays a voice clip from an asset
 * bundle or triggers a scene change, another popup, a browser or a native call, after which the
 * popup is closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebInformationPopup : MonoBehaviour
{
    public string Url;
    public static bool isShowNews;
    public UniWebView WebViewObject;
    /// <summary>
    /// Created in Awake on this same GameObject and used only by the audio message branch to
    /// download voice bundles.
    /// </summary>
    CachingLoadAssetBundle cachingLoadAssetBundle;
    /// <summary>
    /// Set while a page message is being handled so that later messages are ignored; cleared by
    /// SetWebView and, for audio, by the bundle callback.
    /// </summary>
    bool isRun;
    public Text title;

    // Url Setter
    public void SetUrl(string url_)
    {
        Url = url_;
    }

    // Display Information
    public void ShowInfo()
    {
        title.text = "お知らせ";
        // SetWebView has to run before Load so the completion and message handlers are attached
        // before the page can report back.
        SetWebView();
        // The player's uuid from Me.Instance is passed as a query parameter; only the path differs
        // between the Show methods.
        WebViewObject.url = "https://app.game.example/news/?uuid=" + Me.Instance.getUuId();
        WebViewObject.Load();
    }

    // Display Help
    public void ShowHelp()
    {
        title.text = "ヘルプ";
        SetWebView();
        WebViewObject.url = "https://app.game.example/help/index.php?uuid=" + Me.Instance.getUuId();
        WebViewObject.Load();
    }

    // Display PlayGame
    public void ShowPlayGame()
    {
        title.text = "あそびかた";
        SetWebView();
        WebViewObject.url = "https://app.game.example/play/?uuid=" + Me.Instance.getUuId();

        WebViewObject.Load();
    }

    // Display PlayTalk
    public void ShowPlayTalk()
    {
        // Uses the same title as ShowPlayGame but loads a different page.
        title.text = "あそびかた";
        SetWebView();
        WebViewObject.url = "https://app.game.example/talk/?uuid=" + Me.Instance.getUuId();
        WebViewObject.Load();
    }

    void Awake()
    {
        // Added at runtime, so the loader exists before any Show method can receive an audio
        // message.
        cachingLoadAssetBundle = this.gameObject.AddComponent<CachingLoadAssetBundle>();
    }

    void SetWebView()
    {
        // Judgement of loading screen
        StopCoroutine("DelayLoadingFinished");
        // A pending hide from an earlier load is cancelled by name first, so the indicator shown
        // here is not hidden by that older, delayed coroutine.
        CommonPopupManager.Instance.WebViewLoading.SetActive(true);
        // Clearing the guard lets the newly loaded page send a message even if the previous page's
        // message left it set.
        isRun = false;
        LoadingManager.Instance.ShowMiniLoading();
        WebViewObject.CleanCache();

        // Web Settings
        WebViewObject.gameObject.SetActive(true);
        // Handlers are added on every call; OnLoadComplete and OnEvalJavaScriptFinished remove
        // themselves after firing, while OnReceivedMessage is removed only after a non-audio
        // message.
        WebViewObject.OnReceivedMessage += OnReceivedMessage;
        WebViewObject.OnLoadComplete += OnLoadComplete;
        WebViewObject.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;

        Debug.Log("Screen.height  :: " + Screen.height);
        // The margins set next are proportional to the screen: 10% of height, 7.1% of width, 6.5%
        // of height, 7.1% of width, truncated to int, e.g. 1920×1080 gives 192, 76, 124 and 76.
        Debug.Log("Screen.width  :: " + Screen.width);
        // Change Screen buffer

        WebViewObject.insets = new UniWebViewEdgeInsets((int)(Screen.height * 0.1f),
                                                        (int)(Screen.width * 0.071f),
                                                        (int)(Screen.height * 0.065f),
                                                        (int)(Screen.width * 0.071f));


        WebViewObject.SetTransparentBackground(true);
        // The built-in spinner is turned off because the mini loading indicator is shown instead.
        WebViewObject.SetShowSpinnerWhenLoading(false);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Started by name in OnLoadComplete so that SetWebView can stop it with StopCoroutine using
    /// the same string.
    /// </summary>
    System.Collections.IEnumerator DelayLoadingFinished()
    {
        yield return new WaitForSeconds(0.5f);
        LoadingManager.Instance.HideMiniLoading();
    }

    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            // An alpha of 0 means the popup is still invisible, so the manager is asked to show it
            // only on the first successful load.
            if (this.gameObject.GetComponent<CanvasGroup>().alpha == 0)
            {
                CommonPopupManager.Instance.viewWebInformationPopupCallBack(webView);
            }
        }
        else
        {
            Debug.Log("Something wrong in webview loading: " + errorMessage);
        }

        // solution for hiding until Webview obtains.
        StartCoroutine("DelayLoadingFinished");

        Debug.Log("<color=yellow>OnLoadComplete</color>");
        // Removed after the first completion, so each SetWebView call gets a single completion
        // callback from this subscription.
        WebViewObject.OnLoadComplete -= OnLoadComplete;
    }

    private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        // Url Scheme is "uniwebview://test?foo=bar&foo2=bar2"
        Debug.Log("message.path: " + message.path);                   // "test"
        Debug.Log("message.args: " + message.args);                   // (Dictionary) { {foo, bar},{foo2, bar2} }

        // Audio messages keep the message handler subscribed, so the page can request several
        // clips one after another.
        if (message.path == "audio")
        {
            if (!isRun)
            {
                isRun = true;
                string fileName = message.args["file_name"];

                // The same file name is used as the last part of the download address and as the
                // asset name inside the bundle.
                cachingLoadAssetBundle.LoadAssetBundle(
                    "https://app.game.example/assets/voice/" + fileName,
                    fileName,
                    1,
                    (bool isSuccess, AssetBundle bundle) =>
                {
                    // Successful access to AssetBundle
                    if (isSuccess && bundle != null)
                    {
                        VoicePlayer.instance.PlayVoice(bundle.LoadAsset<AudioClip>(fileName));
                        bundle = null;
                    }
                    // Reset whether or not the bundle loaded, so a failed download does not block
                    // later audio requests.
                    isRun = false;
                });
            }
        }
        else
        {
            // In this branch isRun stays true after handling, so only one non-audio message is
            // acted on until SetWebView runs again.
            if (!isRun)
            {
                isRun = true;
                SoundEffectPlayer.Instance.PlayOk();
                // Set for targets that open another popup over the background; it picks which
                // close calls run at the end.
                bool flag = false;
                // The page argument is checked against each target in a separate test; each target
                // either loads a scene, switches the footer view or opens a shop, help or gacha
                // list popup.
                if (message.path == "transition")
                {
                    // In case of absolute transition by MovieEvent and TalkEvent
                    if (message.args["page"].Equals("gacha"))
                    {
                        LoadingManager.Instance.LoadLevelAnime("Gacha");
                    }

                    if (message.args["page"].Equals("closet"))
                    {
                        LoadingManager.Instance.LoadLevelAnime("LockerRoom");
                    }

                    if (message.args["page"].Equals("story"))
                    {
                        LoadingManager.Instance.LoadLevelAnime("Story");
                    }

                    if (message.args["page"].Equals("talk"))
                    {
                        LoadingManager.Instance.LoadLevelAnime("GroupTalk");
                    }

                    if (message.args["page"].Equals("game"))
                    {
                        LoadingManager.Instance.LoadLevelAnime("Game");
                    }

                    if (message.args["page"].Equals("album"))
                    {
                        FooterController.instance.activeCharaAlbum();
                    }

                    if (message.args["page"].Equals("profile"))
                    {
                        FooterController.instance.activeCharaProfile();
                    }

                    if (message.args["page"].Equals("shop_coin"))
                    {
                        flag = true;
                        CommonPopupManager.Instance.hiddenGrobalMenu();
                        CommonPopupManager.Instance.hiddenInformationPopup();
                        // Activate background
                        CommonPopupManager.Instance.viewBg();

                        CommonHeaderController.Instance.tappedShowShopCoinPopup();
                    }

                    if (message.args["page"].Equals("shop_item"))
                    {
                        flag = true;
                        CommonPopupManager.Instance.hiddenGrobalMenu();
                        CommonPopupManager.Instance.hiddenInformationPopup();
                        // Activate background
                        CommonPopupManager.Instance.viewBg();
                        CommonPopupManager.Instance.viewShopItemPopup();
                    }

                    if (message.args["page"].Equals("help"))
                    {
                        flag = true;
                        CommonPopupManager.instance.viewHelpPopup();
                    }

                    if (message.args["page"].Equals("shop_special"))
                    {
                        CommonMenuPopupAdapter.Instance.ShowSpecialSalePopup();
                    }

                    if (message.args["page"].Equals("gacha_item_list"))
                    {
                        // A horizontal scroll index of 0 selects the limited gacha controller; any
                        // other index selects the regular one, and both are passed "2".
                        if (FindObjectOfType<GachaBgColorChanger>().ScrollSnap.GetHorizontalIndex().Equals(0))
                        {
                            if (FindObjectOfType<LimitedGachaController>() != null)
                            {
                                FindObjectOfType<LimitedGachaController>().tappedShowGachaItemList("2");
                                FindObjectOfType<LimitedGachaController>().OnClickSample();
                            }
                        }
                        else
                        {
                            if (FindObjectOfType<GachaController>() != null)
                            {
                                FindObjectOfType<GachaController>().tappedShowGachaItemList("2");
                                FindObjectOfType<GachaController>().OnClickSample();
                            }
                        }
                    }
                }

                //loadlevel uniwebview://uniwebview/loadlevel?scene=Top 
                if (message.path == "loadlevel")
                {
                    Debug.Log(message.rawMessage);
                    LoadingManager.Instance.LoadLevelFade(message.args["scene"]);
                }

                // uniwebview://uniwebview/openbrowser?url=http://www.yahoo.co.jp 
                if (message.path == "openbrowser")
                {
                    string url = message.args["url"].Replace("http", "http://");
                    Debug.Log("url :: " + url);
                    Application.OpenURL(url);
                }

                // https
                if (message.path == "openbrowserssl")
                {
                    string url = message.args["url"].Replace("https", "https://");
                    Debug.Log("url :: " + url);
                    Application.OpenURL(url);
                }

                // uniwebview://uniwebview/callapps?url=http://www.yahoo.co.jp&package=com.example.app 
                if (message.path == "callapps")
                {
                    Debug.Log("message.args url :: " + message.args["url"]);
                    // Calls the static callApps method of a native Android class with the package
                    // and address from the message.
                    AndroidJavaClass jc = new AndroidJavaClass("com.dordazo.util.NativeMethod");
                    jc.CallStatic("callApps", message.args["package"], message.args["url"]);
                }

                // Shop and help targets keep the background visible; every other message hides the
                // menu and both information popups entirely.
                if (flag)
                {
                    CommonPopupManager.Instance.hiddenWebInformationPopupExpectBg();
                    CommonPopupManager.Instance.InactiveInformationPopup();
                }
                else
                {
                    CommonPopupManager.Instance.hiddenGrobalMenu();
                    CommonPopupManager.Instance.hiddenInformationPopup();
                    CommonPopupManager.Instance.hiddenWebInformationPopup();
                    CommonPopupManager.Instance.InactiveInformationPopup();
                }
            }

            // Runs for every non-audio message, even one ignored because isRun was set, so later
            // messages from this page are not received.
            WebViewObject.OnReceivedMessage -= OnReceivedMessage;
        }
    }

    private void OnEvalJavaScriptFinished(UniWebView webView, string result)
    {
        Debug.Log("js result: " + result);
        // Removed after the first result, like the load completion handler.
        WebViewObject.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;
    }
}
