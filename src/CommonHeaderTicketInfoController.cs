/*
 * Fills the header ticket area: free tickets appear as up to three icons or a no-ticket image, and
 * bought tickets as text padded with grey zeros. Both counts are read as strings from the Me
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonHeaderTicketInfoController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] FreeTicketImages;
    [SerializeField]
    private GameObject NoTicketImage;
    [SerializeField]
    private Text BuyTicketText;

    public void SetImageToFreeTicket()
    {
        // Icons light from the end of the array: 1 ticket shows only index 2, 2 shows indices 1
        // and 2, and 3 shows all three. A count outside 0 to 3 matches no case and leaves every
        // image as it was; a non-numeric string makes int.Parse throw.
        switch (int.Parse(SingletonMonoBehaviour<Me>.Instance.getFreeTicket()))
        {
            case 0:
                {
                    FreeTicketImages[0].SetActive(false);
                    FreeTicketImages[1].SetActive(false);
                    FreeTicketImages[2].SetActive(false);
                    NoTicketImage.SetActive(true);
                    break;
                }
            case 1:
                {
                    FreeTicketImages[0].SetActive(false);
                    FreeTicketImages[1].SetActive(false);
                    FreeTicketImages[2].SetActive(true);
                    NoTicketImage.SetActive(false);
                    break;
                }
            case 2:
                {
                    FreeTicketImages[0].SetActive(false);
                    FreeTicketImages[1].SetActive(true);
                    FreeTicketImages[2].SetActive(true);
                    NoTicketImage.SetActive(false);
                    break;
                }
            case 3:
                {
                    FreeTicketImages[0].SetActive(true);
                    FreeTicketImages[1].SetActive(true);
                    FreeTicketImages[2].SetActive(true);
                    NoTicketImage.SetActive(false);
                    break;
                }
        }
    }

    public void SetBuyTicketText()
    {
        // Pads to four characters after a leading plus: "7" becomes "+" and grey "000" before 7;
        // four or more characters get no zeros.
        int gapcount = 4 - SingletonMonoBehaviour<Me>.Instance.getBuyTicket().Length;
        string gapstring = this.ZeroCountUpReturn(gapcount);

        BuyTicketText.text = "+<color=#666666>" + gapstring + "</color>" + SingletonMonoBehaviour<Me>.Instance.getBuyTicket();

    }

    private string ZeroCountUpReturn(int cnt)
    {
        string buf = string.Empty;
        if (cnt <= 0)
            return buf;

        for (int i = 0; i < cnt; i++)
        {
            buf += "0";
        }
        return buf;
    }


}
