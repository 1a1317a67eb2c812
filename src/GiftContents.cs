using Api;
using Init;
using UnityEngine;
using UnityEngine.UI;

public class GiftContents : MonoBehaviour
{
    public Image ItemImage;     // UI Image
    private ResRequest res;

    public GiftContents()
    {
    }

    // Image display from AssetBundle
    public void SetData(string fileName)
    {
        // The loader is added on the first call only and reused by later calls.
        if (res == null)
        {
            res = gameObject.AddComponent<ResRequest>();
        }

        // Callers pass the bare name; if loading fails, the previous sprite stays.
        res.GetItemImage(fileName + ".png", (isSuccess, sp) =>
        {
            if (isSuccess)
            {
                // Image Settings
                ItemImage.sprite = sp;
                sp = null;
            }
        });
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
