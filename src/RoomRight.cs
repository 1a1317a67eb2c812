/*
 * Counterpart of the left arrow: a tap calls TappedRight on GroupTalkSceneController, and each
 * frame the button hides itself and stops taking taps while the controller's AreaId is 2.
 */
using UnityEngine;

public class RoomRight : MonoBehaviour
{
    public void Tapped()
    {
        FindObjectOfType<GroupTalkSceneController>().TappedRight();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame, so the button comes back as soon as AreaId changes.
        if (FindObjectOfType<GroupTalkSceneController>().AreaId == 2)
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
