/*
 * SetData shows the outline and a loader, then downloads the episode thumbnail through a
 * ResRequest added once and reused, and shows it on success. OnEnable clears old content.
 */
using UnityEngine;
using UnityEngine.UI;

public class StillThumPopup : MonoBehaviour {

	private Api.ResRequest res;
	public Image ThumImage;
	public GameObject MiniLoading;
	public Text Outline;

	public void SetData(string episodeId, string outline){
		Outline.text = outline;
		MiniLoading.SetActive (true);
		if (res == null) {
			res = this.gameObject.AddComponent<Api.ResRequest>();
		}

		this.res.GetImageByUrl("https://game-assets.example/assets/still/main_map/",episodeId+".png",(isSuccess,sp) => {
			if(isSuccess) {
				this.ThumImage.sprite = sp;
				sp = null;
				MiniLoading.SetActive (false);
				// Frees the previous sprite, which lost its last reference when it was replaced.
				Resources.UnloadUnusedAssets();
			}
		});
	}

	void OnEnable()
	{
		Outline.text = string.Empty;
		ThumImage.sprite = null;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
