/*
 * Each SetData call destroys the previous rows in the grid and builds one ResultCharaList1 row per
 * character.
 */
using UnityEngine;

public class GroupTalkResultPopup : MonoBehaviour {
    public GameObject Grid;
    public GameObject List;

    private TUserChara[] userCharas;

    public void SetData(TUserChara[] userCharas_)
    {
        userCharas = userCharas_;
        SetScrollView();
    }

    private void SetScrollView()
    {
        foreach (Transform child in Grid.transform)
        {
            // Destroy takes effect at the end of the frame, so old rows remain children while the
            // new ones are added.
            Destroy(child.gameObject);
        }
        for(int i = 0; i < userCharas.Length; i ++)
        {
            GameObject cLlist = Instantiate(List);
            cLlist.transform.SetParent(Grid.transform);
            // Resets scale to 1, since SetParent keeps world scale and would otherwise change
            // local scale under a scaled parent.
            cLlist.transform.localScale = new Vector3(1, 1, 1);
            cLlist.GetComponent<ResultCharaList1>().SetData(userCharas[i]);

        }
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
