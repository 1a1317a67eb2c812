/*
 * Drives the gacha result scene. Start loads one sprite asset bundle per result item, in order,
 * into gachaimages and places two different chibi characters; Update then sees the upflg raised by
 * GetImage and reveals the start button. Other controllers read gachaimages by result index and
 * start the card reveal and the delayed shard popup here, and OneMoreGacha10 requests another
 * ten-draw whose result is stored in UserStatusManager before the scene reloads.
 */
using UnityEngine;
using System.Collections;
using Api.V1.Entity;

public class GachaResultController : SingletonMonoBehaviour<GachaResultController> {

	[SerializeField]
	public GameObject gachagrid;
	[SerializeField]
	private GameObject gacharesult;
	public GameObject GachaResultMany;
	public GachaResult gacha10;
	private int gachaflg = 0;
	public Sprite[] gachaimages;
	public Sprite[] gachasam;
	/// <summary>
	/// Set by each bundle callback so GetImage can wait for one load before starting the next.
	/// </summary>
	private int imflg = 0;
	private int imflg2 = 0;
    /// <summary>
    /// Raised by GetImage once every image load has finished; Update consumes it once.
    /// </summary>
    private bool upflg = false;
    private bool dwflg = false;
    public GameObject StartButton;
    public GameObject AnimeEffect;
    public GameObject TateEffect;
    private CachingLoadAssetBundle cachingLoadAssetBundle = null;
    public GachaItemDetailPopup gachaItemDetailPopup;
    //メダル演出
    public GameObject KakeraCheckPopup;
    public GameObject KakeraGrid;
    public GameObject KakeraNode;
    public GameObject Hidari;
    public GameObject Migi;

    public void StartGetKakera(){
        // Skips scheduling while the shard popup is already showing.
        if (!KakeraCheckPopup.activeInHierarchy)
        {
            StartCoroutine("GetKakera");
        }

    }

    private IEnumerator GetKakera()
    {
        yield return new WaitForSeconds(3.5f);
        OpenKakeraCheckPopup();
    }

