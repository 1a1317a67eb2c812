/*
 * Shows the story's character sprites in three UI slots (center, left and right) and positions and
 * scales the center one. SetCharaSprites is the only public entry point. It reads a TCardStory and
 * picks each slot's sprite from method, chara and chara2. It then starts one fade coroutine per
 * slot, sets draw order, scale and tint for the W- methods, and finally starts a zoom coroutine.
 * Each fade runs synchronously up to its 0.25 second wait inside its StartCoroutine call, so the
 * layout and zoom steps that follow act on the state the fade set before waiting. The fields
 * chara, zoomflg and fadeflg carry per-story state into the coroutines, while xaxis and position
 * carry an offset from CharaZoomOut into the next center swap.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CardStoryCharaAreaController : MonoBehaviour
{
	/// <summary>
	/// CharaCenter receives the zoom scale and its own anchored position; CharaCenter00 and
	/// CharaCenter01 receive the per-character offsets chosen by CharaFade and CharaZoomOut.
	/// </summary>
	[SerializeField] public GameObject CharaCenter;
	[SerializeField] public GameObject CharaCenter00;
	[SerializeField] public GameObject CharaCenter01;

	/// <summary>
	/// Each slot pairs a main Image with a Prev Image. The coroutines branch on the name of the
	/// main Image's current sprite, so every main Image must already hold a sprite (its placeholder
	/// when nothing is shown) before the first call.
	/// </summary>
	[SerializeField] public Image	CharaCenterImg;
	[SerializeField] public Image	CharaCenterPrevImg;
	[SerializeField] public GameObject CharaLeft;
	[SerializeField] public Image	CharaLeftImg;
	[SerializeField] public Image	CharaLeftPrevImg;
	[SerializeField] public GameObject CharaRight;
	[SerializeField] public Image	CharaRightImg;
	[SerializeField] public Image	CharaRightPrevImg;

	/// <summary>
	/// Fetched once in Awake; the coroutines drive these Animators only by setting triggers.
	/// </summary>
	private Animator CharaFadeController;
	private Animator CharaLeftFadeController;
	private Animator CharaRightFadeController;
	private string name;
	/// <summary>
	/// Pieces of story.chara split on '-'. Only chara[0] is read, and always through substring
	/// Contains, so a null chara becomes [""] and matches no code block.
	/// </summary>
	private string[] chara;
	/// <summary>
	/// xaxis and position hold the center offset last chosen by CharaZoomOut, which CharaFade's
	/// swap branch gives to CharaCenterPrevImg; they persist across stories and start at 0.
	/// </summary>
	private float	position;
	private float	xaxis;
	/// <summary>
	/// Written by CharaZoomIn with the zoomed center position it chose.
	/// </summary>
	private float	positionx;
	private float	positiony;
	/// <summary>
	/// Set to 0 by SetCharaSprites and after a center swap, and to 1 by the other CharaFade
	/// outcomes; CharaZoomOut reads it to decide whether to move CharaCenter00 and CharaCenter01.
	/// </summary>
	private int fadeflg;
	/// <summary>
	/// Copy of story.zoom read by CharaFade: "1" and "0" select the fade-in offset step, and any
	/// other value skips it.
	/// </summary>
	private string zoomflg;

	/// <summary>
	/// Kept so the side fades can still read method after their wait.
	/// </summary>
	private TCardStory story;


	/// <summary>
	/// All three slot objects need an Animator, because the fades call SetTrigger on these cached
	/// references.
	/// </summary>
	private void Awake()
	{
		CharaFadeController = CharaCenter.GetComponent<Animator>();
		CharaLeftFadeController = CharaLeft.GetComponent<Animator>();
		CharaRightFadeController = CharaRight.GetComponent<Animator>();
	}

	/// <summary>
	/// Lays out one story step. The order matters: the fades start first, so each has already
	/// compared sprite names and, for side swaps, set its Prev color. The tint and sibling changes
	/// then overwrite those colors in the same frame, and the zoom coroutine runs last, against the
	/// positions the center fade set.
	/// </summary>
	public void SetCharaSprites(TCardStory story_)
	{
		story = story_;

		fadeflg = 2;
		// Split before any fade starts, because CharaFade and both zoom coroutines read chara[0].
		// Example: "3-a" gives chara[0] = "3".
		chara = (story.chara ?? "").Split('-');
		name = story.name;
		zoomflg = story.zoom;
		
		// From here fadeflg stays 0 until a CharaFade branch sets it. Within this call,
		// CharaZoomOut sees 1 only if the center fade took its no-change branch, the one branch
		// that sets fadeflg without waiting.
		fadeflg = 0;
		// Clears any offset left by an earlier CharaZoomIn; CharaZoomIn and CharaFade may move it
		// again during this call. Scale is not reset here.
		CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

		Debug.Log("<color=yallow>MEYHOD ** " + story.method + "</color>");

		// The three W- methods show two characters side by side: the center fades to its empty
		// placeholder, left takes chara and right takes chara2, each falling back to its own
		// placeholder name. Any other method puts chara in the center and clears both sides.
		if (story.method.Equals("W-LEFT") || story.method.Equals("W-RIGHT") || story.method.Equals("W-NORMAL")) {
			SetChara("empty");
			if (StringUtil.isNotNullOrNotEmpty(story.chara)) {
				SetCharaLeft(story.chara);
			} else {
				SetCharaLeft("empty_left");
			}
			if (StringUtil.isNotNullOrNotEmpty(story.chara2)) {
				SetCharaRight(story.chara2);
			} else {
				SetCharaRight("empty_right");
			}
		} else {
			if (StringUtil.isNotNullOrNotEmpty(story.chara)) {
				SetChara(story.chara);
			} else {
				SetChara("empty");
			}
			SetCharaLeft("empty_left");
			SetCharaRight("empty_right");
		}

		// W-LEFT brings the left character forward. The last sibling draws over earlier ones, and
		// left is scaled to 1.05 against 1. The right pair is tinted 139/255 (about 0.55) grey at
		// full alpha, while the left pair is plain white.
		if (story.method.Equals("W-LEFT")) {
			CharaLeft.transform.SetAsLastSibling();
			CharaRight.transform.SetAsFirstSibling();

			Vector3 neoCharaLeft = CharaLeft.transform.localScale;
			neoCharaLeft.x = 1.05f;
			neoCharaLeft.y = 1.05f;
			CharaLeft.transform.localScale = neoCharaLeft;

			Vector3 neoCharaRight = CharaRight.transform.localScale;
			neoCharaRight.x = 1f;
			neoCharaRight.y = 1f;
			CharaRight.transform.localScale = neoCharaRight;

			CharaRightImg.GetComponent<Image>().color = new Color(139f / 255f, 139f / 255f, 139f / 255f, 255f / 255f);
			CharaRightPrevImg.GetComponent<Image>().color = new Color(139f / 255f, 139f / 255f, 139f / 255f, 255f / 255f);
			CharaLeftImg.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
			CharaLeftPrevImg.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);

			// Sibling order is applied again after the scale and color changes, ending with left
			// last and right first.
			CharaLeft.transform.SetAsLastSibling();
			CharaRight.transform.SetAsFirstSibling();
		}

		// Mirror of W-LEFT, with the right character in front and the left pair greyed.
		if (story.method.Equals("W-RIGHT")) {
			Debug.Log("<color=yallow>MEYHOD *#01#* " + story.method + "</color>");

			CharaLeft.transform.SetAsFirstSibling();
			CharaRight.transform.SetAsLastSibling();
			Vector3 neoCharaLeft = CharaLeft.transform.localScale;
			neoCharaLeft.x = 1f;
			neoCharaLeft.y = 1f;
			CharaLeft.transform.localScale = neoCharaLeft;

			Vector3 neoCharaRight = CharaRight.transform.localScale;
			neoCharaRight.x = 1.05f;
			neoCharaRight.y = 1.05f;
			CharaRight.transform.localScale = neoCharaRight;

			CharaLeftImg.GetComponent<Image>().color = new Color(139f / 255f, 139f / 255f, 139f / 255f, 255f / 255f);
			CharaLeftPrevImg.GetComponent<Image>().color = new Color(139f / 255f, 139f / 255f, 139f / 255f, 255f / 255f);
			CharaRightImg.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
			CharaRightPrevImg.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);

			CharaLeft.transform.SetAsFirstSibling();
			CharaRight.transform.SetAsLastSibling();
		}

		// W-NORMAL gives both sides equal weight: scale 1, both pairs white, and sibling indices 2
		// for left and 3 for right.
		if (story.method.Equals("W-NORMAL")) {
			CharaLeft.transform.SetSiblingIndex(2);
			CharaRight.transform.SetSiblingIndex(3);
			Vector3 neoCharaLeft = CharaLeft.transform.localScale;
			neoCharaLeft.x = 1f;
			neoCharaLeft.y = 1f;
			CharaLeft.transform.localScale = neoCharaLeft;

			Vector3 neoCharaRight = CharaRight.transform.localScale;
			neoCharaRight.x = 1f;
			neoCharaRight.y = 1f;
			CharaRight.transform.localScale = neoCharaRight;

			CharaLeftImg.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
			CharaLeftPrevImg.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
			CharaRightImg.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
			CharaRightPrevImg.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);

			CharaLeft.transform.SetSiblingIndex(2);
			CharaRight.transform.SetSiblingIndex(3);
		}

		// Zoom coroutines are started after the fade coroutines. Each fade has already run up to
		// its first wait, so any fadeflg value set before that wait is visible to CharaZoomOut.
		// Any zoom value other than "1" or "0" starts no zoom coroutine; touch input is then
		// turned back on here.
		if (story.zoom.Equals("1")) {
			Debug.Log("<color=yallow>MEYHOD *#CharaZoomIn#* " + story.method + "</color>");
			// CharaZoomIn runs to completion inside this StartCoroutine call except for its final
			// one-frame yield, and it re-enables touch itself.
			StartCoroutine("CharaZoomIn");
		}

		//ズームアウトの場合
		else if(story.zoom.Equals("0")) {
			Debug.Log("<color=yallow>MEYHOD *#CharaZoomOut#* " + story.method + "</color>");
			// Sets scale 1.1, stores xaxis and position for a later center swap, and re-enables
			// touch before returning here.
			StartCoroutine("CharaZoomOut");
		}
		else {
			// Needed because each fade started above turned touch off, and none of them turns it
			// back on.
			CardStoryController.Instance.TouchScreen.SetActive(true);
		}
	}

	/// <summary>センター画像を設定</summary>
	/// <param name="fileName">ファイル名</param>
	private void SetChara(string fileName)
	{
		// The sprite comes from CardStoryController's dictionary under the same name that
		// CharaFade compares with the name of the sprite currently shown.
		StartCoroutine(CharaFade(fileName, CardStoryController.Instance.GetCharaDict(fileName)));
	}

	private void SetCharaLeft(string fileName)
	{
		// Same pattern for the left slot, whose placeholder name is empty_left.
		StartCoroutine(CharaFadeLeft(fileName, CardStoryController.Instance.GetCharaDict(fileName)));
	}

	private void SetCharaRight(string fileName)
	{
		// Same pattern for the right slot, whose placeholder name is empty_right.
		StartCoroutine(CharaFadeRight(fileName, CardStoryController.Instance.GetCharaDict(fileName)));
	}


	/// <summary>フェードイン/フェードアウト処理 センター</summary>
	/// <param name="assetName">素材名</param>
	/// <param name="spriteAsset">素材</param>
	private IEnumerator CharaFade(string assetName, Sprite spriteAsset)
	{
		// The branch depends on CharaCenterImg's current sprite name against assetName: empty to
		// non-empty fades in, a different non-empty name swaps, "empty" fades out, and an equal
		// name changes nothing visible.
		string imageName1 = CharaCenterImg.sprite.name;
		string imageName2 = CharaCenterPrevImg.sprite.name;
		// This coroutine never turns touch back on; SetCharaSprites, or the zoom coroutine it
		// starts, does that.
		CardStoryController.Instance.TouchScreen.SetActive(false); // タッチ処理停止
		//空状態→表示
		if (imageName1 == "empty" && assetName != "empty") 
		{
			// No code block is exclusive, so several can match and the last match wins; the check
			// order is 1, 2, 4, 3, 6, 7, 5, 8, 9, 10. Example: "10" matches the "1" block first,
			// giving (-19, 182), then the "10" block, ending at (0, 108). Both zoom values use the
			// same offsets.
			if(chara[0].Contains("1")) {
				//ズームインの場合
				if(zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
				}

				//ズームアウトの場合
				if(zoomflg.Equals("0")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
				}
			}

			if(chara[0].Contains("2")) {
				//ズームインの場合
				if (zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
				}
				//ズームアウトの場合
				if (zoomflg.Equals("0")) {
					// Only the zoom-out cases for codes 2 and 7 also reset CharaCenter, which
					// SetCharaSprites has already placed at (0, 0).
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
				}
			}

			if(chara[0].Contains("4")) {
				//ズームインの場合
				if (zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
				}
				//ズームアウトの場合
				if (zoomflg.Equals("0")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
				}
			}

			if(chara[0].Contains("3")) {
				//ズームインの場合
				if (zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
				}
				//ズームアウトの場合
				if (zoomflg.Equals("0")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
				}
			}

			if(chara[0].Contains("6")) {
				//ズームインの場合
				if (zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
				}
				//ズームアウトの場合
				if (zoomflg.Equals("0")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
				}
			}

			if(chara[0].Contains("7")) {
				//ズームインの場合
				if (zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
				}
				//ズームアウトの場合
				if (zoomflg.Equals("0")) {
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
				}
			}
			if(chara[0].Contains("5")) {
				//ズームインの場合
				if (zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
				}
				//ズームアウトの場合
				if (zoomflg.Equals("0")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
				}
			}
			if(chara[0].Contains("8")) {
				//ズームインの場合
				if (zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
				}
				//ズームアウトの場合
				if (zoomflg.Equals("0")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
				}
			}

			if(chara[0].Contains("9")) {
				//ズームインの場合
				if (zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
				}
				//ズームアウトの場合
				if (zoomflg.Equals("0")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
				}
			}

			if(chara[0].Contains("10")) {
				//ズームインの場合
				if (zoomflg.Equals("1")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
				}
				//ズームアウトの場合
				if (zoomflg.Equals("0")) {
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
					CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
				}
			}

			// The new sprite goes on the main image before the fade-in trigger. Prev receives it
			// only after the 0.25 second wait, once the animation has had time to play.
			CharaCenterImg.sprite = spriteAsset;
			CharaFadeController.SetTrigger("Chara1FadeIn");
			yield return new WaitForSeconds(0.25f);
			CharaCenterPrevImg.sprite = spriteAsset;
			// Set after the wait, so a CharaZoomOut started later in the same SetCharaSprites call
			// still reads 0 and leaves CharaCenter00 and CharaCenter01 where this branch put them.
			fadeflg = 1;
		}

		//表示中 いったん非表示にして、新たに表示
		else if (imageName1 != assetName && assetName != "empty") 
		{
			// In a swap, the same code table places CharaCenter00 and CharaCenterPrevImg whatever
			// zoomflg is. CharaCenter is reset to (0, 0) for every code except 8.
			if(chara[0].Contains("1")) {
				CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
			}

			if(chara[0].Contains("2")) {

				CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
			}

			if(chara[0].Contains("4")) {

				CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
			}

			if(chara[0].Contains("3")) {

				CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
			}

			if(chara[0].Contains("6")) {

				CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
			}

			if(chara[0].Contains("7")) {

				CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
			}

			if(chara[0].Contains("5")) {

				CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
			}
			if(chara[0].Contains("8")) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
			}

			if(chara[0].Contains("9")) {
				CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
			}

			if(chara[0].Contains("10")) {
				CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
			}

			// Replaces the code offset just given to Prev. This call's CharaZoomOut has not
			// started yet, so xaxis and position come from the last earlier call that zoomed out,
			// or are 0 before any. Example: after a zoom-out on code 9, Prev goes to (-33, 235).
			CharaCenterPrevImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(xaxis, position);
			CharaCenterImg.sprite = spriteAsset;
			// Prev still shows the old sprite while the main image already has the new one, so
			// both are visible during the cross-fade. Prev is hidden again once it too holds the
			// new sprite.
			CharaCenterPrevImg.gameObject.SetActive(true);
			CharaFadeController.SetTrigger("Chara12FadeInOut");
			yield return new WaitForSeconds(0.25f);
			CharaCenterPrevImg.sprite = spriteAsset;
			CharaCenterPrevImg.gameObject.SetActive(false);
			// By the time this runs, the CharaZoomOut of the same call has already read fadeflg.
			fadeflg = 0;

			// Clears the coroutine's own reference before Unity unloads assets nothing references;
			// a sprite still assigned to an Image stays loaded.
			spriteAsset = null;
			Resources.UnloadUnusedAssets();
		}

		//表示中->非表示
		else if (assetName == "empty") 
		{
			// Both images switch to the placeholder sprite only after the fade-out has had its
			// 0.25 seconds.
			CharaFadeController.SetTrigger("Chara12FadeOut");
			yield return new WaitForSeconds(0.25f);
			CharaCenterImg.sprite = spriteAsset;
			CharaCenterPrevImg.sprite = spriteAsset;
			fadeflg = 1;
		}

		else {
			// Reached when the requested name equals the one shown. fadeflg becomes 1 with no
			// wait, which lets a CharaZoomOut in the same call reposition CharaCenter00 and
			// CharaCenter01.
			Debug.Log("EMPTY CENTER :: 06");
			fadeflg = 1;
		}

		// Runs after every branch, including the swap branch, which has already unloaded once.
		spriteAsset = null;
		Resources.UnloadUnusedAssets();

	}

	/// <summary>フェードイン/フェードアウト処理 レフト</summary>
	/// <param name="assetName">素材名</param>
	/// <param name="spriteAsset">素材</param>
	private IEnumerator CharaFadeLeft(string assetName, Sprite spriteAsset)
	{
		// Same three-way choice as CharaFade, keyed on empty_left, with no positioning and no
		// fadeflg change; when the requested name equals the one shown, nothing but the unload
		// runs.
		string imageName1 = CharaLeftImg.sprite.name;
		string imageName2 = CharaLeftPrevImg.sprite.name;
		// Both colors are white; only alpha differs, 1 against 0.
		Color visible = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
		Color invisible = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f);

		CardStoryController.Instance.TouchScreen.SetActive(false); // タッチ処理停止

		//空状態→表示
		if (imageName1 == "empty_left" && assetName != "empty_left") {
			CharaLeftImg.sprite = spriteAsset;
			CharaLeftFadeController.SetTrigger("Chara1FadeIn");
			yield return new WaitForSeconds(0.25f);
			CharaLeftPrevImg.sprite = spriteAsset;
		}

		//表示中  いったん非表示にして、新たに表示
		else if (imageName1 != assetName && assetName != "empty_left") {
			Debug.Log("<color=yallow>MEYHOD *CharaFadeLeft* " + story.method + "</color>");

			CharaLeftImg.sprite = spriteAsset;
			// The swap branch can only run for W- methods, because other methods request
			// empty_left. SetCharaSprites then sets both left colors again in this frame, before
			// the wait ends.
			CharaLeftPrevImg.color = visible;
			CharaLeftFadeController.SetTrigger("Chara12FadeInOut");
			yield return new WaitForSeconds(0.25f);
			CharaLeftPrevImg.sprite = spriteAsset;
			// After the wait, W-RIGHT re-applies the grey so the left pair stays dimmed. For any
			// other method Prev becomes transparent, so only the main image shows.
			if (story.method.Equals("W-RIGHT")) {
				CharaLeftImg.GetComponent<Image>().color = new Color(139f / 255f, 139f / 255f, 139f / 255f, 255f / 255f);
				CharaLeftPrevImg.GetComponent<Image>().color = new Color(139f / 255f, 139f / 255f, 139f / 255f, 255f / 255f);
			} else {
				CharaLeftPrevImg.color = invisible;
			}

		}

		//表示中->非表示
		else if (assetName == "empty_left") {
			CharaLeftFadeController.SetTrigger("Chara12FadeOut");
			Debug.Log("<color=yallow>MEYHOD *CharaFadeLeft01* " + story.method + "</color>");
			yield return new WaitForSeconds(0.25f);
			// Both images end on the empty_left sprite once the fade-out has played.
			CharaLeftImg.sprite = spriteAsset;
			CharaLeftPrevImg.sprite = spriteAsset;
		}

		spriteAsset = null;
		Resources.UnloadUnusedAssets();

	}


	/// <summary>フェードイン/フェードアウト処理 ライト</summary>
	/// <param name="assetName">素材名</param>
	/// <param name="spriteAsset">素材</param>
	private IEnumerator CharaFadeRight(string assetName, Sprite spriteAsset)
	{
		// Mirror of CharaFadeLeft for the right slot, keyed on empty_right; here the method that
		// keeps the pair dimmed after a swap is W-LEFT.
		string imageName1 = CharaRightImg.sprite.name;
		string imageName2 = CharaRightPrevImg.sprite.name;
		Color visible = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
		Color invisible = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f);
		CardStoryController.Instance.TouchScreen.SetActive(false); // タッチ処理停止

		//空状態→表示
		if (imageName1 == "empty_right" && assetName != "empty_right")
		{
			CharaRightImg.sprite = spriteAsset;
			CharaRightFadeController.SetTrigger("Chara1FadeIn");
			yield return new WaitForSeconds(0.25f);
			CharaRightPrevImg.sprite = spriteAsset;
		} 

		//表示中 いったん非表示にして、新たに表示
		else if (imageName1 != assetName && assetName != "empty_right")
		{
			CharaRightImg.sprite = spriteAsset;
			CharaRightPrevImg.color = visible;
			CharaRightFadeController.SetTrigger("Chara12FadeInOut");
			yield return new WaitForSeconds(0.25f);
			CharaRightPrevImg.sprite = spriteAsset;
			// W-LEFT keeps the right pair grey; any other method leaves Prev transparent.
			if(story.method.Equals("W-LEFT")) {
				CharaRightImg.GetComponent<Image>().color = new Color(139f / 255f, 139f / 255f, 139f / 255f, 255f / 255f);
				CharaRightPrevImg.GetComponent<Image>().color = new Color(139f / 255f, 139f / 255f, 139f / 255f, 255f / 255f);
			}else {
				CharaRightPrevImg.color = invisible;
			}

		}

		//表示中->非表示
		else if (assetName == "empty_right")
		{
			CharaRightFadeController.SetTrigger("Chara12FadeOut");
			yield return new WaitForSeconds(0.25f);
			CharaRightImg.sprite = spriteAsset;
			CharaRightPrevImg.sprite = spriteAsset;
		}
		spriteAsset = null;
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Enlarges and moves CharaCenter for the code in chara[0]. Code 1 uses scale 1.65 and every
	/// other code 1.6; as in CharaFade, the last matching block wins. Example: "10" matches "1"
	/// first, giving 1.65 at (-56, 120), then "10", ending at 1.6 at (-68, 110).
	/// </summary>
	private IEnumerator CharaZoomIn()
	{
		Debug.Log("ズームイン");

		CardStoryController.Instance.TouchScreen.SetActive(false); // タッチ処理停止

		// Stays 0 when no code block matches, which sends CharaCenter to (0, 568) at its previous
		// scale.
		int nameflg2 = 0;
		if(chara[0].Contains("1")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.65f, 1.65f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-56f, 120f);
			positionx = -56f;
			positiony = 120f;
			nameflg2 = 1;
		}

		if(chara[0].Contains("2")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 70f);
			positionx = 0f;
			positiony = 70f;
			nameflg2 = 1;
		}

		if(chara[0].Contains("3")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}

		if(chara[0].Contains("4")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}

		if(chara[0].Contains("5")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}

		if(chara[0].Contains("6")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}

		if(chara[0].Contains("7")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 118f);
			positionx = 0f;
			positiony = 118f;
			nameflg2 = 1;
		}

		if(chara[0].Contains("8")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-34f, 118f);
			positionx = 0f;
			positiony = 118f;
			nameflg2 = 1;
		}

		// Code 9 sets only the scale, so CharaCenter keeps the (0, 0) from SetCharaSprites unless
		// an earlier matching block moved it.
		if(chara[0].Contains("9")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
			positionx = -34f;
			positiony = 476f;
			nameflg2 = 1;
		}

		if(chara[0].Contains("10")) {
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f, 1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-68f, 110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}

		if (nameflg2 != 1) {
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 568f);
		}

		// Touch comes back on before the yield, so it is enabled again before the SetCharaSprites
		// call that started this returns.
		CardStoryController.Instance.TouchScreen.SetActive(true);
		yield return null;
	}

	/// <summary>
	/// Sets CharaCenter's scale to 1.1 and stores the code offset in xaxis and position for a later
	/// center swap; CharaCenter's position is left alone. CharaCenter00 and CharaCenter01 move only
	/// when fadeflg is 1, which within one SetCharaSprites call means the center sprite was
	/// unchanged. Code "10" matches "1" first and ends at (0, 108).
	/// </summary>
	private IEnumerator CharaZoomOut()
	{
		Debug.Log("ズームアウト");

		CardStoryController.Instance.TouchScreen.SetActive(false); // タッチ処理停止
		CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.1f, 1.1f);

		int nameflg = 0;
		if(chara[0].Contains("1")) {
			if(fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f, 182f);
			}
			position = 182f;
			xaxis = -19f;
			nameflg = 1;
		}

		if(chara[0].Contains("2")) {
			if (fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 109f);
			}
			position = 109f;
			xaxis = 0f;
			nameflg = 1;
		}

		if(chara[0].Contains("4")) {
			if (fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
			}
			position = 108f;
			xaxis = 0f;
			nameflg = 1;
		}

		if(chara[0].Contains("3")) {
			if (fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 222f);
			}
			position = 222f;
			xaxis = 0f;
			nameflg = 1;
		}

		if(chara[0].Contains("6")) {
			if (fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 250f);
			}
			position = 250f;
			xaxis = 0f;
			nameflg = 1;
		}

		if(chara[0].Contains("7")) {
			if (fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
			}
			position = 25f;
			xaxis = 0f;
			nameflg = 1;
		}

		if(chara[0].Contains("5")) {
			if (fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 252f);
			}
			position = 252f;
			xaxis = 0f;
			nameflg = 1;
		}

		if(chara[0].Contains("8")) {
			if (fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 25f);
			}
			position = 25f;
			xaxis = 0f;
			nameflg = 1;
		}

		if(chara[0].Contains("9")) {
			if (fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f, 235f);
			}
			position = 235f;
			xaxis = -33f;
			nameflg = 1;
		}
		if(chara[0].Contains("10")) {
			if (fadeflg == 1) {
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 108f);
			}
			position = 108f;
			xaxis = 0f;
			nameflg = 1;
		}

		// Touch is enabled before the single-frame yield, so it is already on when control returns
		// to SetCharaSprites.
		CardStoryController.Instance.TouchScreen.SetActive(true);
		yield return null;
	}

}
