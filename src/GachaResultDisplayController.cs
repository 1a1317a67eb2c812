/*
 * Plays the one-by-one reveal of gacha results and then switches to the grid view.
 * DisplayGachaResult walks the results held by UserStatusManager, showing each picture from
 * GachaResultController.gachaimages with its new and voice badges, and waits for Tapped to set
 * touchno before moving on. After the last item, or when ContinueGrid is called directly, the
 * reveal is torn down, shard collection starts if any item was a duplicate, and the grid is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GachaResultDisplayController : MonoBehaviour {

    private GachaResult results;
    [SerializeField]
    private GameObject gachaimage;
    [SerializeField]
    private GameObject gachatext;
    [SerializeField]
    private GameObject gachanew;
    [SerializeField]
    private GameObject thisobj;
    [SerializeField]
    private GameObject gachagrid;
    /// <summary>
    /// Set to 1 by a tap to release the wait in DisplayGachaResult, and reset to 0 after each item.
    /// </summary>
    private int touchno = 0;
    public GameObject VoiceOpen;
    bool is_overrap = false;
    public Animator Anime;
    public GameObject mahoujin;
    public GameObject MahoJinEffect;
    public GameObject ChibiCharaA;
    public GameObject ChibiCharaB;

    void OnEnable()
    {


    }

    void Start()
    {
        StartCoroutine("DisplayGachaResult");

    }

    void Update () {

    }

    public void Tapped()
    {
        // Taps count only while MahoJinEffect is active; a multi-item result advances at once,
        // while a single-item result advances after a one-second wait.
        if (MahoJinEffect.activeInHierarchy)
        {
            if (SingletonMonoBehaviour<UserStatusManager>.Instance.GetGachaResults().t_item.Length > 1)
            {
                touchno = 1;
            }
            else
            {
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine("WaitoOne");

                }
            }
        }
    }

    //1回ガチャの場合
    private IEnumerator WaitoOne()
    {
        yield return new WaitForSeconds(1.0f);
        touchno = 1;
    }

    //カード演出
    private IEnumerator DisplayGachaResult()
    {
        results = SingletonMonoBehaviour<UserStatusManager>.Instance.GetGachaResults();
        for (int i=0;i< results.t_item.Length; i++)
        {
            SoundEffectPlayer.Instance.PlayGachaItem();
            // Replays the animator's current state from normalized time 0 so each card gets the
            // same entrance.
            gameObject.GetComponent<Animator>().Play(gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0f);
            gachaimage.GetComponent<Image>().sprite = SingletonMonoBehaviour<GachaResultController>.Instance.gachaimages[i];
            if (results.t_item[i].is_overlap.Equals("false"))
            {
                gachanew.SetActive(true);   
            }
            else
            {
                gachanew.SetActive(false);
            }
            // A null is_unlimited hides VoiceOpen, as does "false"; any other value shows it.
            if(results.t_item[i].is_unlimited != null)
            {
                if (results.t_item[i].is_unlimited.Equals("false"))
                {
                    VoiceOpen.SetActive(false);
                }
                else
                {
                    VoiceOpen.SetActive(true);
                }
            }
            else
            {
                VoiceOpen.SetActive(false);
            }

            if (results.t_item[i].is_overlap.Equals("true"))
            {
                is_overrap = true;
            }
            
            //タップで次へ
            while (touchno != 1)
            {
                yield return 0;
            }
            touchno = 0;
        }
        ContinueGrid();

    }

    //カードをグリッドで表示
    public void ContinueGrid()
    {
        // Returns early if called before DisplayGachaResult has loaded the results.
        if (results == null) return;
        FindObjectOfType<GachaResultController>().StopStartCardView();
        for (int i = 0; i < results.t_item.Length; i++)
        {
            if (results.t_item[i].is_overlap.Equals("true"))
            {
                is_overrap = true;
            }
        }

        if (is_overrap)
        {
            FindObjectOfType<GachaResultController>().StartGetKakera();
        }

        print("ContinueGrid :: ");
        StopCoroutine("DisplayGachaResult");
        gameObject.GetComponent<Animator>().speed = 0;
        gameObject.GetComponent<Animator>().enabled = false;
        Anime.enabled = false;
        mahoujin.SetActive(false);
        MahoJinEffect.SetActive(false);
        ChibiCharaA.SetActive(false);
        ChibiCharaB.SetActive(false);
        thisobj.SetActive(false);
        gachagrid.SetActive(true);
        // Disabling this object also stops any coroutine still running on it.
        gameObject.SetActive(false);
    }
}
