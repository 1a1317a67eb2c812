using UnityEngine;
using UnityEngine.UI;

public class GroupTalkSubmitButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The sprite follows the button's interactable state every frame, so other code only needs
        // to toggle interactable.
        if (this.gameObject.GetComponent<Button>().interactable)
        {
            this.gameObject.GetComponent<Image>().sprite = On;
        }
        else
        {
            this.gameObject.GetComponent<Image>().sprite = Off;
        }
	}

    public Sprite On;
    public Sprite Off;

}
