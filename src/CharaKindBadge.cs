/*
 * Shows this object's Image only when DataManeger reports a positive badge count for the given
 * character and kind. The check runs only inside SetData, because Update is empty, so the badge
 * does not change until SetData is called again.
 */
using UnityEngine;

public class CharaKindBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    public void SetData(string CharaId_,string kind_)
    {
        CharaId = CharaId_;
        kind = kind_;

        if (SingletonMonoBehaviour<DataManeger>.Instance.GetCharaBadge(CharaId, kind) > 0)
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
        }
    }
    private float timeleft;
    public string CharaId;
    public string kind;

	// Update is called once per frame
	void Update () {
    }
}
