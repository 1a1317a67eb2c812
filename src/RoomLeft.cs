/*
 * A button that moves the group talk view back through GroupTalkSceneController, and each frame
 * hides itself and stops taking taps while the controller's AreaId is 0.
 */
using UnityEngine;

public class RoomLeft : MonoBehaviour
{
    public void Tapped()
    {
        FindObjectOfType<GroupTalkSceneController>().TappedPrev();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Read every frame, so the button follows AreaId changes without being notified.
        if (FindObjectOfType<GroupTalkSceneController>().AreaId == 0)
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
            gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
        else
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().enabled = true;
            gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
    }
}
