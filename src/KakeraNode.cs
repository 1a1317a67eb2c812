using UnityEngine;
using UnityEngine.UI;

public class KakeraNode : MonoBehaviour {
    
    public Image ItemImage;
    public Text NUmberTxt;
  

    public void SetData(items item)
    {
        // Shows the fragment count with an "x" prefix, for example "x3".
        NUmberTxt.text = "x" + item.overlap_item_amount;
    }


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
