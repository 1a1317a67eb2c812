/*
 * Tracks whether the player's balloon is still typing: Talk passes the text to TypingText and sets
 * IsTalking, and Update clears it on the first frame TypingText reports typing has stopped.
 */
using UnityEngine;


public class GroupTalkMyBaloonController : MonoBehaviour
{
    [SerializeField]
    private TypingText BaloonText;

    private bool _isTalking;
    public bool IsTalking
    {
        get
        {
            return _isTalking;
        }
    }
    public void Talk(string text)
    {
        BaloonText.SetText(text);
        _isTalking = true;
    }
    void Update()
    {
        if (_isTalking)
        {
            // タイピング中じゃなければ会話終了
            if (BaloonText.IsTyping == false)
            {
                _isTalking = false;
            }
        }
    }
}
