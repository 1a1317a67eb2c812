using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail panel for an avatar item: rarity star, title and skill text.
/// </summary>
public class GachaAvatorList : MonoBehaviour
{
    public Image Star;
    public Text Title;
    public Text Skill;
    public void SetData(Sprite star, string title,string skill)
    {
        Star.sprite = star;
        Title.text = title;
        Skill.text = skill;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
