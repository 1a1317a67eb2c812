/*
 * Fills a grid with one thumbnail per album of the selected character, and refreshes it each time
 * the list is enabled.
 */
using System.Collections.Generic;
using LitJson;

using UnityEngine;
using Api;
using UnityEngine.UI;

public class CollectionStillList : MonoBehaviour {

	CollectionAPI collectionAPI;
	public GameObject Grid;
	public GameObject List;

	public Text Name;

	TUserAlbum[] albums;

	void OnEnable() {
		// Clears the selected character's album badge as soon as the list opens.
		SingletonMonoBehaviour<DataManeger>.Instance.DeleteCharaBadge (FindObjectOfType<CollectionSceneController> ().SelectedCharactor.ToString(), "album");

		Name.text = FindObjectOfType<CollectionSceneController>().Names[FindObjectOfType<CollectionSceneController>().SelectedCharactor];

		if (collectionAPI == null) {
			// Added once and reused on later enables.
			collectionAPI = gameObject.AddComponent<CollectionAPI> ();
		}

		collectionAPI.Request ("album", FindObjectOfType<CollectionSceneController>().SelectedCharactor, delegate (bool isSuccess, Collection collection) {
			// On failure, the grid keeps whatever thumbnails it already had.
			if (isSuccess) {
				albums = collection.album;
				SetScrollView();
			}
		});
	}

	private void SetScrollView(){

		// Destroy is deferred to the end of the frame, so old thumbnails are removed after the new
		// ones are added.
		foreach (Transform child in Grid.transform) {
			GameObject.Destroy(child.gameObject);
		}
		
		for(int i = 0 ; i <albums.Length ; i++){
			GameObject list = Instantiate(List);
			list.transform.SetParent(Grid.transform);
			list.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			list.GetComponent<StillThum>().SetData(albums[i]);
	
		}
	}

	void Start () {
	}

	void Update () {
	
	}
}
