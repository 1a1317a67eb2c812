/*
 * Each frame, shows the player's life count across three digit images and the recovery-time label
 * in a text. The count is read as a digit string from Me.Instance.getGameLife(). The hundreds and
 * tens images are disabled when the string is too short. Each digit character indexes the numbers
 * array, so it needs ten sprites ordered 0 to 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeCounter : MonoBehaviour {

	public Image S100;
	public Image S10;
	public Image S1;
    public Text TimeText;

	public Sprite[] numbers;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        SetCOunt();
	}

    void SetCOunt()
    {
        if (Me.Instance != null)
        {
            if (Me.Instance.getGameLife().Length < 3)
                S100.enabled = false;
            else
                S100.enabled = true;

            if (Me.Instance.getGameLife().Length < 2)
                S10.enabled = false;
            else
                S10.enabled = true;

            // A LifePointManager must exist in the scene, and it is searched for on every frame.
            TimeText.text = FindObjectOfType<LifePointManager>().GetRestRecoveryTimeLabel();

            // Digits are taken from the end of the string, e.g. "57" gives hundreds numbers[0]
            // (hidden), tens 5 and ones 7.
            if (Me.Instance.getGameLife().Length > 2)
                S100.sprite = numbers[int.Parse(Me.Instance.getGameLife().Substring(Me.Instance.getGameLife().Length - 3, 1))];
            else
                S100.sprite = numbers[0];
            if (Me.Instance.getGameLife().Length > 1)
                S10.sprite = numbers[int.Parse(Me.Instance.getGameLife().Substring(Me.Instance.getGameLife().Length - 2, 1))];
            else
                S10.sprite = numbers[0];
            S1.sprite = numbers[int.Parse(Me.Instance.getGameLife().Substring(Me.Instance.getGameLife().Length - 1, 1))];
        }
    }
}
