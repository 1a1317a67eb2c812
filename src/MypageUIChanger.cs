/*
 * On start, activates the main background object and hides the event background image's
 * GameObject; Awake also looks up a CachingLoadAssetBundle component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MypageUIChanger : MonoBehaviour {

	public GameObject Bg;
	public Image EventBg;
	public Image EventBtn;

	private CachingLoadAssetBundle cachingLoadAssetBundle;
	
	void Awake() {
		this.cachingLoadAssetBundle = gameObject.GetComponent<CachingLoadAssetBundle> ();
	}

	void Start () {
		this.Bg.SetActive (true);
		this.EventBg.gameObject.SetActive (false);
	}

}
