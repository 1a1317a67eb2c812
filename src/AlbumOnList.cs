/*
 * Shows one still's thumbnail in a list entry: SetData requests the image by the still's file name
 * plus ".png" through the given ResRequest, and on success sets the sprite, hides the MiniLoading
 * child and, after a short wait, runs the entry's Animator at normal speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AlbumOnList : MonoBehaviour {
	private TStill still;

	//SetData
	public void SetData (int index, TStill still_, Api.ResRequest resR) {
		still = still_;
		string fileName = still.file_name + ".png";
		Debug.Log (still.file_name);
		if (fileName != null) {
			resR.GetAlbumThumbnailImage (fileName, (isSuccess, sp) => {
				if (isSuccess) {
					gameObject.GetComponent<Image> ().sprite = sp;
					StartCoroutine (ShowNode ());
					sp = null;
				}
			});
		} else {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
		}
	}

	IEnumerator ShowNode () {
		gameObject.transform.Find ("MiniLoading").gameObject.SetActive (false);
		yield return new WaitForSeconds (0.01f);
		gameObject.GetComponent<Animator> ().speed = 1.0f;
	}
}
