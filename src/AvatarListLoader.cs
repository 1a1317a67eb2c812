/*
 * Loads an item's thumbnail into this object's Image and hides its MiniLoading child once the
 * sprite arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarListLoader : MonoBehaviour {

	//SetData
	public void SetData (TItem item, Api.ResRequest resR) {
		string fileName = item.file_name + ".png";
		if (fileName != null) {
			// Items with an event_master_id use the event thumbnail request, which also takes that
			// id; all others use the plain change-thumbnail request. A failed load leaves the
			// loading indicator showing.
			if (item.event_master_id != null) {
				resR.GetEventChangeThumbnailImage (fileName, item.event_master_id, (isSuccess, sp) => {
					if (isSuccess) {
						gameObject.GetComponent<Image> ().sprite = sp;
						gameObject.transform.Find ("MiniLoading").gameObject.SetActive (false);
						sp = null;
					}
				});
			} else {
				resR.GetChangeThumbnailImage (fileName, (isSuccess, sp) => {
					if (isSuccess) {
						gameObject.GetComponent<Image> ().sprite = sp;
						gameObject.transform.Find ("MiniLoading").gameObject.SetActive (false);
						sp = null;
					}
				});
			}
		} else {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
		}
	}
}
