/*
 * Fills a purchase confirmation each time the popup is enabled: the current coins, the single-draw
 * or ten-draw cost chosen by DataManeger.Instance.is_one, and the balance left after paying.
 */
using UnityEngine;
using Api.V1.Entity;
using UnityEngine.UI;

public class GachaCoinPopup : MonoBehaviour {
    public Text BeforeCoin;
    public Text AfterCoin;
    public Text ConfirmText;


    void OnEnable()
    {
        BeforeCoin.text = Me.Instance.getCoin() + "個";
        int after = 0;
        if (DataManeger.Instance.is_one)
        {
            // Coins and costs are strings parsed with int.Parse, which throws on non-numeric text;
            // 100 coins and a cost of 30 show 70, and a cost above the balance shows a negative
            // count.
            after = int.Parse(Me.Instance.getCoin()) - int.Parse(DataManeger.Instance.selectedGacheItem.one_coin);
            ConfirmText.text = "ジュエル" + DataManeger.Instance.selectedGacheItem.one_coin + "個を使用して\nガチャを引きますか";
        }
        else
        {
            after = int.Parse(Me.Instance.getCoin()) - int.Parse(DataManeger.Instance.selectedGacheItem.ten_coin);
            ConfirmText.text = "ジュエル" + DataManeger.Instance.selectedGacheItem.ten_coin + "個を使用して\n10連ガチャを引きますか";
        }
        
        AfterCoin.text = after+ "個";
    }


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
