using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row in the talk voice list. It shows the voice text in place of a skill.
/// </summary>
public class GachaTalkVoiceList : MonoBehaviour {

    public Image Star;
    public Text Title;
    public Text VoiceText;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
	}

    public void SetData(Sprite star, string title, string voice_text)
    {
        Star.sprite = star;
        Title.text = title;
        VoiceText.text = voice_text;
    }
}
