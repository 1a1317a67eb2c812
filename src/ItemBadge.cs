/*
 * Shows this object's Image when DataManeger has a positive badge count for the item id passed to
 * SetData. It is checked only when SetData is called.
 */
using UnityEngine;

public class ItemBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    public void SetData(string ItemId_)
    {
        ItemId = ItemId_;

        if (SingletonMonoBehaviour<DataManeger>.Instance.GetItemBadge(ItemId) > 0)
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
        }
    }
    private float timeleft;
    public string ItemId;


	// Update is called once per frame
	void Update () {
    }
}
