using UnityEngine;
using UnityEngine.UI;

public class NotEnoughJuelPopup : MonoBehaviour
{

    public Text CountText;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void TappedShop()
    {
        CommonPopupManager.Instance.viewShopCoinPopup();
    }

    /// <summary>
    /// Refreshes the coin count each time the popup is enabled.
    /// </summary>
    void OnEnable()
    {
        CountText.text = Me.Instance.getCoin()+"個";
    }


}
