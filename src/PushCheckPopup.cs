using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the view references that PushBg fills in. The Name and CharaImage fields are written from
/// outside.
/// </summary>
public class PushCheckPopup : MonoBehaviour {

    public Text Name;

    public Image CharaImage;

    public Sprite[] CharaSprites;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
