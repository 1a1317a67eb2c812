using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picture in a talk message: a stamp, an event stamp or a reply image, loaded through the
/// talk screen's ResRequest. The loading marker goes away when the picture arrives.
/// </summary>
public class ThumbNailList : MonoBehaviour
{
	public Image ThumbNail;
	public GameObject MiniLoading;

	// スタンプ
	public void SetStampData(string fileName, Api.ResRequest resRequest)
	{
		Begin();
		resRequest.GetStampImage(fileName, SetSprite);
	}

	// イベントスタンプ
	public void SetEventStampData(string fileName, string eventMasterId, Api.ResRequest resRequest)
	{
		Begin();
		resRequest.GetEventStampImage(fileName, eventMasterId, SetSprite);
	}

	// 返信画像
	public void SetReplyImageData(string fileName, Api.ResRequest resRequest)
	{
		Begin();
		resRequest.GetReplyImage(fileName, SetSprite);
	}

	private void Begin()
	{
		gameObject.SetActive(true);
		ThumbNail.sprite = null;
		MiniLoading.SetActive(true);
	}

	/// <summary>
	/// On failure the marker stays, as the other thumbnails of the game do.
	/// </summary>
	private void SetSprite(bool isSuccess, Sprite sp)
	{
		if (isSuccess)
		{
			ThumbNail.sprite = sp;
			MiniLoading.SetActive(false);
			sp = null;
		}
	}
}
