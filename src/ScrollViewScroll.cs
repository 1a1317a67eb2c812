/*
 * Shifts GachaRect horizontally by a fixed 1150 units per call: leftchange adds to x and
 * rightchange subtracts from it, with no bound on how far it travels.
 */
using UnityEngine;

public class ScrollViewScroll : MonoBehaviour
{

    public GameObject GachaRect;
    Vector2 rect;

    public void leftchange()
    {
        // Wholesale:StackOverflow
        rect = GachaRect.GetComponent<RectTransform>().anchoredPosition;
        rect.x = rect.x + 1150;
        GachaRect.GetComponent<RectTransform>().anchoredPosition = rect;
    }

    public void rightchange()
    {
        // Wholesale:StackOverflow
        rect = GachaRect.GetComponent<RectTransform>().anchoredPosition;
        rect.x = rect.x - 1150;
        GachaRect.GetComponent<RectTransform>().anchoredPosition = rect;
    }
}
