/*
 * Handlers for menu buttons. Most open an external page in the browser, and some append the
 * player's uuid as a query parameter. The help button loads its page into an in-app web popup,
 * another returns to the Top scene, and one plays a full-screen movie in a coroutine. The movie
 * path disables the tap effect, shows the black backdrop and turns the screen landscape before
 * playing, then reverses all three afterward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OtherPopup : MonoBehaviour
{

    public GameObject HelpPopup;
    // ムービー再生中の背景に使用
    public GameObject BLACK;

    #region 公式・問い合わせ等
    public void TappedOfficial()
    {
        Application.OpenURL("http://www.game.example");
    }

    public void TappedTwitter()
    {
        Application.OpenURL("https://twitter.com/official_account");
    }

    public void TappedContect()
    {
        Application.OpenURL("https://app.game.example/contact/inquiry.php?uuid=" + Me.Instance.getUuId());
    }

    public void TappedHelp()
    {
        // The target page is set on the popup's WebInformationPopup component before the popup
        // manager is asked to show it.
        HelpPopup.GetComponent<WebInformationPopup>().SetUrl("https://app.game.example/help/index.php");
        CommonPopupManager.Instance.viewHelpPopup();
    }

    /// ------------------------------------

    /**
     * ムービー再生 
     */
    private const string MOVIE_FILE_NAME = "dearmagic_fix_l.mp4";

    public void TappedMovie()
    {
        // The coroutine is started by its name string, so renaming PlayMovie makes this call find
        // nothing.
        StartCoroutine("PlayMovie");
    }

    // ムービー再生
    IEnumerator PlayMovie()
    {
        // タップ時のエフェクトを停止
        FindObjectOfType<InputManager>().GetComponent<TapEffectController>().enabled = false;

        // BLACKをアクティブにする
        BLACK.SetActive(true);

        // 縦画面を横画面に回転させる
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        // ちゃんと横画面に回転されるのに２秒くらい時間が必要
        yield return new WaitForSeconds(2);

        // PlayerPrefsに「has_not_first_access」というキーが登録されているかチェック
        if (PlayerPrefs.HasKey("has_not_first_access"))
        {
            // ムービー再生
            Handheld.PlayFullScreenMovie(
                MOVIE_FILE_NAME,
                Color.black,
                FullScreenMovieControlMode.CancelOnInput,   // ムービー停止方法をタッチにした
                FullScreenMovieScalingMode.AspectFill
                );
        }
        else
        {
            // ムービー再生
            Handheld.PlayFullScreenMovie(
                MOVIE_FILE_NAME,
                Color.black,
                FullScreenMovieControlMode.Hidden,
                FullScreenMovieScalingMode.AspectFill
                );

            // PlayerPrefsに「has_not_first_access」という文字ではない適当な値を保存
            PlayerPrefs.SetString("has_not_first_access", "1");
        }


        // ムービー再生終了を検知するための動作、特に意味はないが強制的に２秒間ムービー再生させることで
        // ムービー再生終了を検知するための仕組みを担っている
        yield return new WaitForEndOfFrame();
        // The portrait restore, backdrop hide and tap-effect re-enable all wait for these yields.
        // On the first play the controls are hidden and the key is stored, so later plays can be
        // cancelled by touch.
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(2);

        // 横画面を縦に戻す
        Screen.orientation = ScreenOrientation.Portrait;

        // BLACKを非アクティブ
        BLACK.SetActive(false);

        // タップ時のエフェクトを開始
        FindObjectOfType<InputManager>().GetComponent<TapEffectController>().enabled = true;
    }
    #endregion

    #region プライバシーポリシー等

    public void TappedKiyaku()
    {
        Application.OpenURL("https://app.game.example/help/kiyaku.php?uuid=" + Me.Instance.getUuId());
    }
    public void TappedPolicy()
    {
        Application.OpenURL("https://app.game.example/help/policy.php?uuid=" + Me.Instance.getUuId());
    }
    public void TappedLaw()
    {
        Application.OpenURL("https://app.game.example/help/law.php?uuid=" + Me.Instance.getUuId());
    }
    #endregion

    #region　TOPへ戻る

    public void TappedTop()
    {
        // Both popups are hidden before the scene load starts, and each FindObjectOfType call
        // searches the scene on its own.
        FindObjectOfType<CommonPopupManager>().hiddenOtherPopup();
        FindObjectOfType<CommonPopupManager>().hiddenGrobalMenu();
        LoadingManager.Instance.LoadLevelAnime("Top");
    }
    #endregion

    #region 権利明記

    public void TappedCredit()
    {
        Application.OpenURL("http://www.game.example/credit/");
    }
    #endregion

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
