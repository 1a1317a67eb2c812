/*
 * Each time it is enabled, it reads the selected character from the collection scene and shows or
 * hides the badge object according to DataManeger's count for that character and this kind.
 */
using UnityEngine;

public class CollectionCharaKindBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
    void OnEnable()
    {
        CharaId = FindObjectOfType<CollectionSceneController>().SelectedCharactor.ToString();
        SetData(CharaId, kind);
    }
    private float timeleft;
    public string CharaId;
    public string kind;
    public GameObject BagdeImage;

    public void SetData(string CharaId_, string kind_)
    {
        // This tests the kind field as it stands before the argument is stored, so a component
        // whose kind is "0" never stores new values and never changes its badge.
        if (kind.Equals("0"))
        {
            return;
        }
        CharaId = CharaId_;
        kind = kind_;
        if (SingletonMonoBehaviour<DataManeger>.Instance.GetCharaBadge(CharaId, kind) > 0)
        {
            BagdeImage.SetActive(true);
        }
        else
        {
            BagdeImage.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update () {
	}
}
