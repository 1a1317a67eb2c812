using UnityEngine;

public class CharaBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
    }
    private float timeleft;
    public string CharaId;
    public GameObject Badge;

	// Update is called once per frame
	void Update () {
        // Polled every frame so the badge tracks the count for CharaId; zero or below hides it.
        if (SingletonMonoBehaviour<DataManeger>.Instance.GetCharaBadge(CharaId) > 0)
        {
            Badge.SetActive(true);
        }
        else
        {
            Badge.SetActive(false);
        }
    }
}
