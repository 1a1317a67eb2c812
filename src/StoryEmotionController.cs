/*
 * Places emotion marks over story characters: one centred mark when only one character is named,
 * or a left and a right mark when a second character id is given. SettingEmotion(TStory) forwards
 * a record's fields to the string overload. That overload hides every mark, resets the three image
 * transforms and parses both emotion ids. It then takes a sprite, an emoflg Animator value and a
 * hard-coded container position from each emotion id, the first character of the matching
 * character id and, for the centred mark only, the zoom flag. EraseEmotion only hides the marks,
 * and ChangeHeight re-anchors this component's own RectTransform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The six GameObject references are assigned in the inspector and read with GetComponent at each
/// use. The containers need a RectTransform, and each image object needs a RectTransform, an
/// Animator and an Image. A reference or component that is missing makes SettingEmotion fail at the
/// step that reads it, partway through placing the marks.
/// </summary>
public class StoryEmotionController : MonoBehaviour
{
    //エモーションたち
    [SerializeField] private GameObject EmotionCenter;//汗あせのオブジェクト :センター
    /// <summary>
    /// The image objects have their rotation, pivot and position reset at the start of every
    /// SettingEmotion call, while the per-character placement is written only to the containers.
    /// SettingEmotion activates a container and its image together, and EraseEmotion deactivates
    /// both.
    /// </summary>
    [SerializeField] private GameObject CenterImage;//汗あせの絵画像 :センター
    [SerializeField] private GameObject EmotionRight;//汗あせのオブジェクト :右
    [SerializeField] private GameObject RightImage;//汗あせの絵画像 :右
    /// <summary>
    /// The right and left containers are used only when a non-empty second character id is given,
    /// and that path scales both to 0.8. The one-character path sets the centre container back to
    /// scale 1 instead.
    /// </summary>
    [SerializeField] private GameObject EmotionLeft;//汗あせのオブジェクト :左
    [SerializeField] private GameObject LeftImage;//汗あせの絵画像 :左


    //エモーションたち //セリフが中央にいる人物について
    [SerializeField] private Sprite ase;//0-1 汗1
    /// <summary>
    /// Emotion ids 1 to 10 pick these ten sprites in declaration order, from ase for 1 to yorokobi
    /// for 10. The same order holds in the centre, left and right switches, and the same id is
    /// written to that image's Animator as emoflg.
    /// </summary>
    [SerializeField] private Sprite ase2;//0-2 汗2
    [SerializeField] private Sprite gaan;//0-3 ガーン
    [SerializeField] private Sprite ikari;//0-4 怒り
    [SerializeField] private Sprite hatena;//0-5 ハテナ
    [SerializeField] private Sprite bikkuri;//0-6 ビックリ
    [SerializeField] private Sprite shikouchuu;//0-7 思考中
    [SerializeField] private Sprite funsu;//0-8 ふんす
    [SerializeField] private Sprite raku;//0-9 らく
    [SerializeField] private Sprite yorokobi;//0-10 よろこび

    //エモーションポジション
    private const string PosRight = "1";//右
    /// <summary>
    /// ChangeHeight tests its argument against PosRight ("1") for the bottom-anchored placement,
    /// and its other branches test the literals "2" and "3". Passing PoLeft ("2") therefore selects
    /// the top-anchored placement, and passing PosCenter ("0") changes nothing.
    /// </summary>
    private const string PosCenter = "0";//中
    private const string PoLeft = "2";//左

    //エモーション番号
    private const string emotion_type1 = "1";//0-1 汗1
    private const string emotion_type2 = "2";//0-2 汗2
    private const string emotion_type3 = "3";//0-3 ガーン
    private const string emotion_type4 = "4";//0-4 怒り
    private const string emotion_type5 = "5";//0-5 ハテナ
    private const string emotion_type6 = "6";//0-6 ビックリ
    private const string emotion_type7 = "7";//0-7 思考中
    private const string emotion_type8 = "8";//0-8 ふんす
    private const string emotion_type9 = "9";//0-9 らく
    private const string emotion_type10 = "10";//0-10 よろこび


    //使う変数たち
    private bool switchflg = false;//エモーションがどの画像に入れ替えるかを判断するフラグ

    private string CurrentId = "0";


    //エモーションの指定
    public void SettingEmotion(TStory story)
    {
        // The second character id is written between ## markers before anything else runs. String
        // concatenation turns null into an empty string, so a missing chara2 shows as #### in the
        // log while the overload still receives null.
        Debug.Log("エモーションきてるよセンター :: story.chara2 :: ##" + story.chara2 + "##");

        // The two emotion ids, both character ids and the zoom flag are forwarded unchanged. The
        // overload picks the layout from chara2 alone, so a record whose chara2 is null or empty
        // gets a single centred mark even when its second emotion id is set.
        this.SettingEmotion(story.story_chara1_emotion_id, story.story_chara2_emotion_id, story.chara, story.chara2, story.zoom);
    }


    //指定の削除
    public void EraseEmotion()
    {
        //エモーションを非表示に
        EmotionCenter.SetActive(false);
        // Together with the centre line above, the container and image of each position are
        // switched off. Rotation, pivot, positions, scales, sprites and emoflg values stay as they
        // were, and the next SettingEmotion call resets the image transforms itself before showing
        // anything.
        EmotionRight.SetActive(false);
        EmotionLeft.SetActive(false);
        CenterImage.SetActive(false);
        RightImage.SetActive(false);
        LeftImage.SetActive(false);
    }

    //エモーションの指定
    public void SettingEmotion(string story_chara1_emotion_id, string story_chara2_emotion_id, string chara, string chara_2_, string zoom)
    {
        // Everything after the hide-and-reset block depends on its inputs having the right shape.
        // Both ids must parse as integers, and zoom is compared with "1" in some branches. chara,
        // and chara2 in the two-mark layout, need at least one character whenever their emotion id
        // is 1 to 10, because only those cases call Substring on them.
        Debug.Log("エモーションきてるよ");

        string chara2 = string.Empty;
        // From the null check onward, chara2 is a local working copy of the parameter, and it is
        // the only value the layout test further down reads.
        chara2 = chara_2_;

        
        Debug.Log("エモーションきてるよセンター :: story_chara1_emotion_id :: " + story_chara1_emotion_id);
        Debug.Log("エモーションきてるよセンター :: story_chara2_emotion_id :: " + story_chara2_emotion_id);
        Debug.Log("エモーションきてるよセンター :: chara :: " + chara);
        // Null becomes an empty string here so that the Equals(string.Empty) test further down can
        // choose between the layouts without throwing. For example, a TStory with no second
        // character reaches the centred branch.
        if (chara2 == null)
        {
            Debug.Log("エモーションきてるよセンター :: chara2 IS NULL :: ");
            chara2 = string.Empty;
        }
        else
        {
            chara2 += string.Empty;
        }
        // zoom is only logged at this point and is not checked for null. It is read later only in
        // the one-character layout, through zoom.Equals("1") inside particular character branches.
        // A null zoom therefore throws only when such a branch is reached, for example emotion 1
        // with a chara starting with "1".
        Debug.Log("エモーションきてるよセンター :: zoom :: " + zoom);


        //いったんエモーション消す
        //エモーションを非表示に
        EmotionCenter.SetActive(false);
        // All six objects are hidden before any decision, so a mark from an earlier call never
        // survives into the new one. After a two-character call, a one-character call shows only
        // the centre mark because left and right were switched off here. The hiding also takes
        // effect when the method returns early for two "0" ids.
        EmotionRight.SetActive(false);
        EmotionLeft.SetActive(false);
        CenterImage.SetActive(false);
        RightImage.SetActive(false);
        LeftImage.SetActive(false);

        //回転もとにしとく
        CenterImage.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
        // The centre image's rotation goes back to zero and its pivot to the lower-left corner
        // (0,0) on every call, before the early return. Whatever an earlier animation left in
        // these values therefore does not shift where the next mark appears.
        CenterImage.GetComponent<RectTransform>().pivot = new Vector2(0,0);//アニメーションが回らないやつ

        RightImage.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
        // The right image gets the same reset. All three images are reset identically, so between
        // layouts only their containers' positions differ.
        RightImage.GetComponent<RectTransform>().pivot = new Vector2(0, 0);//アニメーションが回らないやつ

        LeftImage.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
        // The left image gets the same reset. Pivot and anchoredPosition work together: with pivot
        // (0,0), the anchoredPosition set below places the image's lower-left corner rather than
        // its centre.
        LeftImage.GetComponent<RectTransform>().pivot = new Vector2(0, 0);//アニメーションが回らないやつ


        //アニメーションの座標
        CenterImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-63, 0);
        // All three images get the same offset, 63 units left of their anchor reference and 0
        // vertically. The character-specific placement below then touches only the containers,
        // never the images.
        RightImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-63, 0);
        LeftImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-63, 0);


        //まず2つとも0なら終わり
        if (story_chara1_emotion_id.Equals("0") && story_chara2_emotion_id.Equals("0"))
        {
            // The method returns with everything hidden only when both ids are exactly "0".
            // Strings such as "00" or " 0" fail this test, parse to 0 below and fall into the
            // default cases, which also show nothing. A null id throws here, because Equals is
            // called on it.
            return;
        }


        // From here on at least one id differs from "0". A pair like ("0","4") with an empty
        // chara2 still shows nothing, because the one-character layout reads only the first id and
        // 0 falls to its default case.
        Debug.Log("エモーションきてるよ2");
        //絵柄の取得
        int chara1_emo_id = int.Parse(story_chara1_emotion_id);
        Debug.Log("エモーションきてるよ3");
        // Both ids are parsed before the layout is chosen. A non-numeric second id such as "a"
        // therefore throws FormatException even in the one-character layout that never uses it,
        // and a value beyond the int range throws OverflowException. In either case the marks stay
        // hidden from the reset above.
        int chara2_emo_id = int.Parse(story_chara2_emotion_id);
        Debug.Log("エモーションきてるよ4");


        // An empty chara2 selects the single centred mark, driven by the first id and chara. Any
        // non-empty chara2 selects the two-mark layout, even one whose first character matches
        // none of the checks there.
        if (chara2.Equals(string.Empty))
        {
            //1人の時
            //大きさを元に戻す
            this.EmotionCenter.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            // The centre container goes back to scale 1 on every one-character call. The
            // two-character branch changes only the left and right containers, setting both to
            // 0.8.
            Debug.Log("エモーションきてるよセンター" + chara1_emo_id);




            // switchflg is a field, so without this reset it would keep a true from the previous
            // call. That stale value would suppress the fallback position at the end of each case
            // even when none of this call's character checks matched.
            this.switchflg = false;
            // Ids 1 to 10 each choose a sprite, an emoflg value equal to the id, and a table of
            // container positions. Any other parsed value, including 0 and negatives, lands in
            // default and leaves the centre mark hidden. Within a case the checks are separate ifs
            // rather than else-ifs, so a later match overwrites an earlier one.
            switch (chara1_emo_id)
            {
                case 1:

                    // Only the first character of chara is compared (the "10" row, checked last,
                    // takes the whole id), so ids such as "1", "12" and "1x" all get the same row
                    // of positions. chara must hold at least one
                    // character: Substring(0, 1) on an empty string throws
                    // ArgumentOutOfRangeException, and on null it throws NullReferenceException.
                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        // A chara starting with "9" gets (172,635) in all ten emotion cases of
                        // this layout, with no zoom variant. For example, chara "9" with emotion 6
                        // lands on the same point as with emotion 1.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        // This "1" branch also catches "10" and any other id starting with "1".
                        // Because "10" is moved again by its own check at the end, only ids like
                        // "1" or "11" keep this point.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(178, 638);
                        if(zoom.Equals("1")){
                            // Only a zoom of exactly "1" replaces the unzoomed point. Chara "1"
                            // with zoom "1" ends at (111,611), while zoom "0" or any other text
                            // leaves it at (178,638). No other branch of case 1 reads zoom.
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(111, 611);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(108, 709);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(107, 607);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, 669);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(123, 584);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(122, 526);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(118, 675);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(146, 659);
                        this.switchflg = true;
                    }
                    // This check comes after the "1" branch, so it wins for "10". With zoom "1"
                    // the container moves to (178,638), then (111,611), and finally to (101,632)
                    // here, so zoom has no effect on "10" in this case.
                    if (chara.Equals("10"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(101, 632);
                        this.switchflg = true;
                    }
                    // This is the fallback when no check set the flag, for example chara "0" or
                    // "A". The mark still shows, at (167,831). An empty chara never gets this far
                    // because the first Substring call throws.
                    if (!this.switchflg)
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 831);
                    }
                    // The container and image are activated before the Animator calls that follow,
                    // so those calls act on an active object, and the mark becomes visible in the
                    // same call that places it.
                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg receives the emotion id, 1 in this case. Each of the ten cases writes
                    // its own id here, in the centred layout and in both sides of the two-mark
                    // layout.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 1);
                    this.CenterImage.GetComponent<Image>().sprite = this.ase;
                    // Calling Play with the hash of the state now running on layer 0 and
                    // normalized time 0 restarts that state from its beginning. A mark shown again
                    // on the next line therefore replays its animation from the start instead of
                    // resuming mid-way.
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 2:
                    // Case 2 adds zoom variants for characters starting with "1", "2", "4" and
                    // "7". The log lines inside report which branch ran and the zoom value it saw.
                    Debug.Log("エモーション case 2");
                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(163, 726);
                        Debug.Log("エモーション case 2 1n");
                        Debug.Log("エモーション case 2 1n zoom :: " + zoom);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" moves chara "1" right, from (163,726) to (198,726), at the
                            // same height.
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(198, 726);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(136, 739);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" shifts chara "2" from (136,739) to (152,743).
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(152, 743);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(195, 664);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(135, 721);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" shifts chara "4" from (135,721) to (155,721), keeping the
                            // height.
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(155, 721);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(176, 640);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(187, 582);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(160, 722);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" shifts chara "7" from (160,722) to (199,727).
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(199, 727);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(191, 741);
                        this.switchflg = true;
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" ends at (135,721), the unzoomed "4" point, whatever zoom
                        // holds. It overwrites both the "1" point and its zoom variant set earlier
                        // in this case.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(135, 721);
                        this.switchflg = true;
                    }
                    if (!this.switchflg)
                    {
                        // This is the same (167,831) fallback as in case 1, used for example for
                        // chara "0".
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 831);
                    }
                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg 2 goes with sprite ase2. Activation before it and the restart after
                    // it follow the same order as in every other case.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 2);
                    this.CenterImage.GetComponent<Image>().sprite = this.ase2;
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 3:
                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        // In case 3 only the "1" branch has a zoom variant: (167,656) becomes
                        // (114,643) when zoom is "1".
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 656);
                        if(zoom.Equals("1")){
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(114, 643);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(91, 703);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(107, 593);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(91, 683);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(97, 582);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 529);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(110, 687);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(126, 649);
                        this.switchflg = true;
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" gets (91,622), overwriting whichever "1" point was set
                        // earlier in this case.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(91, 622);
                        this.switchflg = true;
                    }
                    if (!this.switchflg)
                    {
                        // The (167,831) fallback applies when no first-character check matched.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 831);
                    }
                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg 3 goes with sprite gaan.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 3);
                    this.CenterImage.GetComponent<Image>().sprite = this.gaan;
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 4:

                    // Case 4 sets the (167,831) fallback point at the start as well as at the end.
                    // Both assignments hold the same value, so a chara that matches nothing ends
                    // there either way.
                    this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 831);


                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(158, 712);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" moves chara "1" from (158,712) to (222,712). Case 4 has
                            // zoom variants only for "1" and "3".
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(222, 712);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(193, 725);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(168, 674);
                        if(zoom.Equals("1")){
                            // Zoom "1" moves chara "3" from (168,674) to (193,690).
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(193, 690);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4") ||
                         chara.Equals("10"))
                    {
                        // Here "10" shares the "4" point and is tested after the "1" branch. Chara
                        // "10" with zoom "1" passes through (158,712) and (222,712) before ending
                        // at (187,694).
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(187, 694);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(191, 636);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(217, 562);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(213, 703);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(235, 690);
                        this.switchflg = true;
                    }
                    if (!this.switchflg)
                    {
                        // This fallback repeats the value written at the top of the case, so the
                        // outcome does not depend on which of the two assignments runs last.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 831);
                    }
                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg 4 goes with sprite ikari.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 4);
                    this.CenterImage.GetComponent<Image>().sprite = this.ikari;
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 5:
                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        // Case 5 has no zoom variants, so zoom is never read in it. Chara "1"
                        // lands at (162,706) unless it is "10".
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(162, 706);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(114, 743);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(127, 675);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(104, 721);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(148, 636);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(143, 589);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7") ||
                         chara.Substring(0, 1).Equals("8"))
                    {
                        // Characters starting with "7" or "8" share (172,709) in this case.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 709);
                        this.switchflg = true;
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" overwrites the "1" point with (104,721), the same point as
                        // "4" uses.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(104, 721);
                        this.switchflg = true;
                    }
                    if (!this.switchflg)
                    {
                        // The (167,831) fallback applies here, as in most cases.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 831);
                    }
                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg 5 goes with sprite hatena.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 5);
                    this.CenterImage.GetComponent<Image>().sprite = this.hatena;
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 6:

                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        // In case 6 the "1" branch has no zoom variant and gives (196,768).
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(196, 768);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(171, 766);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(174, 704);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(144, 762);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 676);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(207, 605);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(202, 768);
                        if (zoom.Equals("1"))
                        {
                            // Only "7" has a zoom variant in case 6. Zoom "1" changes (202,768) to
                            // (196,768), which is the "1" point, and the "8" point below equals
                            // the unzoomed "7" point.
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(196, 768);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(202, 768);
                        this.switchflg = true;
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" moves from the "1" point to (175,718).
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, 718);
                        this.switchflg = true;
                    }
                    if (!this.switchflg)
                    {
                        // The (167,831) fallback applies when no check matched.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 831);
                    }

                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg 6 goes with sprite bikkuri.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 6);
                    this.CenterImage.GetComponent<Image>().sprite = this.bikkuri;
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 7:

                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        // Case 7 reads zoom only for "4" and "5". Chara "1" gets (151,714), and
                        // "10" later replaces that point.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(151, 714);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(130, 731);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(151, 657);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(137, 707);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" moves chara "4" from (137,707) to (121,686).
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(121, 686);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(108, 641);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" moves chara "5" from (108,641) to (129,647).
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(129, 647);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(133, 573);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7") ||
                         chara.Substring(0, 1).Equals("8"))
                    {
                        // Characters starting with "7" or "8" share (156,712) in this case.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(156, 712);
                        this.switchflg = true;
                    }
                    if (chara.Equals("10"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(130, 689);
                        this.switchflg = true;
                    }
                    if (!this.switchflg)
                    {
                        // Case 7 falls back to (196,810) rather than the (167,831) used by most
                        // other cases when no check matched.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(196, 810);
                    }
                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg 7 goes with sprite shikouchuu.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 7);
                    this.CenterImage.GetComponent<Image>().sprite = this.shikouchuu;
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 8:
                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        // In case 8, chara "1" gets (196,768), the same point as in case 6.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(196, 768);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(191, 776);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(157, 739);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(136, 775);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" moves chara "4" from (136,775) to (156,793). This is the
                            // only zoom variant in case 8.
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(156, 793);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(177, 696);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(213, 623);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7") ||
                        chara.Substring(0, 1).Equals("8"))
                    {
                        // Characters starting with "7" or "8" share (226,765) in this case.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(226, 765);
                        this.switchflg = true;
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" replaces the "1" point with (184,729).
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(184, 729);
                        this.switchflg = true;
                    }
                    if (!this.switchflg)
                    {
                        // The (167,831) fallback applies when no check matched.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 831);
                    }
                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg 8 goes with sprite funsu.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 8);
                    this.CenterImage.GetComponent<Image>().sprite = this.funsu;
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 9:

                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }

                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        // In case 9, chara "1" gets (175,723), with no zoom variant.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(175, 723);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(126, 740);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(169, 664);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(116, 714);
                        if(zoom.Equals("1")){
                            // Zoom "1" moves chara "4" from (116,714) to (137,722).
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(137, 722);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(125, 640);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" moves chara "5" from (125,640) to (148,650). Case 9 has
                            // zoom variants only for "4" and "5".
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(148, 650);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(151, 596);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(146, 713);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(187, 733);
                        this.switchflg = true;
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" replaces the "1" point with (155,688).
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(155, 688);
                        this.switchflg = true;
                    }
                    if (!this.switchflg)
                    {
                        // Case 9 falls back to (167,785), lower than the (167,831) used by most
                        // other cases.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 785);
                    }
                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg 9 goes with sprite raku.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 9);
                    this.CenterImage.GetComponent<Image>().sprite = this.raku;
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 10:
                    if (chara.Substring(0, 1).Equals("9"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 635);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        // In case 10, chara "1" gets (154,727). This case has zoom variants for
                        // "3", "6", "7" and "8".
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(154, 727);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(111, 749);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(125, 688);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" moves chara "3" from (125,688) to (107,670).
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(107, 670);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(98, 699);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, 617);
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(121, 577);
                        if (zoom.Equals("1"))
                        {
                            // Zoom "1" moves chara "6" from (121,577) to (139,583).
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(139, 583);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(129, 736);
                        if(zoom.Equals("1")){
                            // Zoom "1" moves chara "7" from (129,736) to (159,705).
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(159,705  );
                        }
                        this.switchflg = true;
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(159, 736);
                        if(zoom.Equals("1")){
                            // Zoom "1" changes only the height for chara "8": x stays 159 and y
                            // goes from 736 to 711.
                            this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(159, 711);
                        }
                        this.switchflg = true;
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" replaces the "1" point with (144,664).
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(144, 664);
                        this.switchflg = true;
                    }
                    if (!this.switchflg)
                    {
                        // The (167,831) fallback applies when no check matched.
                        this.EmotionCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 831);
                    }
                    this.EmotionCenter.SetActive(true);
                    this.CenterImage.SetActive(true);
                    // emoflg 10 goes with sprite yorokobi.
                    this.CenterImage.GetComponent<Animator>().SetInteger("emoflg", 10);
                    this.CenterImage.GetComponent<Image>().sprite = this.yorokobi;
                    this.CenterImage.GetComponent<Animator>().Play(this.CenterImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                // Ids outside 1 to 10 reach this case. The centre mark stays hidden from the reset
                // at the top, and chara and zoom are never read.
                default:
                    break;
            }


        }
        else
        {
            //2人の時


            //大きさを元に戻す
            this.EmotionLeft.GetComponent<RectTransform>().localScale = new Vector2(0.8f, 0.8f);
            // Both side containers get scale 0.8 even when one side's id turns out to be 0 and
            // that mark stays hidden.
            this.EmotionRight.GetComponent<RectTransform>().localScale = new Vector2(0.8f, 0.8f);
            // From here the left and right marks are placed one after the other. zoom and
            // switchflg are not read anywhere in this layout.
            Debug.Log("エモーションきてるよ左右");


            // The left mark follows the first emotion id and chara, and the right mark follows the
            // second id and chara2. Each side is decided on its own, so ("0","3") shows only a
            // right mark and ("3","0") only a left mark.
            switch (chara1_emo_id)
            {
                case 1:
                    // Every left case starts from (167,515) and keeps it when no check matches,
                    // for example chara "9" or "0". There is no separate fallback step on this
                    // side.
                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    // As in the centre layout, only the first character of chara is compared (but
                    // for "10"), and
                    // an empty chara throws at Substring.
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        // In left case 1, chara "1" moves to (167,580). Chara "10" passes through
                        // this point first and is then overwritten by its own check.
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 580);
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(99, 653);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(110, 460);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(92, 622);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, 442);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(107, 397);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(103, 697);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(126, 693);
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" ends at (99,611) in this case.
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(99, 611);
                    }


                    // Activation, emoflg 1, sprite ase and the restart from time 0 follow the same
                    // order as in the centred layout, acting on the left container and image.
                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 1);
                    this.LeftImage.GetComponent<Image>().sprite = this.ase;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 2:

                    // Left case 2 has no "1" check, so chara "1" or "12" keeps (167,515) while
                    // "10" still gets (143,650). Left cases 3, 4, 5, 7 and 9 behave the same way.
                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(133, 686);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(178, 532);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(124, 672);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(155, 477);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(157, 442);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(156, 759);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(160, 772);
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" gets (143,650) in this case.
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(143, 650);
                    }

                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    // emoflg 2 goes with sprite ase2 on the left image.
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 2);
                    this.LeftImage.GetComponent<Image>().sprite = this.ase2;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 3:

                    // Left case 3 keeps (167,515) for a chara starting with "1" other than "10",
                    // or "9", or any other unmatched value.
                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(75, 646);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(97, 452);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(104, 609);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, 435);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(90, 392);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, 694);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(126, 694);
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" gets (90,595), its only override in this case.
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(90, 595);
                    }


                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    // emoflg 3 goes with sprite gaan on the left image.
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 3);
                    this.LeftImage.GetComponent<Image>().sprite = this.gaan;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 4:
                    // In left case 4 most points sit further right than in the other cases, for
                    // example "2" at (178,669) and "5" at (190,451).
                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(178, 669);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(174, 524);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(176, 628);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(190, 451);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(199, 392);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(197, 738);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(210, 722);
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" gets (191,626), since left case 4 has no "1" check to pass
                        // through first.
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(191, 626);
                    }


                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    // emoflg 4 goes with sprite ikari on the left image.
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 4);
                    this.LeftImage.GetComponent<Image>().sprite = this.ikari;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 5:
                    // Left case 5 keeps the (167,515) start for unmatched ids. Its "2" to "8"
                    // checks each move the mark to a point of their own.
                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(113, 671);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(112, 532);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(103, 659);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(127, 460);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(114, 442);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        // Chara "7" gets (144,725) here, and "8" gets (136,739) just below it.
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(144, 725);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(136, 739);
                    }
                    if (chara.Equals("10"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, 654);
                    }


                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    // emoflg 5 goes with sprite hatena on the left image.
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 5);
                    this.LeftImage.GetComponent<Image>().sprite = this.hatena;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 6:

                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    // Left case 6 does check "1": chara "1" moves to (206,642), and "10" later
                    // overwrites that with (153,685).
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(206, 642);
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(166, 713);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(162, 569);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(137, 708);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(154, 514);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(166, 463);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(182, 781);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(184, 784);
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" ends at (153,685).
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(153, 685);
                    }

                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    // emoflg 6 goes with sprite bikkuri on the left image.
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 6);
                    this.LeftImage.GetComponent<Image>().sprite = this.bikkuri;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 7:

                    // Left case 7 has no "1" check, so only "10" leaves the start point among ids
                    // beginning with "1".
                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(120, 658);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(132, 512);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(101, 637);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, 481);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(121, 414);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(137, 731);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(128, 747);
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" gets (97,663).
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(97, 663);
                    }


                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    // emoflg 7 goes with sprite shikouchuu on the left image.
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 7);
                    this.LeftImage.GetComponent<Image>().sprite = this.shikouchuu;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 8:
                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    // Left case 8 checks "1": chara "1" moves to (203,662), and "10" later
                    // overwrites that with (169,706).
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(203, 662);
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(183, 721);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(190, 574);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(148, 722);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(168, 535);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(188, 471);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(193, 792);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(179, 810);
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" ends at (169,706).
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(169, 706);
                    }


                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    // emoflg 8 goes with sprite funsu on the left image.
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 8);
                    this.LeftImage.GetComponent<Image>().sprite = this.funsu;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 9:
                    // Left case 9 has no "1" check, so chara "1" or "11" keeps (167,515).
                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(119, 671);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(152, 515);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(112, 644);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(118, 469);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(145, 439);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(150, 755);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(153, 747);
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" gets (131,651).
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(131, 651);
                    }


                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    // emoflg 9 goes with sprite raku on the left image.
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 9);
                    this.LeftImage.GetComponent<Image>().sprite = this.raku;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 10:
                    this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);

                    // Left case 10 checks "1" but assigns (167,515), the start point set just
                    // above. Chara "1" and a chara matching nothing therefore land together, while
                    // "10" still moves to (111,606).
                    if (chara.Substring(0, 1).Equals("1"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);
                    }
                    if (chara.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, 660);
                    }
                    if (chara.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(116, 516);
                    }
                    if (chara.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(83, 646);
                    }
                    if (chara.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(92, 458);
                    }
                    if (chara.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, 442);
                    }
                    if (chara.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(106, 749);
                    }
                    if (chara.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(128, 724);
                    }
                    if (chara.Equals("10"))
                    {
                        // Chara "10" ends at (111,606).
                        this.EmotionLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(111, 606);
                    }


                    this.EmotionLeft.SetActive(true);
                    this.LeftImage.SetActive(true);
                    // emoflg 10 goes with sprite yorokobi on the left image.
                    this.LeftImage.GetComponent<Animator>().SetInteger("emoflg", 10);
                    this.LeftImage.GetComponent<Image>().sprite = this.yorokobi;
                    this.LeftImage.GetComponent<Animator>().Play(this.LeftImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                // A first id outside 1 to 10 leaves the left mark hidden. The right side is still
                // placed by the switch that follows.
                default:
                    break;
            }


            // This switch runs only after the left switch finishes. If chara is empty and the
            // first id is 1 to 10, the left Substring call has already thrown and no right mark is
            // shown.
            switch (chara2_emo_id)
            {
                case 1:
                    // Every right case starts from (167,531), 16 units above the left start of
                    // (167,515), and keeps it when chara2 matches none of the checks.
                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // Every right case has a "1" check. Here it sets (167,515), and chara2
                        // "10" then moves on to (99,611).
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 515);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        // In right case 1 the points for "2" through "10" are identical to those
                        // in left case 1, for example "2" at (99,653) on both sides. Only "1" and
                        // the start point differ.
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(99, 653);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(110, 460);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(92, 622);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, 442);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(107, 397);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(103, 697);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(126, 693);
                    }
                    if (chara2.Equals("10"))
                    {
                        // Chara2 "10" gets (99,611), overwriting the "1" point above.
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(99, 611);
                    }


                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 1 goes with sprite ase on the right image, followed by the same
                    // restart from time 0.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 1);
                    this.RightImage.GetComponent<Image>().sprite = this.ase;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 2:
                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // In right case 2, chara2 "1" gets (172,653). Left case 2 has no such
                        // check.
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 653);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(133, 686);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        // Chara2 "3" gets (144,488) here, while left case 2 uses (178,532) for
                        // "3", so the two sides are not mirror copies in every case.
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(144, 488);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(124, 672);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(155, 477);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(157, 442);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(156, 759);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(160, 772);
                    }
                    if (chara2.Equals("10"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(143, 650);
                    }

                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 2 goes with sprite ase2 on the right image.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 2);
                    this.RightImage.GetComponent<Image>().sprite = this.ase2;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 3:
                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // In right case 3, chara2 "1" gets (172,653), the same point as in right
                        // case 2.
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 653);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(75, 646);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(97, 452);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(104, 609);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, 435);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(90, 392);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, 694);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(126, 694);
                    }
                    if (chara2.Equals("10"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(90, 595);
                    }


                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 3 goes with sprite gaan on the right image.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 3);
                    this.RightImage.GetComponent<Image>().sprite = this.gaan;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 4:
                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // In right case 4, chara2 "1" gets (179,623), and "10" later replaces it
                        // with (191,626).
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(179, 623);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(178, 669);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(174, 524);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(176, 628);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(190, 451);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(199, 392);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(197, 738);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(210, 722);
                    }
                    if (chara2.Equals("10"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(191, 626);
                    }


                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 4 goes with sprite ikari on the right image.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 4);
                    this.RightImage.GetComponent<Image>().sprite = this.ikari;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 5:
                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // In right case 5, chara2 "1" gets (129,610), and "10" later replaces it
                        // with (109,654).
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(129, 610);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(113, 671);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(112, 532);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(103, 659);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(127, 460);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(114, 442);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(144, 725);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(136, 739);
                    }
                    if (chara2.Equals("10"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, 654);
                    }


                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 5 goes with sprite hatena on the right image.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 5);
                    this.RightImage.GetComponent<Image>().sprite = this.hatena;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 6:
                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // In right case 6, chara2 "1" gets (206,642), the same point as left case
                        // 6 gives chara "1".
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(206, 642);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(166, 713);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(162, 569);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(137, 708);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(154, 514);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(166, 463);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(182, 781);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(184, 784);
                    }
                    if (chara2.Equals("10"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(153, 685);
                    }

                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 6 goes with sprite bikkuri on the right image.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 6);
                    this.RightImage.GetComponent<Image>().sprite = this.bikkuri;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 7:

                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // In right case 7, chara2 "1" gets (136,634), and "10" later replaces it
                        // with (97,663).
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(136, 634);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(120, 658);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(132, 512);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(101, 637);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, 481);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(121, 414);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(137, 731);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(128, 747);
                    }
                    if (chara2.Equals("10"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(97, 663);
                    }


                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 7 goes with sprite shikouchuu on the right image.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 7);
                    this.RightImage.GetComponent<Image>().sprite = this.shikouchuu;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 8:
                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // In right case 8, chara2 "1" gets (203,662), matching left case 8.
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(203, 662);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(183, 721);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(190, 574);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(148, 722);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(168, 535);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(188, 471);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(193, 792);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(179, 810);
                    }
                    if (chara2.Equals("10"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(169, 706);
                    }


                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 8 goes with sprite funsu on the right image.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 8);
                    this.RightImage.GetComponent<Image>().sprite = this.funsu;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 9:

                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // In right case 9, chara2 "1" gets (146,626), and "10" later replaces it
                        // with (131,651).
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(146, 626);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(119, 671);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(152, 515);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(112, 644);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(118, 469);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(145, 439);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(150, 755);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(153, 747);
                    }
                    if (chara2.Equals("10"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(131, 651);
                    }


                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 9 goes with sprite raku on the right image.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 9);
                    this.RightImage.GetComponent<Image>().sprite = this.raku;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                case 10:
                    this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(167, 531);

                    if (chara2.Substring(0, 1).Equals("1"))
                    {
                        // In right case 10, chara2 "1" gets (172,653). Left case 10 instead leaves
                        // chara "1" at its start point.
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(172, 653);
                    }
                    if (chara2.Substring(0, 1).Equals("2"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, 660);
                    }
                    if (chara2.Substring(0, 1).Equals("3"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(116, 516);
                    }
                    if (chara2.Substring(0, 1).Equals("4"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(83, 646);
                    }
                    if (chara2.Substring(0, 1).Equals("5"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(92, 458);
                    }
                    if (chara2.Substring(0, 1).Equals("6"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(109, 442);
                    }
                    if (chara2.Substring(0, 1).Equals("7"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(106, 749);
                    }
                    if (chara2.Substring(0, 1).Equals("8"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(128, 724);
                    }
                    if (chara2.Equals("10"))
                    {
                        this.EmotionRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(111, 606);
                    }


                    this.EmotionRight.SetActive(true);
                    this.RightImage.SetActive(true);
                    // emoflg 10 goes with sprite yorokobi on the right image.
                    this.RightImage.GetComponent<Animator>().SetInteger("emoflg", 10);
                    this.RightImage.GetComponent<Image>().sprite = this.yorokobi;
                    this.RightImage.GetComponent<Animator>().Play(this.RightImage.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash, 0, 0);
                    break;
                // A second id outside 1 to 10, including 0, leaves the right mark hidden while the
                // left mark may still show.
                default:
                    break;
            }
        }
    }

    //16:9対応 上下の位置変更
    public void ChangeHeight(string pos)
    {
        // pos is compared with Equals, so a null pos throws. The three checks are separate ifs,
        // but because "1", "2" and "3" differ, at most one applies. Any other value, such as "0",
        // leaves this object's RectTransform unchanged.
        if (pos.Equals(PosRight))
        {
            // ///////////　（右ページ）
            this.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);// 0.5f , 0 全然変わらない
            // Min and max anchors are the same point, the bottom centre of the parent. The object
            // therefore keeps its own size and is positioned relative to that single point.
            this.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);// 0.5f , 0 全然変わらない
            this.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            // With the pivot at the object's centre, (0,404) puts its centre 404 units above the
            // parent's bottom centre.
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 404f);//pos Y:404 をセットで指定
        }

        // The "2" branch anchors to the parent's top centre and moves the pivot to the object's
        // top edge. An anchoredPosition of (0,0) then makes the top edges of the object and its
        // parent coincide, horizontally centred.
        if (pos.Equals("2"))
        {
            // //////////   （中央ページ）
            this.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            this.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
            this.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);//ちょっと変わる,ここを動かすと　右、左の出現位置が変わる　pivotの変更
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);//0f
        }

        // The "3" branch repeats the "1" placement value for value: bottom-centre anchors, a
        // centred pivot and a lift of 404 units.
        if (pos.Equals("3"))
        {
            //////////////////////////　（左ページ）
            this.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
            this.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
            this.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 404f);
        }
    }
}
