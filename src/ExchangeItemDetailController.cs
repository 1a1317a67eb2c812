/*
 * Fills the item detail popup. SetItemDetail shows a loading indicator and requests the card image
 * by file name through LoadImageProgress. On success it sets the image, skill, title and a rarity
 * sprite chosen from rare1 to rare5. ClosePopup resets the image to the trans sprite and hides the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeItemDetailController : MonoBehaviour
{

    public GameObject DetailPopup;
    public Image CardImage;
    public Text CardSkill;
    public Text CardTitle;
    public GameObject LoadStar;

    public Image Rare;
    public Sprite trans;

    public Sprite rare1;
    public Sprite rare2;
    public Sprite rare3;
    public Sprite rare4;
    public Sprite rare5;




    public void SetItemDetail(string filename, string skill, string title, string rare)
    {
        LoadStar.SetActive(true);
        // On failure nothing is updated, so LoadStar stays visible.
        LoadImageProgress.Instance.ContinueRequest(2, filename, new LoadImageProgress.CallBackObjects((isSuccess, result) =>
        {

            if (isSuccess)
            {
                CardImage.sprite = result;
                CardSkill.text = skill;
                CardTitle.text = title;
                // A null rare, or any value other than "1" to "5", leaves Rare showing whatever
                // sprite it had before.
                if(rare != null)
                {
                    switch (rare)
                    {
                        case "1":
                            Rare.sprite = rare1;
                            break;
                        case "2":
                            Rare.sprite = rare2;
                            break;
                        case "3":
                            Rare.sprite = rare3;
                            break;
                        case "4":
                            Rare.sprite = rare4;
                            break;
                        case "5":
                            Rare.sprite = rare5;
                            break;
                    }

                }

                LoadStar.SetActive(false);
            }
        }));
    }       

    public void ClosePopup()
    {
        // SetItemDetail does not clear the image before loading, so this reset keeps the previous
        // card from showing on the next open until the new one arrives.
        CardImage.sprite = trans;
        DetailPopup.SetActive(false);
    }
}
