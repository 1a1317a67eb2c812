/*
 * Lays out and fades the character portraits for one story step: a centre slot, or a left and
 * right pair, each a main Image plus a Prev Image driven by an Animator. SetCharaSprites reads a
 * TCharaStory, decides which slots get sprites and which get empty marker names, sets front and
 * back emphasis for the W- methods, then starts one fade coroutine per slot and at most one zoom
 * coroutine. StartCoroutine runs each body up to its first wait at once, so the fades switch touch
 * off and the zoom layout is applied before any fade's 0.25 second wait ends. Fields carry layout
 * state between these coroutines and across calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CharaStoryCharaAreaController : MonoBehaviour {

    /// <summary>
    /// CharaCenter is the centre slot's root: it carries the centre Animator, and its
    /// anchoredPosition and localScale are what the zoom coroutines set, while CharaCenter00 and
    /// CharaCenter01 are repositioned per character code by the fade and zoom-out code.
    /// </summary>
    public  GameObject	CharaCenter;
	public  GameObject	CharaCenter00;
	public  GameObject	CharaCenter01;
	public  Image		CharaCenterImg;
	public  Image		CharaCenterPrevImg;

	/// <summary>
	/// Each side slot pairs a main Image with a Prev Image under one root; the root's sibling order
	/// and scale mark which side is in front.
	/// </summary>
	public  GameObject	CharaLeft;
		public  Image		CharaLeftImg;
		public  Image		CharaLeftPrevImg;
	public  GameObject	CharaRight;
		public  Image		CharaRightImg;
		public  Image		CharaRightPrevImg;

    // Animator used to fade images in and out
    private Animator	CharaFadeController;
		private Animator	CharaLeftFadeController;
		private Animator	CharaRightFadeController;

	private string			name;
	/// <summary>
	/// Holds story.chara split on '-'. Only chara[0] is read, always by substring match, and it
	/// always exists: a null or empty chara gives [""], which matches no code.
	/// </summary>
	private string[]		chara;

	/// <summary>
	/// position and xaxis hold the y and x offsets stored by CharaZoomOut for the current code;
	/// CharaFade reads them on the next centre crossfade, so they lag one call behind and are 0
	/// until a zoom-out has run.
	/// </summary>
	private float			position;
	private float			xaxis;
	private float			positionx;
	private float			positiony;

	/// <summary>
	/// fadeflg is reset to 0 at the start of every SetCharaSprites and set to 1 by CharaFade when a
	/// fade-in, fade-out or no-change pass ends; CharaZoomOut moves CharaCenter00/01 only while it
	/// is 1.
	/// </summary>
	private int				fadeflg;
	private string			zoomflg;

	private TCharaStory		story;

	void Awake()
    {
        // Each of the three slot roots needs an Animator, because the fade coroutines fire their
        // triggers on these.
        CharaFadeController	= CharaCenter.GetComponent<Animator>();
				CharaLeftFadeController	= CharaLeft.GetComponent<Animator>();
				CharaRightFadeController	= CharaRight.GetComponent<Animator>();
    }

	public void SetCharaSprites(TCharaStory story_){
		story = story_;
		fadeflg = 2;

		// For example "3-smile" gives chara[0] = "3", which selects the layout blocks for code 3.
		chara = (story.chara ?? "").Split('-');
		name = story.name;

		zoomflg = story.zoom;

		fadeflg = 0;
		// Only the centre root's position is reset here; a scale left by an earlier zoom stays
		// until a zoom coroutine sets it again.
		CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);

		Debug.Log("<color=yallow>MEYHOD ** "+story.method+"</color>");
		// Two-character methods empty the centre and fill both sides, chara on the left and chara2
		// on the right; any other method fills only the centre. Missing names fall back to the
		// marker names that the fade coroutines test for.
		if(story.method.Equals("W-LEFT") || story.method.Equals("W-RIGHT") || story.method.Equals("W-NORMAL")){
			SetChara("empty");

			if(StringUtil.isNotNullOrNotEmpty(story.chara)){
				SetCharaLeft( story.chara );
			}else{
				SetCharaLeft( "empty_left" );
			}

			if(StringUtil.isNotNullOrNotEmpty(story.chara2)){
				SetCharaRight( story.chara2 );
			}else{
				SetCharaRight( "empty_right" );
			}

		}else{
			if(StringUtil.isNotNullOrNotEmpty(story.chara)){
				SetChara( story.chara );
			}else{
				SetChara( "empty" );
			}
			SetCharaLeft( "empty_left" );
			SetCharaRight( "empty_right" );
		}

		// W-LEFT puts the left portrait in front: the last sibling is drawn on top in UI, scale
		// 1.05 enlarges it (z is kept), and the right pair is tinted 139/255 ≈ 0.55 grey, which
		// multiplies the sprite colours and darkens it.
		if(story.method.Equals("W-LEFT")){
			CharaLeft.transform.SetAsLastSibling();
			CharaRight.transform.SetAsFirstSibling();

			Vector3 larger = CharaLeft.transform.localScale;
			larger.x = 1.05f;
			larger.y = 1.05f;
			CharaLeft.transform.localScale = larger;

			Vector3 smalller = CharaRight.transform.localScale;
			smalller.x = 1f;
			smalller.y = 1f;
			CharaRight.transform.localScale = smalller;

			CharaRightImg.GetComponent<Image>().color = new Color(139f/255f,139f/255f,139f/255f,255f/255f);
			CharaRightPrevImg.GetComponent<Image>().color = new Color(139f/255f,139f/255f,139f/255f,255f/255f);

			CharaLeftImg.GetComponent<Image>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
			CharaLeftPrevImg.GetComponent<Image>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);

			CharaLeft.transform.SetAsLastSibling();
			CharaRight.transform.transform.SetAsFirstSibling();
		}

		// W-RIGHT mirrors W-LEFT: the right pair is enlarged, brought to the front and kept white,
		// while the left pair is dimmed.
		if(story.method.Equals("W-RIGHT")){
			Debug.Log("<color=yallow>MEYHOD *#01#* "+story.method+"</color>");
			CharaLeft.transform.SetAsFirstSibling();
			CharaRight.transform.SetAsLastSibling();

			Vector3 smaller = CharaLeft.transform.localScale;
			smaller.x = 1f;
			smaller.y = 1f;
			CharaLeft.transform.localScale = smaller;

			Vector3 large = CharaRight.transform.localScale;
			large.x = 1.05f;
			large.y = 1.05f;
			CharaRight.transform.localScale = large;

			CharaLeftImg.GetComponent<Image>().color = new Color(139f/255f,139f/255f,139f/255f,255f/255f);
			CharaLeftPrevImg.GetComponent<Image>().color = new Color(139f/255f,139f/255f,139f/255f,255f/255f);

			CharaRightImg.GetComponent<Image>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
			CharaRightPrevImg.GetComponent<Image>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);

			CharaLeft.transform.SetAsFirstSibling();
			CharaRight.transform.SetAsLastSibling();
		}

		// W-NORMAL shows both sides at scale 1 and full colour, with the fixed sibling indices 2
		// and 3 placing right above left within their parent.
		if(story.method.Equals("W-NORMAL")){
			CharaLeft.transform.SetSiblingIndex(2);
			CharaRight.transform.SetSiblingIndex(3);

			Vector3 larger = CharaLeft.transform.localScale;
			larger.x = 1f;
			larger.y = 1f;
			CharaLeft.transform.localScale = larger;

			Vector3 smalller = CharaRight.transform.localScale;
			smalller.x = 1f;
			smalller.y = 1f;
			CharaRight.transform.localScale = smalller;

			CharaLeftImg.GetComponent<Image>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
			CharaLeftPrevImg.GetComponent<Image>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);

			CharaRightImg.GetComponent<Image>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
			CharaRightPrevImg.GetComponent<Image>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);

			CharaLeft.transform.SetSiblingIndex(2);
			CharaRight.transform.SetSiblingIndex(3);
		}

		// Zoom only runs for "1" or "0". Any other value starts no zoom coroutine. Touch input,
		// which the fade coroutines switch off, is switched back on by the zoom coroutines, or
		// directly here when no zoom runs.
		if(story.zoom.Equals("1")){
			Debug.Log("<color=yallow>MEYHOD *#CharaZoomIn#* "+story.method+"</color>");
			StartCoroutine("CharaZoomIn");
		}else if(story.zoom.Equals("0")){
			Debug.Log("<color=yallow>MEYHOD *#CharaZoomOut#* "+story.method+"</color>");
			StartCoroutine("CharaZoomOut");
		}else{
			TouchScreen.SetActive(true);
		}
	}
				
	/// <summary>
	/// The scene's story player holds the sprites and the touch screen: CharaEpisodeController in
	/// CharaStory, KareStoryController in KareStory.
	/// </summary>
	private Sprite GetSpriteDict(string fileName) {
		CharaEpisodeController player = FindObjectOfType<CharaEpisodeController>();
		return player != null ? player.GetSpriteDict(fileName) : SingletonMonoBehaviour<KareStoryController>.Instance.GetSpriteDict(fileName);
	}

	/// <summary>
	/// The scene is searched again on every access, so each SetActive call in the fades and zooms
	/// repeats the FindObjectOfType lookup.
	/// </summary>
	private GameObject TouchScreen {
		get {
			CharaEpisodeController player = FindObjectOfType<CharaEpisodeController>();
			return player != null ? player.TouchScreen : SingletonMonoBehaviour<KareStoryController>.Instance.TouchScreen;
		}
	}

	/// <summary>
	/// The sprite is fetched before the coroutine starts; the coroutine then runs at once up to its
	/// first wait, so TouchScreen is already off when this returns.
	/// </summary>
	private void SetChara(string fileName)
    {       
		StartCoroutine(CharaFade(fileName, GetSpriteDict(fileName) ));
    }
				
	private void SetCharaLeft(string fileName)
    {       
		StartCoroutine(CharaFadeLeft(fileName, GetSpriteDict(fileName) ));
    }
	
	private void SetCharaRight(string fileName)
    {       
		StartCoroutine(CharaFadeRight(fileName, GetSpriteDict(fileName) ));
    }


    /// <summary>
    /// Picks one of four cases by comparing the shown sprite's name with the requested file name:
    /// fade in from "empty", crossfade to a different sprite, fade out to "empty", or no change.
    /// The main Image must already hold a sprite, since its name is read, and the test relies on
    /// each sprite from GetSpriteDict being named like its file.
    /// </summary>
    private IEnumerator CharaFade(string assetName, Sprite spriteAsset) {

        string imageName1 = CharaCenterImg.sprite.name;
        string imageName2 = CharaCenterPrevImg.sprite.name;

		TouchScreen.SetActive(false);
		
			// Offsets apply only when zoomflg is "1" or "0"; for other values CharaCenter00/01
			// stay where they were. Every block is tested and the last match wins: chara[0] "10"
			// matches "1" and then "10", ending at (0,108) rather than (-19,182).
			if(imageName1 == "empty" &&  assetName != "empty" ){

				if(chara[0].Contains("1")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f,182f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f,182f);
					}
					if(zoomflg.Equals("0")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f,182f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f,182f);
					}
				}
				if(chara[0].Contains("2")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,109f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,109f);
					}
					if(zoomflg.Equals("0")){
						CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,109f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,109f);
					}
				}
				if(chara[0].Contains("4")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,108f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,108f);
					}
					if(zoomflg.Equals("0")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
					}
				}
				if(chara[0].Contains("3")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,222f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,222f);
					}
					if(zoomflg.Equals("0")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,222f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,222f);
					}
				}
				if(chara[0].Contains("6")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,250f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,250f);
					}
					if(zoomflg.Equals("0")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,250f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,250f);
					}
				}
				if(chara[0].Contains("7")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
					}
					if(zoomflg.Equals("0")){
						CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0f);
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
					}
				}
				if(chara[0].Contains("5")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,252f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,252f);
						}
					if(zoomflg.Equals("0")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,252f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,252f);
						}
				}
				if(chara[0].Contains("8")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
					}
					if(zoomflg.Equals("0")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
						}
				}
				if(chara[0].Contains("9")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f,235f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f,235f);
					}
					if(zoomflg.Equals("0")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f,235f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f,235f);
					}
				}
				if(chara[0].Contains("10")){
					if(zoomflg.Equals("1")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
					}
					if(zoomflg.Equals("0")){
						CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
						CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
					}
				}
					
                // The main image gets the new sprite before the fade-in trigger; after the fixed
                // 0.25 s wait the Prev image takes the same sprite, so it holds the outgoing
                // picture for the next crossfade.
                CharaCenterImg.sprite = spriteAsset;
                CharaFadeController.SetTrigger("Chara1FadeIn");
				
				yield return new WaitForSeconds(.25f);

				CharaCenterPrevImg.sprite = spriteAsset;
				// Because this is set only after the wait, a CharaZoomOut started in the same
				// SetCharaSprites call still sees 0.
				fadeflg = 1;
            
			}else if( imageName1 != assetName &&  assetName != "empty" ){
				if(chara[0].Contains("1")){
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f,182f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f,182f);
				}
				if(chara[0].Contains("2")){
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,109f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,109f);
				}
				if(chara[0].Contains("4")){
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
				}
				if(chara[0].Contains("3")){
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,222f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,222f);
				}
				if(chara[0].Contains("6")){
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,250f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,250f);
				}
				if(chara[0].Contains("7")){
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
				}
				if(chara[0].Contains("5")){
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,252f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,252f);
				}
				if(chara[0].Contains("8")){
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
				}
				if(chara[0].Contains("9")){
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f,235f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f,235f);
				}
				if(chara[0].Contains("10")){
					CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
					CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
				}

				// The Prev image's final position is the xaxis/position pair stored by the last
				// CharaZoomOut, replacing the offset set just above; before any zoom-out both are
				// 0.
				CharaCenterPrevImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(xaxis,position);
				CharaCenterImg.sprite = spriteAsset;
				// Prev still holds the old sprite here, so showing it beside the new main image
				// lets the "Chara12FadeInOut" trigger blend the two; afterwards Prev takes the new
				// sprite and is hidden again.
				CharaCenterPrevImg.gameObject.SetActive(true);
				CharaFadeController.SetTrigger("Chara12FadeInOut");
				yield return new WaitForSeconds(.25f);
				CharaCenterPrevImg.sprite = spriteAsset;
				CharaCenterPrevImg.gameObject.SetActive(false);
				// Unlike the other three cases, a crossfade leaves fadeflg at 0.
				fadeflg = 0;

                spriteAsset = null;
                Resources.UnloadUnusedAssets();

			}else if(assetName == "empty"){
                CharaFadeController.SetTrigger("Chara12FadeOut");
                yield return new WaitForSeconds(.25f);

                CharaCenterImg.sprite = spriteAsset;
                CharaCenterPrevImg.sprite = spriteAsset;
                fadeflg = 1;
			}else{
				Debug.Log("EMPTY CENTER :: 06");
				fadeflg = 1;
			}

            // The local reference is dropped before Unity unloads unreferenced assets, so only the
            // Images keep the shown sprite in use.
            spriteAsset = null;
            Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Uses the same case selection as the centre, keyed on "empty_left", but changes no layout and
    /// no fadeflg; when the requested sprite is already shown, only the unload runs.
    /// </summary>
    private IEnumerator CharaFadeLeft(string assetName, Sprite spriteAsset)
    {

        string imageName1 = CharaLeftImg.sprite.name;
        string imageName2 = CharaLeftPrevImg.sprite.name;

		Color visible = new Color(1f, 1f, 1f, 1f);
		Color invisible = new Color(1f, 1f, 1f, 0f);

		TouchScreen.SetActive(false);
		
			if(imageName1 == "empty_left" &&  assetName != "empty_left" ){

                CharaLeftImg.sprite = spriteAsset;
                CharaLeftFadeController.SetTrigger("Chara1FadeIn");
				
				yield return new WaitForSeconds(.25f);

				CharaLeftPrevImg.sprite = spriteAsset;

            
			}else if( imageName1 != assetName &&  assetName != "empty_left" ){

				Debug.Log("<color=yallow>MEYHOD *CharaFadeLeft* "+story.method+"</color>");

				CharaLeftImg.sprite = spriteAsset;

			
				// Prev is made opaque white before the crossfade so the outgoing sprite shows;
				// after the wait it is either dimmed or made transparent.
				CharaLeftPrevImg.color = visible;

				CharaLeftFadeController.SetTrigger("Chara12FadeInOut");
				yield return new WaitForSeconds(.25f);
				CharaLeftPrevImg.sprite = spriteAsset;

				// story is read after the wait, so it reflects the latest SetCharaSprites call if
				// another began during those 0.25 s. Under W-RIGHT the left pair is the
				// background, so both images keep the 139/255 grey instead of Prev being hidden.
				if(story.method.Equals("W-RIGHT")){
					CharaLeftImg.GetComponent<Image>().color = new Color(139f/255f,139f/255f,139f/255f,255f/255f);
					CharaLeftPrevImg.GetComponent<Image>().color = new Color(139f/255f,139f/255f,139f/255f,255f/255f);
				}else{
					CharaLeftPrevImg.color = invisible;
				}

			}else if(assetName == "empty_left"){

				CharaLeftFadeController.SetTrigger("Chara12FadeOut");
				Debug.Log("<color=yallow>MEYHOD *CharaFadeLeft01* "+story.method+"</color>");
                yield return new WaitForSeconds(.25f);
                CharaLeftImg.sprite = spriteAsset;
                CharaLeftPrevImg.sprite = spriteAsset;

			}

            spriteAsset = null;
            Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Mirrors CharaFadeLeft with the "empty_right" marker; here W-LEFT is the case where the right
    /// pair stays dimmed instead of the Prev image turning transparent.
    /// </summary>
    private IEnumerator CharaFadeRight(string assetName, Sprite spriteAsset)
    {

        string imageName1 = CharaRightImg.sprite.name;
        string imageName2 = CharaRightPrevImg.sprite.name;

		Color visible = new Color(1f, 1f, 1f, 1f);
		Color invisible = new Color(1f, 1f, 1f, 0f);

		TouchScreen.SetActive(false);

			
			if(imageName1 == "empty_right" &&  assetName != "empty_right" ){

                    CharaRightImg.sprite = spriteAsset;
                    CharaRightFadeController.SetTrigger("Chara1FadeIn");
					
					yield return new WaitForSeconds(.25f);

					CharaRightPrevImg.sprite = spriteAsset;

            
			}else if( imageName1 != assetName &&  assetName != "empty_right" ){

                    CharaRightImg.sprite = spriteAsset;

			
					CharaRightPrevImg.color = visible;


                    CharaRightFadeController.SetTrigger("Chara12FadeInOut");
					yield return new WaitForSeconds(.25f);
					CharaRightPrevImg.sprite = spriteAsset;

				if(story.method.Equals("W-LEFT")){
					CharaRightImg.GetComponent<Image>().color = new Color(139f/255f,139f/255f,139f/255f,255f/255f);
					CharaRightPrevImg.GetComponent<Image>().color = new Color(139f/255f,139f/255f,139f/255f,255f/255f);
				}else{
					CharaRightPrevImg.color = invisible;
				}

			}else if(assetName == "empty_right"){

				CharaRightFadeController.SetTrigger("Chara12FadeOut");
				yield return new WaitForSeconds(.25f);
				CharaRightImg.sprite = spriteAsset;
				CharaRightPrevImg.sprite = spriteAsset;

			}

            spriteAsset = null;
            Resources.UnloadUnusedAssets();
    }
									

	/// <summary>
	/// Finishes its work in the first frame: it sets the centre root's scale and position from
	/// chara[0], turns touch back on, then yields once. Blocks are tested 1 to 10 and the last
	/// match wins, so "10" first gets 1.65 at (-56,120) from "1", then 1.6 at (-68,110).
	/// </summary>
	private IEnumerator CharaZoomIn() {

		TouchScreen.SetActive(false);

		int nameflg2 = 0;

		if(chara[0].Contains("1")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.65f,1.65f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-56f,120f);
			positionx = -56f;
			positiony = 120f;
			nameflg2 = 1;
		}
		if(chara[0].Contains("2")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f,1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,70f);
			positionx = 0f;
			positiony = 70f;
			nameflg2 = 1;
		}
		if(chara[0].Contains("3")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f,1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}
		if(chara[0].Contains("4")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f,1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}
		if(chara[0].Contains("5")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f,1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}
		if(chara[0].Contains("6")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f,1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}
		if(chara[0].Contains("7")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f,1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,118f);
			positionx = 0f;
			positiony = 118f;
			nameflg2 = 1;
		}
		if(chara[0].Contains("8")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f,1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-34f,118f);
			positionx = 0f;
			positiony = 118f;
			nameflg2 = 1;
		}
		// For code 9 only the scale changes; the root keeps the origin position set earlier in
		// this call.
		if(chara[0].Contains("9")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f,1.6f);
			positionx = -34f;
			positiony = 476f;
			nameflg2 = 1;
		}
		if(chara[0].Contains("10")){
			CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.6f,1.6f);
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-68f,110f);
			positionx = 0f;
			positiony = 110f;
			nameflg2 = 1;
		}

		// When no code matched, for instance chara[0] "", the root moves to (0,568) with its scale
		// unchanged.
		if(nameflg2 != 1){
			CharaCenter.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,568f);
		}

		TouchScreen.SetActive(true);

		yield return null;
	}

	/// <summary>
	/// Sets the centre root to scale 1.1 for every code. For each matching code it stores the
	/// offset in xaxis and position for CharaFade's next crossfade, and it moves CharaCenter00/01
	/// right away only when fadeflg is 1, which within one SetCharaSprites call means CharaFade
	/// found the same sprite already shown. The last match wins, as in the fade.
	/// </summary>
	private IEnumerator CharaZoomOut() {
		
		Debug.Log("ズームアウト");

		TouchScreen.SetActive(false);

		CharaCenter.GetComponent<RectTransform>().localScale = new Vector2(1.1f,1.1f);

		int nameflg = 0;
		if(chara[0].Contains("1")){
			if(fadeflg == 1){
			CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f,182f);
			CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-19f,182f);
			}
			position = 182f;
			xaxis = -19f;
			nameflg = 1;
		}
		if(chara[0].Contains("2")){
			if(fadeflg == 1){
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,109f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,109f);
			}
			position = 109f;
			xaxis = 0f;
			nameflg = 1;
		}
		if(chara[0].Contains("4")){
			if(fadeflg == 1){
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
			}
			position = 108f;
			xaxis = 0f;
			nameflg = 1;
		}
		if(chara[0].Contains("3")){
			if(fadeflg == 1){
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,222f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,222f);
			}
			position = 222f;
			xaxis = 0f;
			nameflg = 1;
		}
		if(chara[0].Contains("6")){
			if(fadeflg == 1){
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,250f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,250f);
			}
			position = 250f;
			xaxis = 0f;
			nameflg = 1;
		}
		if(chara[0].Contains("7")){
			if(fadeflg == 1){
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
			}
			position = 25f;
			xaxis = 0f;
			nameflg = 1;
		}
		if(chara[0].Contains("5")){
			if(fadeflg == 1){
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,252f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,252f);
			}
			position = 252f;
			xaxis = 0f;
			nameflg = 1;
		}
		if(chara[0].Contains("8")){
			if(fadeflg == 1){
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25f);
			}
			position = 25f;
			xaxis = 0f;
			nameflg = 1;
		}
		if(chara[0].Contains("9")){
			if(fadeflg == 1){
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f,235f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f,235f);
			}
			position = 235f;
			xaxis = -33f;
			nameflg = 1;
		}
		if(chara[0].Contains("10")){
			if(fadeflg == 1){
				CharaCenter00.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
				CharaCenter01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,108f);
			}
			position = 108f;
			xaxis = 0f;
			nameflg = 1;
		}


		TouchScreen.SetActive(true);

		yield return null;
	}
}
