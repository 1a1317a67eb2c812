/*
 * Shows or hides the badge object from DataManeger's count for one kind.
 */
using UnityEngine;

public class KindBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
        Debug.Log("KindBadge ########################");

        // Enabling re-runs the check with the kind already stored, so the badge is refreshed each
        // time the object becomes active.
        SetData(kind);
    }
    public void SetData(string kind_)
    {
        kind = kind_;

        if (SingletonMonoBehaviour<DataManeger>.Instance.GetKindBadge(kind) > 0)
        {
            BagdeImage.SetActive(true);
        }
        else
        {
            BagdeImage.SetActive(false);
        }
    }
    private float timeleft;
    public string kind;
    public GameObject BagdeImage;

	// Update is called once per frame
	void Update () {
    }
}
