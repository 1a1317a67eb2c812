/*
 * Drives the character portraits of a story scene, one SetCharaSprites call per story step. Each
 * call decides which of the centre, left and right slots get a sprite, which side is highlighted,
 * and whether the centre portrait is zoomed. Each slot change runs as a coroutine. The coroutine
 * compares the shown sprite's name with the requested key to pick a fade-in, crossfade or fade-out
 * Animator trigger, then finishes the swap 0.25 seconds later. Sprites come from StoryController's
 * GetCharaDict, and StoryController's TouchScreen is switched off by the fades and back on by the
 * zoom step. CharaFade and CharaZoomOut share fadeflg and a stored offset, and both read pixel
 * offsets from digit checks on the first part of the chara key.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StoryCharaAreaController : MonoBehaviour
{
    /// <summary>
    /// Holder of the centre portrait. The zoom coroutines scale and offset this object, and
    /// SetCharaSprites resets its anchoredPosition to (0, 0) each step.
    /// </summary>
    public GameObject CharaCenter;
    /// <summary>
    /// CharaCenter00 and CharaCenter01 are moved together to the per-character offsets chosen by
    /// the digit checks in CharaFade and CharaZoomOut, while CharaCenter itself carries the zoom.
    /// </summary>
    public GameObject CharaCenter00;
    public GameObject CharaCenter01;
    /// <summary>
    /// The Img field shows the incoming sprite, and the PrevImg field keeps the outgoing one until
    /// 0.25 seconds after the crossfade trigger, so the animation can blend the two. The same
    /// pairing holds for the left and right slots.
    /// </summary>
    public Image CharaCenterImg;
    public Image CharaCenterPrevImg;
    public GameObject CharaLeft;
    public Image CharaLeftImg;
    public Image CharaLeftPrevImg;
    public GameObject CharaRight;
    public Image CharaRightImg;
    public Image CharaRightPrevImg;

    /// <summary>
    /// Cached in Awake from the three slot objects. Every fade is driven by SetTrigger on these, so
    /// Awake must have run before SetCharaSprites is called.
    /// </summary>
    private Animator CharaFadeController;
    private Animator CharaLeftFadeController;
    private Animator CharaRightFadeController;

    private string name;
    /// <summary>
    /// Holds story.chara split on '-'. Only chara[0] feeds the digit checks in CharaFade,
    /// CharaZoomIn and CharaZoomOut.
    /// </summary>
    private string[] chara;

    /// <summary>
    /// position (y) and xaxis (x) are written by CharaZoomOut and read by CharaFade's crossfade
    /// branch. That branch runs before the current step's zoom, so it sees the values from the most
    /// recent earlier CharaZoomOut, or 0 if none has run.
    /// </summary>
    private float position;
    private float xaxis;
    private float positionx;
    private float positiony;
    private float scalex;
    private float scaley;

    /// <summary>
    /// Set to 0 before the fades start and to 1 by some CharaFade branches. CharaZoomOut moves
    /// CharaCenter00 and CharaCenter01 only when it reads 1.
    /// </summary>
    private int fadeflg;
    /// <summary>
    /// Copy of story.zoom read by CharaFade's fade-in branch, where only "1" and "0" reposition the
    /// centre children.
    /// </summary>
    private string zoomflg;

    private TStory story;

    private void Awake()
    {
        CharaFadeController = CharaCenter.GetComponent<Animator>();
        CharaLeftFadeController = CharaLeft.GetComponent<Animator>();
        CharaRightFadeController = CharaRight.GetComponent<Animator>();
    }

    /// <summary>
    /// Applies one story step, and the order of calls matters. The three fade coroutines start
    /// before the zoom coroutine, and StartCoroutine runs each one up to its first yield at once.
    /// So the fades have already positioned the centre children before CharaZoomIn or CharaZoomOut
    /// runs. Methods "W-LEFT", "W-RIGHT" and "W-NORMAL" show story.chara on the left and
    /// story.chara2 on the right with the centre emptied. Any other method shows story.chara in the
    /// centre and empties both sides.
    /// </summary>
    public void SetCharaSprites(TStory story_)
    {
        story = story_;
        fadeflg = 2;

        // The parts are split on '-' and only the first part, chara[0], is read later. A null or
        // empty story.chara gives [""], which matches none of the digit checks below.
        chara = (story.chara ?? "").Split('-');
        name = story.name;
        zoomflg = story.zoom;

        // Reset before the fades. Every CharaFade branch but one sets fadeflg after its wait, so
        // CharaZoomOut reads 1 only when the centre already shows the requested sprite. Example:
        // showing the same centre sprite twice in a row with zoom "0" lets the second call
        // re-apply the CharaCenter00/01 offsets.
        fadeflg = 0;

        // Undoes any offset left by CharaZoomIn. CharaZoomOut never sets this position itself, so
        // without this reset a zoomed offset would carry into a zoom-out step.
        CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        Debug.Log("<color=yallow>MEYHOD ** " + story.method + "</color>");

        if (story.method.Equals("W-LEFT") || story.method.Equals("W-RIGHT") || story.method.Equals("W-NORMAL"))
        {
            // The centre is cleared in the two-character layouts, but chara[0] still comes from
            // story.chara. The zoom coroutines' digit checks therefore act on the left character's
            // key.
            SetChara("empty");

            if (StringUtil.isNotNullOrNotEmpty(story.chara))
            {
                SetCharaLeft(story.chara);
            }
            else
            {
                SetCharaLeft("empty_left");
            }

            if (StringUtil.isNotNullOrNotEmpty(story.chara2))
            {
                SetCharaRight(story.chara2);
            }
            else
            {
                SetCharaRight("empty_right");
            }
        }
        else
        {
            if (StringUtil.isNotNullOrNotEmpty(story.chara))
            {
                SetChara(story.chara);
            }
            else
            {
                SetChara("empty");
            }

            SetCharaLeft("empty_left");
            SetCharaRight("empty_right");
        }

        // The speaking side is drawn last, which puts it in front because later siblings render
        // over earlier ones in a UI hierarchy. It is scaled to 1.05 and left untinted. The other
        // side gets scale 1 and a grey tint of 0.545 per channel on both its current and previous
        // image.
        if (story.method.Equals("W-LEFT"))
        {
            CharaLeft.transform.SetAsLastSibling();
            CharaRight.transform.SetAsFirstSibling();

            CharaLeft.transform.localScale = new Vector3(1.05f, 1.05f, CharaLeft.transform.localScale.z);
            CharaRight.transform.localScale = new Vector3(1f, 1f, CharaRight.transform.localScale.z);

            CharaRightImg.GetComponent<Image>().color = new Color(0.54509804f, 0.54509804f, 0.54509804f, 1f);
            CharaRightPrevImg.GetComponent<Image>().color = new Color(0.54509804f, 0.54509804f, 0.54509804f, 1f);

            CharaLeftImg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            CharaLeftPrevImg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

            CharaLeft.transform.SetAsLastSibling();
            CharaRight.transform.transform.SetAsFirstSibling();
        }

        // Mirror of the W-LEFT layout, with the right side in front and the left side greyed.
        if (story.method.Equals("W-RIGHT"))
        {
            Debug.Log("<color=yallow>MEYHOD *#01#* " + story.method + "</color>");
            CharaLeft.transform.SetAsFirstSibling();
            CharaRight.transform.SetAsLastSibling();

            CharaLeft.transform.localScale = new Vector3(1f, 1f, CharaLeft.transform.localScale.z);
            CharaRight.transform.localScale = new Vector3(1.05f, 1.05f, CharaRight.transform.localScale.z);

            CharaLeftImg.GetComponent<Image>().color = new Color(0.54509804f, 0.54509804f, 0.54509804f, 1f);
            CharaLeftPrevImg.GetComponent<Image>().color = new Color(0.54509804f, 0.54509804f, 0.54509804f, 1f);

            CharaRightImg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            CharaRightPrevImg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

            CharaLeft.transform.SetAsFirstSibling();
            CharaRight.transform.SetAsLastSibling();
        }

        // Both sides are at full colour and scale 1. Sibling index 3 places the right portrait
        // after the left one, so it is drawn in front.
        if (story.method.Equals("W-NORMAL"))
        {
            CharaLeft.transform.SetSiblingIndex(2);
            CharaRight.transform.SetSiblingIndex(3);

            CharaLeft.transform.localScale = new Vector3(1f, 1f, CharaLeft.transform.localScale.z);
            CharaRight.transform.localScale = new Vector3(1f, 1f, CharaRight.transform.localScale.z);

            CharaLeftImg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            CharaLeftPrevImg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

            CharaRightImg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            CharaRightPrevImg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

            CharaLeft.transform.SetSiblingIndex(2);
            CharaRight.transform.SetSiblingIndex(3);
        }

        // Only "1" and "0" start a zoom coroutine. Any other value leaves CharaCenter's scale as
        // the last zoom set it.
        if (story.zoom.Equals("1"))
        {
            Debug.Log("<color=yallow>MEYHOD *#CharaZoomIn#* " + story.method + "</color>");
            // The zoom coroutines re-enable TouchScreen after the fades disable it; with no zoom
            // it is re-enabled here.
            StartCoroutine("CharaZoomIn");
        }
        else if (story.zoom.Equals("0"))
        {
            Debug.Log("<color=yallow>MEYHOD *#CharaZoomOut#* " + story.method + "</color>");
            StartCoroutine("CharaZoomOut");
        }
        else
        {
            SingletonMonoBehaviour<StoryController>.Instance.TouchScreen.SetActive(true);
        }
    }


    /// <summary>
    /// Passes the key as well as the sprite StoryController maps to it, because the fade compares
    /// the key with the name of the sprite on screen.
    /// </summary>
    private void SetChara(string fileName)
    {
        StartCoroutine(CharaFade(fileName, SingletonMonoBehaviour<StoryController>.Instance.GetCharaDict(fileName)));
    }

    private void SetCharaLeft(string fileName)
    {
        // Left-slot counterpart of SetChara; its empty key is "empty_left", and SetCharaRight uses
        // "empty_right".
        StartCoroutine(CharaFadeLeft(fileName, SingletonMonoBehaviour<StoryController>.Instance.GetCharaDict(fileName)));
    }

    private void SetCharaRight(string fileName)
    {
        StartCoroutine(CharaFadeRight(fileName, SingletonMonoBehaviour<StoryController>.Instance.GetCharaDict(fileName)));
    }


    /// <summary>
    /// Chooses one of four branches from the shown sprite's name and the requested key: fade in
    /// from "empty", crossfade to a different sprite, fade out to "empty", or no change. Code
    /// before the first yield runs inside the StartCoroutine call, so the offsets set there are in
    /// place before the zoom coroutine starts. The sprite copies after the wait happen 0.25 seconds
    /// later.
    /// </summary>
    private IEnumerator CharaFade(string assetName, Sprite spriteAsset)
    {
        string imageName1 = CharaCenterImg.sprite.name;
        string imageName2 = CharaCenterPrevImg.sprite.name;

        // Switched off for the fade. It is switched back on by SetCharaSprites' zoom step, not
        // here.
        SingletonMonoBehaviour<StoryController>.Instance.TouchScreen.SetActive(false);

        if (imageName1 == "empty" && assetName != "empty")
        {
            // The digit checks are not exclusive and run in source order, so the last matching
            // block wins. Example: chara[0] "10" first matches "1" and sets (-19, 182), then
            // matches "10" and ends at (0, 108). A zoom value other than "1" or "0" leaves
            // CharaCenter00/01 where they were.
            if (chara[0].Contains("1"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
                }

                if (zoomflg.Equals("0"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
                }

            }

            if (chara[0].Contains("2"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 109f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 109f);
                }

                if (zoomflg.Equals("0"))
                {
                    // With zoom "0", the "2" and "7" cases also reset CharaCenter to (0, 0). That
                    // reset stays even if a later matching block changes only the children.
                    CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 109f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 109f);
                }

            }

            if (chara[0].Contains("4"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                }

                if (zoomflg.Equals("0"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                }

            }

            if (chara[0].Contains("3"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 222f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 222f);
                }

                if (zoomflg.Equals("0"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 222f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 222f);
                }

            }

            if (chara[0].Contains("6"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 250f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 250f);
                }

                if (zoomflg.Equals("0"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 250f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 250f);
                }

            }

            if (chara[0].Contains("7"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                }

                if (zoomflg.Equals("0"))
                {
                    CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                }

            }

            if (chara[0].Contains("5"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 252f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 252f);
                }

                if (zoomflg.Equals("0"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 252f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 252f);
                }

            }

            if (chara[0].Contains("8"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                }

                if (zoomflg.Equals("0"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                }

            }

            if (chara[0].Contains("9"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
                }

                if (zoomflg.Equals("0"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
                }

            }

            if (chara[0].Contains("10"))
            {

                if (zoomflg.Equals("1"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                }

                if (zoomflg.Equals("0"))
                {

                    CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                    CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                }

            }

            // The new sprite goes on the current image first, and the previous image gets it only
            // after the fade-in, so both images hold the same sprite once the animation has run.
            CharaCenterImg.sprite = spriteAsset;
            CharaFadeController.SetTrigger("Chara1FadeIn");

            yield return new WaitForSeconds(0.25f);

            CharaCenterPrevImg.sprite = spriteAsset;
            fadeflg = 1;
        }
        else if (imageName1 != assetName && assetName != "empty")
        {

            // Crossfade. Each matching block resets CharaCenter to (0, 0) and moves CharaCenter00
            // and the previous image to the character's offset, again with the last match winning.
            // The "8" case leaves CharaCenter untouched.
            if (chara[0].Contains("1"))
            {

                CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);

            }

            if (chara[0].Contains("2"))
            {

                CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 109f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 109f);

            }

            if (chara[0].Contains("4"))
            {

                CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);

            }

            if (chara[0].Contains("3"))
            {

                CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 222f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 222f);

            }

            if (chara[0].Contains("6"))
            {

                CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 250f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 250f);

            }

            if (chara[0].Contains("7"))
            {

                CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);

            }

            if (chara[0].Contains("5"))
            {

                CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 252f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 252f);

            }

            if (chara[0].Contains("8"))
            {

                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25f);

            }

            if (chara[0].Contains("9"))
            {

                CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);

            }

            if (chara[0].Contains("10"))
            {

                CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);
                CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 108f);

            }

            // Replaces the previous image's offset from the digit blocks with xaxis and position,
            // as stored by the most recent earlier CharaZoomOut. Example: a previous zoom-out on
            // key "9" puts the previous image at (-33, 235) here.
            CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(xaxis, position);

            // The current image takes the new sprite while the previous image, now active, still
            // shows the outgoing one, and the trigger blends between them. After the wait the
            // previous image gets the new sprite and is deactivated, so it holds no stale picture
            // for the next crossfade.
            CharaCenterImg.sprite = spriteAsset;
            CharaCenterPrevImg.gameObject.SetActive(true);
            CharaFadeController.SetTrigger("Chara12FadeInOut");

            yield return new WaitForSeconds(0.25f);

            CharaCenterPrevImg.sprite = spriteAsset;
            CharaCenterPrevImg.gameObject.SetActive(false);
            fadeflg = 0;

            spriteAsset = null;
            Resources.UnloadUnusedAssets();
        }
        else if (assetName == "empty")
        {

            // Fades out first and swaps both images to the empty sprite only after the wait, so
            // the outgoing portrait stays visible during the animation. This branch also runs when
            // the centre is already empty, which retriggers the fade-out.
            CharaFadeController.SetTrigger("Chara12FadeOut");
            yield return new WaitForSeconds(0.25f);
            CharaCenterImg.sprite = spriteAsset;
            CharaCenterPrevImg.sprite = spriteAsset;
            fadeflg = 1;
        }
        else
        {
            // Reached only when the shown sprite's name equals the requested key. No animation
            // runs, and fadeflg becomes 1 before any yield, so CharaZoomOut sees it in this step.
            Debug.Log("EMPTY CENTER :: 06");
            fadeflg = 1;
        }

        // Drops this coroutine's reference and asks Unity to unload assets that nothing references
        // any more. The sprites just assigned to the images are still referenced by them.
        spriteAsset = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Same fade-in, crossfade and fade-out choice as CharaFade for the left slot, keyed on
    /// "empty_left", but without offsets or fadeflg. There is no branch for an unchanged sprite: if
    /// the name already matches, only TouchScreen is switched off.
    /// </summary>
    private IEnumerator CharaFadeLeft(string assetName, Sprite spriteAsset)
    {
        string imageName1 = CharaLeftImg.sprite.name;
        string imageName2 = CharaLeftPrevImg.sprite.name;

        // Colours for the previous image: opaque white while it carries the outgoing sprite, and
        // zero alpha to hide it afterwards. Unlike the centre, this slot never deactivates its
        // previous image.
        Color visible = new Color(1f, 1f, 1f, 1f);
        Color invisible = new Color(1f, 1f, 1f, 0f);

        SingletonMonoBehaviour<StoryController>.Instance.TouchScreen.SetActive(false);

        if (imageName1 == "empty_left" && assetName != "empty_left")
        {
            CharaLeftImg.sprite = spriteAsset;
            CharaLeftFadeController.SetTrigger("Chara1FadeIn");
            yield return new WaitForSeconds(0.25f);
            CharaLeftPrevImg.sprite = spriteAsset;
        }
        else if (imageName1 != assetName && assetName != "empty_left")
        {
            Debug.Log("<color=yallow>MEYHOD *CharaFadeLeft* " + story.method + "</color>");
            CharaLeftImg.sprite = spriteAsset;
            // Made opaque because an earlier crossfade may have left it at zero alpha. This runs
            // inside the StartCoroutine call, before SetCharaSprites applies the layout tints.
            CharaLeftPrevImg.color = visible;
            CharaLeftFadeController.SetTrigger("Chara12FadeInOut");

            yield return new WaitForSeconds(0.25f);

            CharaLeftPrevImg.sprite = spriteAsset;

            // After the wait, in W-RIGHT the left side is the non-speaking one, so the grey is
            // applied again to both images. Otherwise the previous image is hidden by alpha so
            // only the current image shows.
            if (story.method.Equals("W-RIGHT"))
            {
                CharaLeftImg.GetComponent<Image>().color = new Color(0.54509804f, 0.54509804f, 0.54509804f, 1f);
                CharaLeftPrevImg.GetComponent<Image>().color = new Color(0.54509804f, 0.54509804f, 0.54509804f, 1f);
            }
            else
            {
                CharaLeftPrevImg.color = invisible;
            }



        }
        else if (assetName == "empty_left")
        {
            // Fades out, then after the wait both images take the "empty_left" sprite. An already
            // empty slot also goes through this branch.
            CharaLeftFadeController.SetTrigger("Chara12FadeOut");
            Debug.Log("<color=yallow>MEYHOD *CharaFadeLeft01* " + story.method + "</color>");
            yield return new WaitForSeconds(0.25f);
            CharaLeftImg.sprite = spriteAsset;
            CharaLeftPrevImg.sprite = spriteAsset;
        }

        spriteAsset = null;
        Resources.UnloadUnusedAssets();

    }


    /// <summary>
    /// Mirror of CharaFadeLeft for the right slot, keyed on "empty_right". It also has no branch
    /// for an unchanged sprite.
    /// </summary>
    private IEnumerator CharaFadeRight(string assetName, Sprite spriteAsset)
    {
        string imageName1 = CharaRightImg.sprite.name;
        string imageName2 = CharaRightPrevImg.sprite.name;

        Color visible = new Color(1f, 1f, 1f, 1f);
        Color invisible = new Color(1f, 1f, 1f, 0f);

        SingletonMonoBehaviour<StoryController>.Instance.TouchScreen.SetActive(false);

        if (imageName1 == "empty_right" && assetName != "empty_right")
        {
            CharaRightImg.sprite = spriteAsset;
            CharaRightFadeController.SetTrigger("Chara1FadeIn");
            yield return new WaitForSeconds(0.25f);
            CharaRightPrevImg.sprite = spriteAsset;
        }
        else if (imageName1 != assetName && assetName != "empty_right")
        {
            CharaRightImg.sprite = spriteAsset;
            // Restored to opaque for the same reason as on the left: a previous crossfade may have
            // set zero alpha.
            CharaRightPrevImg.color = visible;
            CharaRightFadeController.SetTrigger("Chara12FadeInOut");

            yield return new WaitForSeconds(0.25f);

            CharaRightPrevImg.sprite = spriteAsset;

            // The right side is the non-speaking one in W-LEFT, so both its images stay grey.
            // Otherwise the previous image is hidden by zero alpha.
            if (story.method.Equals("W-LEFT"))
            {
                CharaRightImg.GetComponent<Image>().color = new Color(0.54509804f, 0.54509804f, 0.54509804f, 1f);
                CharaRightPrevImg.GetComponent<Image>().color = new Color(0.54509804f, 0.54509804f, 0.54509804f, 1f);
            }
            else
            {
                CharaRightPrevImg.color = invisible;
            }
        }
        else if (assetName == "empty_right")
        {
            // An already empty right slot also takes this branch and replays the fade-out.
            CharaRightFadeController.SetTrigger("Chara12FadeOut");
            yield return new WaitForSeconds(0.25f);
            CharaRightImg.sprite = spriteAsset;
            CharaRightPrevImg.sprite = spriteAsset;
        }

        spriteAsset = null;
        Resources.UnloadUnusedAssets();

    }

    /// <summary>
    /// Enlarges CharaCenter and moves it to an offset picked by the same non-exclusive digit
    /// checks, with the last match winning. The only yield is the final one, so this runs to its
    /// end within StartCoroutine and TouchScreen goes off and on in the same frame. Example: key
    /// "10" matches "1" (scale 1.65, (-56, 120)) and then "10" (scale 1.6, (-68, 110)).
    /// </summary>
    private IEnumerator CharaZoomIn()
    {
        Debug.Log("ズームイン");
        SingletonMonoBehaviour<StoryController>.Instance.TouchScreen.SetActive(false);

        int nameflg2 = 0;


        if (chara[0].Contains("1"))
        {

            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.65f, 1.65f);
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-56f, 120f);

            positionx = -56f;
            positiony = 120f;

            nameflg2 = 1;
        }

        if (chara[0].Contains("2"))
        {
            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 70f);

            positionx = 0f;
            positiony = 70f;

            nameflg2 = 1;
        }

        if (chara[0].Contains("3"))
        {

            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 110f);

            positionx = 0f;
            positiony = 110f;

            nameflg2 = 1;
        }

        if (chara[0].Contains("4"))
        {

            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 110f);

            positionx = 0f;
            positiony = 110f;

            nameflg2 = 1;
        }

        if (chara[0].Contains("5"))
        {


            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 110f);

            positionx = 0f;
            positiony = 110f;

            nameflg2 = 1;
        }

        if (chara[0].Contains("6"))
        {

            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 110f);

            positionx = 0f;
            positiony = 110f;

            nameflg2 = 1;
        }

        if (chara[0].Contains("7"))
        {

            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 118f);

            positionx = 0f;
            positiony = 118f;

            nameflg2 = 1;
        }

        if (chara[0].Contains("8"))
        {

            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-34f, 118f);

            positionx = 0f;
            positiony = 118f;

            nameflg2 = 1;
        }


        if (chara[0].Contains("9"))
        {
            // Only the scale changes for "9", so CharaCenter keeps the position an earlier
            // matching block or SetCharaSprites left, which is (0, 0) for key "9".
            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);

            positionx = -34f;
            positiony = 476f;

            nameflg2 = 1;
        }

        if (chara[0].Contains("10"))
        {

            CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-68f, 110f);

            positionx = 0f;
            positiony = 110f;

            nameflg2 = 1;
        }

        // No digit matched, for example the [""] produced by an empty story.chara. The centre is
        // moved to (0, 568) without being rescaled.
        if (nameflg2 != 1)
        {
            CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 568f);
        }

        SingletonMonoBehaviour<StoryController>.Instance.TouchScreen.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Sets CharaCenter's scale to 1.1 for every key. For each matching digit it records the
    /// character's offset in xaxis and position, and moves CharaCenter00/01 there only when fadeflg
    /// is 1. It never moves CharaCenter, relying on SetCharaSprites having reset it to (0, 0). With
    /// no match, xaxis and position keep their earlier values.
    /// </summary>
    private IEnumerator CharaZoomOut()
    {
        Debug.Log("ズームアウト");

        SingletonMonoBehaviour<StoryController>.Instance.TouchScreen.SetActive(false);
        CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.1f, 1.1f);

        int nameflg = 0;

        if (chara[0].Contains("1"))
        {

            // fadeflg is 1 here only when CharaFade took its no-change branch in this step. A
            // fresh fade-in or crossfade has already placed the children itself.
            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
            }

            position = 182f;
            xaxis = -19f;

            nameflg = 1;

        }

        if (chara[0].Contains("2"))
        {

            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
            }

            position = 109f;
            xaxis = 0f;

            nameflg = 1;
        }

        if (chara[0].Contains("4"))
        {

            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
            }

            position = 108f;
            xaxis = 0f;

            nameflg = 1;

        }

        if (chara[0].Contains("3"))
        {

            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
            }

            position = 222f;
            xaxis = 0f;

            nameflg = 1;
        }

        if (chara[0].Contains("6"))
        {

            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
            }

            position = 250f;
            xaxis = 0f;

            nameflg = 1;

        }

        if (chara[0].Contains("7"))
        {

            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
            }

            position = 25f;
            xaxis = 0f;

            nameflg = 1;

        }

        if (chara[0].Contains("5"))
        {

            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
            }

            position = 252f;
            xaxis = 0f;

            nameflg = 1;
        }

        if (chara[0].Contains("8"))
        {

            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
            }

            position = 25f;
            xaxis = 0f;

            nameflg = 1;
        }

        if (chara[0].Contains("9"))
        {

            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
            }

            position = 235f;
            xaxis = -33f;

            nameflg = 1;
        }

        // This block runs last, so it overrides the "1" block: key "10" ends with xaxis 0 and
        // position 108, not -19 and 182.
        if (chara[0].Contains("10"))
        {

            if (fadeflg == 1)
            {
                CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
                CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
            }

            position = 108f;
            xaxis = 0f;

            nameflg = 1;
        }

        // Re-enables input before the fades started in this step have finished their 0.25 second
        // waits.
        SingletonMonoBehaviour<StoryController>.Instance.TouchScreen.SetActive(true);
        yield return null;
    }
}
