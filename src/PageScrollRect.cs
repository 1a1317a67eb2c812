/*
 * A horizontal ScrollRect that snaps to whole pages when a drag ends. Awake caches the page width
 * from the content's GridLayoutGroup. prevPageIndex carries the last snapped page between drags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PageScrollRect : ScrollRect {
    private float pageWidth;
    private int prevPageIndex;

    protected override void Awake()
    {
        base.Awake();
        // 1ページのサイズを計算しておく
        var grid = content.GetComponent<GridLayoutGroup>();
        // The content must carry a GridLayoutGroup, e.g. cell 280 plus spacing 20 gives 300.
        pageWidth = grid.cellSize.x + grid.spacing.x;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        // 慣性だと正確にスナップさせられないのでいったん慣性をとめる
        StopMovement();

        // 現在のページ
        var pageIndex = Mathf.RoundToInt(content.anchoredPosition.x / pageWidth);

        // 一度ドラッグした場合は正確に1ページ分だけスクロールするようにする
        if (pageIndex == prevPageIndex && Mathf.Abs(eventData.delta.x) >= 5f) {
            // With width 300, content at x -320 rounds to page -1. If that equals the previous
            // page and delta.x is -8, the target becomes page -2, at -600.
            pageIndex += (int)Mathf.Sign(eventData.delta.x);
        }

        // アンカー位置をいい感じのところに移動
        var x = pageIndex * pageWidth;
        content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);
        prevPageIndex = pageIndex;
    }
}
