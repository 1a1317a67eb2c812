/*
 * Builds one cell of the gacha item list: Init shows the item's name, icon and rarity star and
 * keeps the item, and DetailClick hands that item to the GachaDetailSelectController found under a
 * fixed hierarchy path so its detail popup opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaDetailContentController : MonoBehaviour {

    public Image Icon;
    public Text ItemName;
    public Image Star;
    public Sprite rare1;
    public Sprite rare2;
    public Sprite rare3;
    public Sprite rare4;
    public Sprite rare5;

    public items items;

    public void Init(items item,Sprite icon)
    {
        items = item;
        ItemName.text = item.title;
        Icon.sprite = icon;
        // A rare value outside "1" to "5" matches no branch and leaves Star's existing sprite
        // unchanged.
        if (item.rare == "1")
        {
            Star.sprite = rare1;
        }
        if (item.rare == "2")
        {
            Star.sprite = rare2;
        }
        if (item.rare == "3")
        {
            Star.sprite = rare3;
        }
        if (item.rare == "4")
        {
            Star.sprite = rare4;

        }
        if (item.rare == "5")
        {
            Star.sprite = rare5;
        }
    }

    //ガチャ詳細へ
    public void DetailClick()
    {
        GameObject.Find("Canvas/Popup/GachaItemListPopup/Bg/ScrollView/ScrollContent").GetComponent<GachaDetailSelectController>().SetGachaDetail(items);
    }
}
