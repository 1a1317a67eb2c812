using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One food in the card popup's food list: the food's picture and how many were given out of how
/// many the next level needs.
/// </summary>
public class GiftFoodNode : MonoBehaviour
{
	public Image FoodIcon;
	public Text FoodText;
	public GameObject MiniLoading;

	private Api.ResRequest res;

	/// <summary>
	/// A level with no next_need_count is the last one, so only the count shows.
	/// </summary>
	public void SetData(TCardLevel cardLevel)
	{
		if (cardLevel.next_need_count == null) {
			FoodText.text = "<color=#FF0A81FF>" + cardLevel.count + "</color>";
		} else {
			FoodText.text = "<color=#FF0A81FF>" + cardLevel.count + "</color>/" + cardLevel.next_need_count;
		}

		if (cardLevel.t_item == null) {
			MiniLoading.SetActive(false);
			return;
		}

		if (res == null) {
			res = gameObject.AddComponent<Api.ResRequest>();
		}
		MiniLoading.SetActive(true);
		res.GetItemImage(cardLevel.t_item.file_name + ".png", (isSuccess, sp) => {
			if (isSuccess) {
				FoodIcon.sprite = sp;
				MiniLoading.SetActive(false);
				sp = null;
			}
		});
	}
}
