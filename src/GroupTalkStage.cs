/*
 * Lights up this stage button while the scroll snap page equals index, swapping the sprite and the
 * title color every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupTalkStage : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (FindObjectOfType<ScrollSnapSelector2>().GetHorizontalIndex() == index)
        {
            ButtonImage.sprite = On;
            Title.color = new Color(1, 1, 1, 1);
        }
        else
        {
            ButtonImage.sprite = Off;
            // The off color is a dark navy; the on color is white.
            Title.color = new Color(0.007843138f, 0.007843138f, 0.20392157f, 1);
        }
	}

    public Sprite On;
    public Sprite Off;

    public Image ButtonImage;

    public Text Title;

    public int index;

}
