/*
 * Toggles selection markers on one character cell in the character select grid. Tapped runs two
 * separate checks against LockerRoomMyPageSettingController. When OneSelect is not active, the
 * Center marker toggles and is kept unique across the grid. When TwoSelect is not active, the Left
 * and Right markers toggle, and the controller's CheckLeft and CheckRight results decide which one
 * is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockerSelectedChara : MonoBehaviour
{
    public string CharaId;
    public GameObject Center;
    public GameObject Left;
    public GameObject Right;

    private GameObject parent;
    private GameObject target;

    public void Tapped()
    {
        if (!FindObjectOfType<LockerRoomMyPageSettingController>().OneSelect.activeInHierarchy)
        { 
            if (Center.activeInHierarchy)
            {
                Center.SetActive(false);
            }
            else
            {
                // Before this cell's Center is shown, Center is hidden on the grid children named
                // "1" to "7", so at most one of them stays marked.
                for (int i = 1; i <= 7; i++)
                {
                    parent = GameObject.Find("Canvas/Popup/CharactorSelectPopup/Bg/CharactorGrid");
                    target = parent.transform.Find(i.ToString() + "/Center").gameObject;
                    target.SetActive(false);
                }
                Center.SetActive(true);
            }   
        }

        if (!FindObjectOfType<LockerRoomMyPageSettingController>().TwoSelect.activeInHierarchy)
        {
            // A second tap on a cell that already has Left or Right clears both markers.
            if (Left.activeInHierarchy || Right.activeInHierarchy)
            {
                Left.SetActive(false);
                Right.SetActive(false);
            }
            else
            {
                // Left is tried first; Right is shown only when CheckLeft returns true and
                // CheckRight returns false, and when both return true, nothing is shown.
                if (!FindObjectOfType<LockerRoomMyPageSettingController>().CheckLeft(CharaId))
                {
                    Left.SetActive(true);
                }
                else if (!FindObjectOfType<LockerRoomMyPageSettingController>().CheckRight(CharaId))
                {
                    Right.SetActive(true);
                }
            }
        }
    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }
}
