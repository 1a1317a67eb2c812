using UnityEngine;

public class AvatorCharaBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
    }
    private float timeleft;
    public GameObject BagdeImage;
    public string cahar_id;

	// Update is called once per frame
	void Update () {
        // Checked every frame for the character in cahar_id, set in the inspector; counts above
        // zero show the badge.
        if (SingletonMonoBehaviour<DataManeger>.Instance.GetAvatorBadgeCharaId(cahar_id) > 0)
        {
            BagdeImage.SetActive(true);
        }
        else
        {
            BagdeImage.SetActive(false);
        }
    }
}
