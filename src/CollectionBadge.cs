using UnityEngine;

public class CollectionBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
    void OnEnable()
    {
        // Evaluated only on enable, so the badge shows the count from when the panel opened until
        // it is reopened.
        if (SingletonMonoBehaviour<DataManeger>.Instance.GetCollectionBadge()> 0)
        {
            BagdeImage.SetActive(true);
        }
        else
        {
            BagdeImage.SetActive(false);
        }
    }
    private float timeleft;
    public GameObject BagdeImage;
    // Update is called once per frame
    void Update () {
        
    }
}
