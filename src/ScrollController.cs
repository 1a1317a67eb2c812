using UnityEngine;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour
{
    public ScrollRect scrollRect;
    public GameObject Content;

    /// <summary>
    /// Sets verticalNormalizedPosition so row index lands near the middle. The Content must use a
    /// GridLayoutGroup, and its height must exceed the view height, or the divisor is zero or
    /// negative.
    /// </summary>
    public void SetCenterItem(int index)
    {
        // Set ScrollRect so that the skelton of
        // the selected character comes to the center

        Debug.Log("SetCenterItem :: index :: " + index);

        float height;

        // Total height of the Content, including the Item you want to display and higher
        height = Content.GetComponent<RectTransform>().sizeDelta.y;

        float content_height;

        // Height when Item are stacked
        // Cell Height + Spacing Height
        content_height = Content.GetComponent<GridLayoutGroup>().cellSize.y + Content.GetComponent<GridLayoutGroup>().spacing.y;

        // The height of the ScrollRect frame.
        float viewRectHeight;
        // sizeDelta gives the real height only when the anchors don't stretch vertically.
        viewRectHeight = scrollRect.GetComponent<RectTransform>().sizeDelta.y;


        float viewHeightHalf = viewRectHeight * 0.5f;       // Height of ScrollRect Half
        float contentHeightHalf = height * 0.5f;            // Height of Content

        Debug.Log("content_height :: " + content_height);

        // Total height of Item + 1
        float target = content_height + height;
        // Number of Items subtracted from Unreachable base
        target -= (content_height * index);

        Debug.Log("taget 01:: " + target);

        // (Coordinates to move-Initial position of ScrollRect) ÷ Total length that can be moved
        target = (target - viewRectHeight) / (height - viewRectHeight);

        Debug.Log("taget 02:: " + target);
        Debug.Log("index :: " + index);
        Debug.Log("height :: " + height);

        // Example: height 1000, row step 100, view 400, index 2 gives 1100 - 200 = 900, then (900
        // - 400) / 600 = 0.83. The value isn't clamped to 0..1.
        scrollRect.verticalNormalizedPosition = target;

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
