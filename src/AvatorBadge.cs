using UnityEngine;

public class AvatorBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
    }
    private float timeleft;
    public GameObject BagdeImage;

	// Update is called once per frame
	void Update () {
        // Re-read every frame so the badge follows the count without an event; any positive count
        // shows it.
        if (SingletonMonoBehaviour<DataManeger>.Instance.GetAvatorBadge()> 0)
        {
            BagdeImage.SetActive(true);
        }
        else
        {
            BagdeImage.SetActive(false);
        }
    }
}
