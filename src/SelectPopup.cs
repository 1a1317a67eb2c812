/*
 * Handles OK on the pay-select popup. Whether the CoinOn toggle is active picks coin or ticket
 * payment for GachaSceneController.SelectPay.
 */
using UnityEngine;

public class SelectPopup : MonoBehaviour {

    public GameObject CoinOn;

    // Use this for initialization
    void Start () {
        
    }

    // Update is called once per frame
    void Update () {
        
    }

    public void TappedOK()
    {
        Debug.Log("CoinOn.activeInHierarchy :: " + CoinOn.activeInHierarchy);
        // activeInHierarchy is also false when a parent of CoinOn is inactive, and in that case
        // ticket payment is chosen.
        if (CoinOn.activeInHierarchy)
        {
            FindObjectOfType<GachaSceneController>().SelectPay(true);
        }
        else
        {
            FindObjectOfType<GachaSceneController>().SelectPay(false);
        }
    }
}
