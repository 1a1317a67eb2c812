/*
 * Sets an avatar Image's sprite, either loaded from Resources by a numeric character id or passed
 * in directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class Origin : MonoBehaviour {

	public Image AvatorImage;

	public Origin(){

	}

	public void SetDefault(string charaId){
		DataManeger dm = FindObjectOfType<DataManeger>();

		// charaId must parse as an integer within OriginFileNames' range, or Parse or the indexer
		// throws.
		string path = dm.OriginFileNames[int.Parse (charaId)];

		//Load Resources/Avater/path. Convert to Sprite
		AvatorImage.sprite = Resources.Load<Sprite> ("Avater/" + path);
	}

	public void SetSprite(Sprite sp){
		AvatorImage.sprite = sp;
		sp = null;
		Destroy (sp);
	}

	void Start () {
	}

	void Update () {
	}
}
