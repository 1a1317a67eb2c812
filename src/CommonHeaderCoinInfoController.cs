/*
 * Writes the player's coin count into a text field, left-padded with grey zeros to six characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonHeaderCoinInfoController : MonoBehaviour
{
    [SerializeField]
    private Text Coin;

    public void SetCoinText()
    {
        // E.g. a coin string "123" gives gapcount 3 and shows grey "000" before 123; six or more
        // characters give zero or a negative gap, so no padding.
        int gapcount = 6 - SingletonMonoBehaviour<Me>.Instance.getCoin().Length;
        string gapstring = this.ZeroCountUpReturn(gapcount);

        Coin.text = "<color=#666666>" + gapstring + "</color>" + SingletonMonoBehaviour<Me>.Instance.getCoin();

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