    public void CloseKakeraCheckPopup()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(KakeraCheckPopup, delegate () {
            KakeraCheckPopup.SetActive(false);
        });
    }

    public void OpenKakeraCheckPopup()
    {

        GachaResult gachaResult = SingletonMonoBehaviour<UserStatusManager>.Instance.GetGachaResults();
        Debug.Log("メダルでてる");
        SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(KakeraCheckPopup, delegate ()
        {
            // Nodes are built inside the open callback, one per item whose is_overlap is "true",
            // and each takes the sprite at that item's own index in gachaimages, so pictures line
            // up with t_item order.
            for (int i = 0; i < gachaResult.t_item.Length; i++)
            {
                if (gachaResult.t_item[i].is_overlap.Equals("true"))
                {
                    GameObject Node = Instantiate(KakeraNode) as GameObject;

                    Node.transform.SetParent(KakeraGrid.transform);
                    Node.transform.localScale = new Vector3(1, 1, 1);
                    Node.GetComponent<KakeraNode>().SetData(gachaResult.t_item[i]);
                    Node.GetComponent<KakeraNode>().ItemImage.sprite = FindObjectOfType<GachaResultController>().gachaimages[i];
                }

            }
        });

    }

    void Start () {

        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
        // Sized for at most ten result items, since GetImage writes gachaimages by result index.
        gachaimages = new Sprite[10];
        gachasam = new Sprite[10];
        GachaResult result = SingletonMonoBehaviour<UserStatusManager>.Instance.GetGachaResults();

        //キャラ画像をロード
        StartCoroutine(GetImage(result));

        //リソースロードで使わないようにする
        int cn = Random.Range(1, 8);
        // Random.Range with integers excludes the upper bound, so the left character index is 1 to
        // 7.
        AddChibiChara(cn,Hidari,1f);     

        int cn2 = RandChara(cn);
        AddChibiChara(cn2, Migi, 1f);

    }

    //ランダムなキャラ
    int RandChara(int value)
    {
        // Rerolls up to twice when the roll equals value; if all three rolls match, it steps to
        // the next index, wrapping 7 to 1, so the right character always differs from the left
        // one.
        int randval = Random.Range(1, 8);
        if (value == randval)
        {
            randval = Random.Range(1, 8);
            if (value == randval)
            {
                randval = Random.Range(1, 8);
                if (value == randval)
                {
                    switch (value)
                    {
                        case 1:
                            return 2;

                        case 2:
                            return 3;

                        case 3:
                            return 4;

                        case 4:
                            return 5;

                        case 5:
                            return 6;

                        case 6:
                            return 7;

                        case 7:
                            return 1;

                    }
                }

            }

        }

        return randval;
    }

    // 下地パネルにキャラを塗る
    void AddChibiChara(int index, GameObject obj,float scale_x)
    {
        // Uses the last asset name the bundle reports, so each character bundle is expected to
        // hold a single prefab.
        AssetBundle bundle = DataManeger.Instance.CharaAssete[index];

        string name = string.Empty;
        foreach (string val in bundle.GetAllAssetNames())
        {
            name = val;
        }

        GameObject chara = Instantiate(bundle.LoadAsset<GameObject>(name)) as GameObject;
        chara.transform.SetParent(obj.transform, false);
        chara.transform.localScale = new Vector3(1,scale_x,1);
        chara.transform.localPosition = new Vector3(0f, -250f,0f);

        bundle = null;
        Resources.UnloadUnusedAssets();
    }

    void Update()
    {
        // Checked once per frame, so the mini loader hides and the start button appears on the
        // frame after GetImage finishes.
        if (upflg)
        {
            SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
            StartButton.SetActive(true);
            upflg = false;
            dwflg = false;
        }
    }

    public void ViewGachaResultSolo()
    {
        StartButton.SetActive(false);
        // Started by name so StopStartCardView can stop it by name.
        StartCoroutine("StartCardView");
    }

    public void StopStartCardView()
    {
        StopCoroutine("StartCardView");
    }

    //ガチャ結果出現演出
    private IEnumerator StartCardView()
    {
        // AnimeEffect plays for two seconds before the result object appears;
        // GachaResultDisplayController.ContinueGrid stops this coroutine when the player skips
        // ahead.
        AnimeEffect.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        gacharesult.SetActive(true);
    }

    //キャラ画像取得（一枚ずつ）
    private IEnumerator GetImage(GachaResult results)
    {       
        // Loads one bundle at a time; because the loop waits for the callback before advancing, i
        // still holds the current index when the callback reads it.
        for (int i = 0; i < results.t_item.Length; i++)
        {
            Debug.Log("ファイルネーム" + results.t_item[i].file_name);
            cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/item/assetbundle/", results.t_item[i].file_name, DataManeger.Instance.GetAsseteVersionByName(results.t_item[i].file_name), delegate (bool isSuccess, AssetBundle bundle)
            {
                if (isSuccess && bundle != null)
                {
                    gachaimages[i] = bundle.LoadAsset<Sprite>(results.t_item[i].file_name);
                    bundle = null;
                    Destroy(bundle);
                }
                // Set after success or failure, so a failed load leaves a null sprite in that slot
                // and the loop still moves on.
                imflg = 1;
            });
            // Waits until the callback sets imflg, which it does whether or not the load succeeded.
            while (imflg != 1)
            {
                yield return 0;
            }
            imflg = 0;
        }

        upflg = true;
    }

    //ガチャ画面へ戻る
    public void ReturnGachaSceme()
    {
        // Any value other than "1" sends the player to the "NextLoading" scene instead of "Gacha".
        if (!Me.Instance.getIsTutoFinish().Equals("1"))
        {
            SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("NextLoading");
        }
        else
        {
            SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Gacha");
        }
    }

    //ガチャを引く
    public void OneMoreGacha10(string type)
    {
        // A new GachaAPI component is added on each call; a failed request changes nothing.
        var api = gameObject.AddComponent<Api.GachaAPI>();
        api.RequestGacha10(type, delegate (bool isSuccess, GachaResult _gacha)
        {
            if (isSuccess)
            {
                Debug.Log(_gacha);
                gacha10 = _gacha;
                gachaflg = 1;
                SetGachaResult(gacha10, gachaflg);
            }
        });
    }

    //ガチャ結果を格納
    public void SetGachaResult(GachaResult gacharesults, int flg)
    {
        // Flags 0 and 1 both store the result and reload the GachaResult scene, whose Start then
        // runs again with the new result; any other flag does nothing.
        if (flg == 0)
        {
            SingletonMonoBehaviour<UserStatusManager>.Instance.SetGachaResult(gacharesults);
            SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("GachaResult");
        }
        if (flg == 1)
        {
            SingletonMonoBehaviour<UserStatusManager>.Instance.SetGachaResult(gacharesults);
            SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("GachaResult");
        }
    }
}
