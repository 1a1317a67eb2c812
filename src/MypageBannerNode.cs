/*
 * Asks resR for the banner image named by file_name; on success, it sets this object's Image
 * sprite and hides MiniLoading. A null file name leaves the node unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

public class MypageBannerNode : MonoBehaviour
{
	public GameObject MiniLoading;

	public void SetData(int index, TBanner banner, ResRequest resR)
	{
		string fileName = banner.file_name;
		if(fileName != null)
		{			
			resR.GetBannerImage(fileName, delegate(bool isSuccess, Sprite sp) {
				if(isSuccess)
				{
					this.gameObject.GetComponent<Image>().sprite = sp;
					MiniLoading.SetActive(false);
					sp = null;
				}
			});
		}
	}
}
