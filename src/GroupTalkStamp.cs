/*
 * Shows one stamp item. SetData loads the sprite file_name + ".png" through ResRequest, IsCheck
 * toggles the checkmark by item id, and Tapped reports the item id and sprite to StampSelctPopup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupTalkStamp : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
	}

    public TUserItem item;

    public void SetData(TUserItem item_)
    {
        this.item = item_;
        // The ResRequest component is added once and reused by later SetData calls.
        if (res == null)
        {
            res = gameObject.AddComponent<Api.ResRequest>();
        }
        res.GetStampImage(this.item.file_name + ".png",
            (isSuccess, sp) =>
        {
            // On failure the previous sprite stays.
            if (isSuccess)
            {
                this.StampImage.sprite = sp;
                sp = null;
            }
        }
        );
    }

    public void IsCheck(string itemId)
    {
        if (itemId.Equals(this.item.item_id))
        {
            this.Check.SetActive(true);
        }
        else
        {
            this.Check.SetActive(false);
        }
    }

    public void Tapped()
    {
        FindObjectOfType<StampSelctPopup>().SetStamp(this.item.item_id, StampImage.sprite);
    }
    
	// Update is called once per frame
	void Update () {
	
	}

    Api.ResRequest res = null;

    public Image StampImage;

    public GameObject Check;
}
