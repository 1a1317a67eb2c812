/*
 * Rebuilds the item scroll list for one character. It sets the type thumbnail, destroys the
 * current cells and clears the six item numbers on the scene controller singleton. Then, for each
 * of the six part slots that has a thumbnail, it instantiates an AvaterItem cell under this
 * transform. Each cell is filled through Init with its sprite, file name, item number and an owned
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockerRoomItemSelectController:MonoBehaviour
{
	[SerializeField] GameObject AvaterItem;
	[SerializeField] GameObject TypeThum;
	int has_getflg;

	/// <summary>
	/// アバターアイテムを設置する
	/// </summary>
	/// <param name="charaid"></param>
	/// <param name="typeid"></param>
	/// <param name="thum"></param>
	public void SetAvaterItem(string charaid, int typeid, Sprite thum)
	{
		//チャラ絵を指定
		TypeThum.GetComponent<Image>().sprite = thum;

		//現在のスクロールビューの子供を削除
		RemoveScroll();

		//lockerに保存してあるチャラのデータを取得 
		LockerRoom LR = SingletonMonoBehaviour<LockerRoomSceneController>.Instance.AvaterData;
		// The parsed id indexes the per-character arrays; for example, "2" reads
		// itemthumimages[2][0] through [2][5].
		int chara = int.Parse(charaid);
		
		//取得するのに備えてnullにしておく
		SingletonMonoBehaviour<LockerRoomSceneController>.Instance.head_itemno=null;
		SingletonMonoBehaviour<LockerRoomSceneController>.Instance.neck_itemno=null;
		SingletonMonoBehaviour<LockerRoomSceneController>.Instance.outer_itemno=null;
		SingletonMonoBehaviour<LockerRoomSceneController>.Instance.inner_itemno=null;
		SingletonMonoBehaviour<LockerRoomSceneController>.Instance.shoes_itemno=null;
		SingletonMonoBehaviour<LockerRoomSceneController>.Instance.bottoms_itemno=null;

		Debug.Log("アバターアイテム設置");
		//一つずつアバターを生成  0-->head, 1-->neck, 2-->outer, 3-->inner, 4-->bottoms, 5-->shoes

		for(int i=0; i<6; i++)
		{
			// A slot with a null thumbnail creates no cell, so the list can hold fewer than six
			// items.
			if(SingletonMonoBehaviour<LockerRoomSceneController>.Instance.itemthumimages[chara][i] != null)
			{
				// The flag is reset for each slot and becomes 1 only when that slot's *_has string
				// is exactly "1". For example, if i is 2 and outer_has is "1", the cell gets 1 and
				// its Lock is hidden.
				has_getflg=0;
				if (i == 0&&SingletonMonoBehaviour<LockerRoomSceneController>.Instance.head_has=="1"){Debug.Log("あたま");has_getflg=1;}
				if (i == 1&&SingletonMonoBehaviour<LockerRoomSceneController>.Instance.neck_has=="1"){Debug.Log("くび");has_getflg=1;}
				if (i == 2&&SingletonMonoBehaviour<LockerRoomSceneController>.Instance.outer_has=="1"){Debug.Log("あうたー");has_getflg=1;}
				if (i == 3&&SingletonMonoBehaviour<LockerRoomSceneController>.Instance.inner_has=="1"){Debug.Log("いんなー");has_getflg=1;}
				if (i == 4&&SingletonMonoBehaviour<LockerRoomSceneController>.Instance.bottoms_has=="1"){Debug.Log("ぼとむす");has_getflg=1;}
				if (i == 5&&SingletonMonoBehaviour<LockerRoomSceneController>.Instance.shoes_has=="1"){Debug.Log("くつ");has_getflg=1;}

				GameObject content = Instantiate(AvaterItem);
				content.transform.SetParent(this.transform);
				// SetParent keeps the world transform by default, which can change the local
				// scale, so the scale is set back to 1.
				content.GetComponent<RectTransform>().localScale=new Vector3(1f, 1f, 1f);
				content.GetComponent<RectTransform>().localPosition=new Vector3(content.GetComponent<RectTransform>().localRotation.x, content.GetComponent<RectTransform>().localRotation.y, 0);
				content.GetComponent<LockerRoomItemContentSetting> ().Init(SingletonMonoBehaviour<LockerRoomSceneController>.Instance.itemthumimages [chara][i] ,SingletonMonoBehaviour<LockerRoomSceneController>.Instance.itemfilenames[chara][i], chara, SingletonMonoBehaviour<LockerRoomSceneController>.Instance.itemno[chara][i] ,has_getflg);
			}
		}

	}
	/// <summary>
	/// 表示しているスクロールビューを削除
	/// </summary>
	public void RemoveScroll()
	{
		foreach(Transform child in transform)
		{
			// Destroy takes effect at the end of the frame, so the old children still exist while
			// the new cells are added.
			Destroy(child.gameObject);
		}
	}

}
