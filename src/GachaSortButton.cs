/*
 * Drives one sort option in the gacha detail list. IsCheck shows or hides the check mark and
 * recolours the title. Each tap handler sends the button's Title text and its kind or charaId to
 * GachaDetailSelectController, found with FindObjectOfType.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaSortButton : MonoBehaviour
{
    public GameObject Check;
    public int id;

    public string kind;
    public string charaId;

    public Text Title;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void IsCheck( bool is_check )
    {
        Check.SetActive(is_check);

        if( is_check )
        {
            // Colours are given as 0–255 byte values divided by 255f to fit Unity's 0–1 range; the
            // float divisor keeps this from becoming integer division, which would give 0.
            Title.color = new Color(185 / 255f, 115 / 255f, 255 / 255f);
        }
        else
        {
            Title.color = new Color(2 / 255f, 2 / 255f, 52 / 255f);
        }
    }

    public void TappedKind()
    {
        FindObjectOfType<GachaDetailSelectController>().SetSortText(Title.text);
        FindObjectOfType<GachaDetailSelectController>().SortKind(kind);
    }

    public void TappedChara()
    {
        FindObjectOfType<GachaDetailSelectController>().SetSortText(Title.text);
        FindObjectOfType<GachaDetailSelectController>().SortChara(charaId);
    }

    public void TappedAll()
    {
        FindObjectOfType<GachaDetailSelectController>().SetSortText(Title.text);
        FindObjectOfType<GachaDetailSelectController>().SortALL();
    }
}
