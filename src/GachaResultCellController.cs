using UnityEngine;
using UnityEngine.UI;
using Api;

/// <summary>
/// One cell of a multi-draw result. This class only turns the "new" label on, never off.
/// </summary>
public class GachaResultCellController : MonoBehaviour
{
    [SerializeField]
    private GameObject newtext;
    [SerializeField]
    private GameObject gachaimg;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetActiveNewText()
    {
        newtext.SetActive(true);
    }

    public void SetGachaImg(Sprite gimg)
    {
        gachaimg.GetComponent<Image>().sprite = gimg;
    }
}
