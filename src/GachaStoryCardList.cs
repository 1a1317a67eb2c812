using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row in the story card list, filled only through SetData.
/// </summary>
public class GachaStoryCardList : MonoBehaviour {

    public Image Star;
    public Text Title;
    public Text Skill;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
	}

    public void SetData(Sprite star, string title, string skill)
    {
        Star.sprite = star;
        Title.text = title;
        Skill.text = skill;
    }
}
