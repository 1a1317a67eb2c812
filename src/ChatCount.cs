using UnityEngine;
using UnityEngine.UI;


public class ChatCount : MonoBehaviour
{
    public Image S1;
    public Sprite[] numbers;

    /// <summary>
    /// numbers needs score+1 sprites; negatives are ignored so the display stays unchanged.
    /// </summary>
    public void SetScore(int score)
    {
        if(score >= 0)
        {
            S1.sprite = numbers[score];
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Five chats are allowed per session, so TalkCount 2 shows 3.
        int leftScore = 5 - FindObjectOfType<GroupTalkSceneController>().TalkCount;

        SetScore(leftScore);
    }
}
