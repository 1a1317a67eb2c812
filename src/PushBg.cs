/*
 * Shows a personal-message banner. SetData fills the name, a shortened message and the character
 * image, and also fills the linked PushCheckPopup; Tapped opens that popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushBg : MonoBehaviour {

    public Text Name;
    public Text Message;

    public Sprite[] CharaSprites;

    public Image CharaImage;

    public PushCheckPopup pushCheckPopup;

	// Use this for initialization
	void Start () {
	
	}

    public void SetData(string name, string message, string charaId)
    {
        // A fixed name inside the sender name is replaced by the player's last name plus first
        // name.
        Name.text = name.Replace("緒方やよい", SingletonMonoBehaviour<Me>.Instance.getLastName() + SingletonMonoBehaviour<Me>.Instance.getFirstName());

        message = message.Replace("【やよい】", SingletonMonoBehaviour<Me>.Instance.getLastName());

        // Long messages are cut. For example, a 10-character message becomes its first 6
        // characters plus an ellipsis.
        if (message.Length > 6)
        {
            message = message.Substring(0, 6) + "…";
        }

        Message.text = message;

        // charaId is parsed as an index into CharaSprites, so it must be numeric and inside the
        // array.
        this.CharaImage.sprite = this.CharaSprites[int.Parse(charaId)];

        this.pushCheckPopup.CharaImage.sprite = this.CharaSprites[int.Parse(charaId)];

        this.pushCheckPopup.Name.text = name.Replace("緒方やよい", SingletonMonoBehaviour<Me>.Instance.getLastName() + SingletonMonoBehaviour<Me>.Instance.getFirstName()) + "から個人メッセージが届いたよ！\n移動しますか？";
    }
	
    public void Tapped()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(this.pushCheckPopup.gameObject, () =>
        {
            
        });
    }

	// Update is called once per frame
	void Update () {
	
	}
}
