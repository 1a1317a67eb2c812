// Stand-in for the scroll-snap helper scripts (ScrollSnapSelector2, ScrollSnapSelector3) of paged scroll views: keeps the page counts and the current page; not the scripts.
using UnityEngine;

/// <summary>
/// A paged scroll view. The pages run along the axis whose page count was set last (horizontal
/// until SetVerticalPages is called); NextPage, PrevPage and SetPage move along it and stay within
/// the pages once a count is set. NoScroll stops the paging until a page count is set again.
/// </summary>
public class ScrollSnapSelector2 : MonoBehaviour
{
	private int horizontalPages;
	private int verticalPages;
	private int horizontalIndex;
	private int verticalIndex;
	private bool vertical;
	private bool scrollable = true;

	public int GetHorizontalIndex()
	{
		return horizontalIndex;
	}

	public int GetVerticalIndex()
	{
		return verticalIndex;
	}

	/// <summary>The number of horizontal pages.</summary>
	public int GetHorizontalIndexMax()
	{
		return horizontalPages;
	}

	public void SetHorizontalPages(int pages)
	{
		horizontalPages = pages;
		vertical = false;
		scrollable = true;
		horizontalIndex = Clamp(horizontalIndex, horizontalPages);
	}

	public void SetVerticalPages(int pages)
	{
		verticalPages = pages;
		vertical = true;
		scrollable = true;
		verticalIndex = Clamp(verticalIndex, verticalPages);
	}

	public void InitScrollPosition()
	{
		horizontalIndex = 0;
		verticalIndex = 0;
	}

	public void NoScroll()
	{
		scrollable = false;
	}

	public void NextPage()
	{
		SetPage((vertical ? verticalIndex : horizontalIndex) + 1);
	}

	public void PrevPage()
	{
		SetPage((vertical ? verticalIndex : horizontalIndex) - 1);
	}

	public void SetPage(int page)
	{
		if (!scrollable)
		{
			return;
		}
		if (vertical)
		{
			verticalIndex = Clamp(page, verticalPages);
		}
		else
		{
			horizontalIndex = Clamp(page, horizontalPages);
		}
	}

	/// <summary>Within 0 .. pages - 1; with no page count set, only not below 0.</summary>
	private static int Clamp(int page, int pages)
	{
		if (pages > 0 && page > pages - 1)
		{
			page = pages - 1;
		}
		return page < 0 ? 0 : page;
	}
}

/// <summary>The banner carousel's selector: it stays on its first page, as nothing here scrolls it.</summary>
public class ScrollSnapSelector3 : MonoBehaviour
{
	public int GetHorizontalIndex()
	{
		return 0;
	}
}
