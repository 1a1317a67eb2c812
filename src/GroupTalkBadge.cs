/*
 * Counts, every frame, the area timers that have at least one point and shows that count on the
 * badge, hiding the badge when it is zero.
 */
using UnityEngine;

public class GroupTalkBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public GameObject Badge;
    public UnityEngine.UI.Text CountText;
    private int BadgeUpdate()
    {
        int count = 0;
        if (FindObjectOfType<AreaTimeManager>().point >= 1)
        {
            count++;
        }
        // Areas two and three count only from master levels 25 and 40. At level 30, for example,
        // area three is skipped, so the count is at most 2. The level string must parse as an int.
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getMasterLevel()) >= 25)
        {
            if (FindObjectOfType<AreaTimeManager02>().point >= 1)
            {
                count++;
            }
        }
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getMasterLevel()) >= 40)
        {
            if (FindObjectOfType<AreaTimeManager03>().point >= 1)
            {
                count++;
            }
        }
        return count;
    }
    // Update is called once per frame
    void Update () {
        int count = BadgeUpdate();
		if(count>0)
        {
            Badge.SetActive(true);
            CountText.text = count.ToString();
        }
        else
        {
            Badge.SetActive(false);
        }
	}
}
