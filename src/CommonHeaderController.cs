/*
 * Drives the shared header as a singleton. Awake caches the master point and coin values from the
 * Me singleton and formats the coin text, and Start switches the background in the Mypage scene,
 * requests products for a limited-time balloon and enables two buttons only after the tutorial.
 * Update then refreshes the coin text and the life and experience gauges every frame while Me
 * exists. Shop and candy popups are opened through the CommonPopupManager and
 * CommonMenuPopupAdapter singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommonHeaderController : SingletonMonoBehaviour<CommonHeaderController>
{
    [SerializeField]
    private CommonHeaderBgController CommonHeaderBgController;

    [SerializeField]
    private CommonHeaderLevelImageController Lv;

    [SerializeField]
    private CommonHeaderCoinInfoController Coin;

    public GameObject LevelUpPopup;
    public GameObject ShopPopup;
    private string _CharaId;
    private string _masterPoint = "0";
    private string _coin = "0";

    public Button LoversLvBtn;
    public Button CoinBtn;
    public Image LvBg;
    public Image Gauge;

    public Button LvPlus;
    public Button CoinPlus;

    public Sprite[] LvBgImage;

    public GameObject RemainTimeBalloon;
    public Text RemainTime;

    public Image LifeGuage;
    public Image ExpGuage;
    public Text CoinText;
    public Text LastExpText;
    public Text HpLifeCount;
    public Text HpLifeLastTime;

    protected override void Awake()
    {
        base.Awake();
        init();
    }

    private void Start()
    {
        // 呼ばれるシーンによってヘッダーの背景を変える
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Mypage"))
        {
            CommonHeaderBgController.ChangeBgMypage();
        }

        GetProducts();

        EnabledBtnByIsTutorial();
    }

    void init()
    {
        initValue();
    }

    /// <summary>
    /// Public so the header can be refreshed from outside: caches the master point and coin strings
    /// from Me, then redraws the padded coin text through the coin controller.
    /// </summary>
    public void initValue()
    {

        _masterPoint = SingletonMonoBehaviour<Me>.Instance.getMasterPoint();
        _coin = SingletonMonoBehaviour<Me>.Instance.getCoin();
        SetCoin();
    }

    void Update()
    {
        if (SingletonMonoBehaviour<Me>.Instance != null)
        {
            // CoinText receives the raw coin string, separate from the padded text the coin
            // controller writes.
            CoinText.text = SingletonMonoBehaviour<Me>.Instance.getCoin();
            UpdateLifeGuage();
            UpdateExpGuage();
        }
    }

    /// <summary>
    /// The bar shows progress within the current level: with level start 100, needed 300 and
    /// current 250, fill is 150 / 200 = 0.75 and the label reads "75%". The int cast truncates, so
    /// 0.759 shows "75%".
    /// </summary>
    private void UpdateExpGuage()
    {
        float required = float.Parse(SingletonMonoBehaviour<Me>.Instance.getNeedMasterPoint()) - float.Parse(SingletonMonoBehaviour<Me>.Instance.getCurrentLevelStartMasterPoint());
        float got = float.Parse(SingletonMonoBehaviour<Me>.Instance.getMasterPoint()) - float.Parse(SingletonMonoBehaviour<Me>.Instance.getCurrentLevelStartMasterPoint());
        float remain = got / required;
        ExpGuage.fillAmount = remain;

        remain *= 100;
        LastExpText.text = ((int)remain) + "%";
    }

    private void UpdateLifeGuage()
    {
        // Life is treated as a percentage: "80" fills the gauge to 0.8. A LifePointManager must
        // exist in the scene, as it is searched for on every call to supply the recovery time
        // label.
        float life = float.Parse(SingletonMonoBehaviour<Me>.Instance.getGameLife()) / 100;
        LifeGuage.fillAmount = life;
        HpLifeCount.text = SingletonMonoBehaviour<Me>.Instance.getGameLife();
        HpLifeLastTime.text = FindObjectOfType<LifePointManager>().GetRestRecoveryTimeLabel();
    }

    // The level and jewel buttons work only once the tutorial is finished.
    private void EnabledBtnByIsTutorial()
    {
        LoversLvBtn.enabled = SingletonMonoBehaviour<Me>.Instance.isFinishTutorial();
        CoinBtn.enabled = SingletonMonoBehaviour<Me>.Instance.isFinishTutorial();
    }

    void setLvBgImage()
    {

    }

    /// <summary>
    /// Shows the current master level in the level image, then starts the level-up popup sequence.
    /// </summary>
    void SetLv()
    {
        Lv.SetLevelNumber(SingletonMonoBehaviour<Me>.Instance.getMasterLevel());
        StartCoroutine(StartLevelUp());
    }

    //レベル更新後、演出でポップアップを表示させる。
    public IEnumerator StartLevelUp()
    {

        // Shows the mini loading indicator for half a second, then hides it and opens the level-up
        // popup through CommonMenuPopupAdapter.
        bool isDownloading = true;

        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        isDownloading = false;
        yield return new WaitForSeconds(0.5f);
        while (isDownloading)
            yield return null;

        SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
        SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.ShowLevelUpPopup();
    }

    public IEnumerator FinishTutorial()
    {
        yield return null;
    }

    void setGauge()
    {

    }

    /// <summary>
    /// Raises Gauge by 0.02 every 0.01 seconds and tints it red until it reaches calGaugeAmount,
    /// which is recomputed each step, then restores the colour saved on entry; filling from 0 to
    /// 0.5 takes 25 steps.
    /// </summary>
    IEnumerator gaugeAnimation()
    {
        Color gaugeColor = Gauge.color;
        while (Gauge.fillAmount < calGaugeAmount())
        {
            Gauge.fillAmount = Gauge.fillAmount + 0.02f;
            Gauge.color = new Color(1f, 0f, 0f, 1f);
            yield return new WaitForSeconds(0.01f);

        }
        Gauge.color = gaugeColor;
    }

    void SetFreeTicket()
    {

    }

    void SetBuyTicket()
    {

    }

    void SetCoin()
    {
        Coin.SetCoinText();
    }



    /// <summary>
    /// Fraction of the way from the previous threshold to the next, from Chara.instance's point
    /// strings: past 100, next 300, current 250 gives 1 - 50 / 200 = 0.75. The strings go through
    /// int.Parse, so non-integer text throws.
    /// </summary>
    float calGaugeAmount()
    {
        float goalPoint = int.Parse(Chara.instance.getNextNecessaryPoint());
        float pastPoint = int.Parse(Chara.instance.getPastNecessaryPoint());
        float currentPoint = int.Parse(Chara.instance.getLoversPoint());

        float gap = goalPoint - pastPoint;
        float gapRemain = goalPoint - currentPoint;

        float gaugeAmount = 1 - gapRemain / gap;

        return gaugeAmount;
    }

    /// <summary>
    /// Until PlayerPrefs holds an "age" key the age confirmation opens instead of the shop; the
    /// item shop below follows the same rule.
    /// </summary>
    public void tappedShowShopCoinPopup()
    {
        if (!PlayerPrefs.HasKey("age"))
        {
            SingletonMonoBehaviour<CommonPopupManager>.Instance.viewAgeConfirm();
        }
        else
        {
            SingletonMonoBehaviour<CommonPopupManager>.Instance.viewShopCoinPopup();
        }
    }

    public void tappedShowShopItemPopup()
    {
        if(!PlayerPrefs.HasKey("age"))
        {
            SingletonMonoBehaviour<CommonPopupManager>.Instance.viewAgeConfirm();
        }
        else
        {
            SingletonMonoBehaviour<CommonPopupManager>.Instance.viewShopItemPopup();
        }
    }

    public void tappedCloseShopPopup()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.hiddenShopPopup();
    }

    public void OnClickLoversPlusBtn()
    {
        if (SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance != null)
        {
            SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.ShowUseCandyPopup();
        }
    }

    public void ToUseCandyFromHeader()
    {
    }

    /// <summary>
    /// Products are requested only after the tutorial and only in the Mypage scene. Before the
    /// tutorial the balloon is hidden; in other scenes or on a failed request it is left as it is.
    /// </summary>
    private void GetProducts()
    {
        if (SingletonMonoBehaviour<Me>.Instance.isFinishTutorial())
        {
            if (SingletonMonoBehaviour<LoadingManager>.Instance.IsMatchSceneName("Mypage"))
            {
                gameObject.AddComponent<Api.TProductAPI>().RequestAll(delegate (bool isSuccess, TProduct[] products) {
                    if (isSuccess)
                    {
                        ShowRemainTimeLimitedProduct(products);
                    }
                });
            }
        }
        else
        {
            RemainTimeBalloon.SetActive(false);
        }
    }

    /// <summary>
    /// The first product with a non-empty second_span starts the countdown; the balloon hides only
    /// if none has one.
    /// </summary>
    private void ShowRemainTimeLimitedProduct(TProduct[] products)
    {
        // An empty array changes nothing; second_span goes through int.Parse before it reaches
        // TimerText.
        for (int i = 0; i < products.Length; i++)
        {
            if (StringUtil.isNotNullOrNotEmpty(products[i].second_span))
            {
                RemainTimeBalloon.SetActive(true);
                RemainTime.GetComponent<TimerText>().StartTimer(int.Parse(products[i].second_span));
                break;
            }
            else
            {
                RemainTimeBalloon.SetActive(false);
            }
        }
    }
}
