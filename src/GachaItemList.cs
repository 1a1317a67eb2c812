/*
 * Sets up one cell of the gacha result grid: first-time items get the new badge and open their
 * details when tapped, while items already owned get a duplicate animation whose start is
 * staggered by the cell's index.
 */
using UnityEngine;
using System.Collections;

public class GachaItemList : MonoBehaviour {

    public Animator DoubleAnime;
    public GameObject New;
    items item;

    public void SetAnime(int index,items item_)
    {
        item = item_;
        Debug.Log("SetAnime :: " + item.is_overlap);
        if (item.is_overlap.Equals("false"))
        {
            New.SetActive(true);
            DoubleAnime.enabled = false;
        }
        else
        {
            New.SetActive(false);
            // The delay is 0.2 seconds per index, so the cell at index 3 starts its animation
            // after 0.6 seconds.
            StartCoroutine(DelayAnimation(index));
        }
        Debug.Log("SetAnime :: "+index);
    }

    public void Tapped()
    {
        // Relies on SetAnime having stored item first; taps on duplicate items are ignored.
        if (item.is_overlap.Equals("false"))
        {
            FindObjectOfType<GachaResultController>().gachaItemDetailPopup.SetGachaDetail(item);
        }
    }

    private IEnumerator DelayAnimation(float delay)
    {
        yield return new WaitForSeconds(0.2f * delay);
        DoubleAnime.enabled = true;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
