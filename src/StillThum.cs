/*
 * Shows one album thumbnail, loads its image by file name and, when tapped, opens the collection
 * scene's still detail view for the same album.
 */
using UnityEngine;
using UnityEngine.UI;

public class StillThum : MonoBehaviour {
	private Api.ResRequest res;
	private TUserAlbum album;

	public Image CardImage;

	// Use this for initialization
	void Start( ) {
	}

	// Update is called once per frame
	void Update( ) {
	}

	public void SetData(TUserAlbum album_) {
		album = album_;
		// A null user_album_id marks an album entry that cannot be opened. The button is disabled,
		// no image is requested, and Tapped makes the same check.
		if (album_.user_album_id == null) {
			gameObject.GetComponent<Button>().interactable = false;
			return;
		}

		Debug.Log("StillThum :: SetData :: " + album.file_name);

		// The request component is added once and then reused on later SetData calls.
		if (res == null) {
			res = gameObject.AddComponent<Api.ResRequest>();
		}
		res.GetAlbumThumbnailImage(album.file_name + ".png", (isSuccess, sp) => {
			if (isSuccess) {
				CardImage.sprite = sp;
				sp = null;
			}
		});
	}

	void OnEnable( ) {

	}

	public void Tapped( ) {
		if(album.user_album_id != null){
			FindObjectOfType<CollectionSceneController>().TappedChractorStillDetail();
			FindObjectOfType<CollectionSceneController>().StillDetail.GetComponent<CollectionStillDetail>().SetData(album);
		}
	}
}
