/*
 * Handles the group talk text form. A send shows the player's own balloon, emits the text through
 * WebSocketTalkManager, clears and locks the input and increments the scene's TalkCount, then
 * hides the balloon two seconds later. FullScreen and TextEnd change the system bars and screen
 * orientation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GroupTalkFormController : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.InputField InputText;
    public GameObject MyBaloon;
    public Animator MyBaloonAnime;
    public UnityEngine.UI.Text MyBaloonText;
    public GameObject MyStamp;
    public GameObject NavigationBarHide;

    public int screen_with;
    public int screen_height;

    // Use this for initialization
    void Start ()
    {
        screen_with = Screen.width;
        screen_height = Screen.height;
    }
    public void FullScreen()
    {
        ApplicationChrome.dimmed = true;
        ApplicationChrome.navigationBarState = ApplicationChrome.States.Hidden;
    }
    public void TextEnd()
    {
        // Started by name, so the coroutine method must keep exactly this name.
        StartCoroutine("NvigatorHide");
    }
    public IEnumerator NvigatorHide()
    {
        yield return new WaitForSeconds(0.1f);
        // Sets landscape and then portrait in the same frame, 0.1 seconds after text entry ends,
        // leaving the screen in portrait.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.orientation = ScreenOrientation.Portrait;
    }

    public void OnClickSendBtn()
    {
        Debug.Log("OnClickSendBtn");
      
        // Empty input sends nothing and leaves the field editable.
        if (!InputText.text.Equals(string.Empty))
        {
            // Replays the balloon's current animator state from normalized time 0, so each send
            // restarts the animation.
            MyBaloonAnime.Play(MyBaloonAnime.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0.0f);
            MyBaloon.SetActive(true);
            MyStamp.SetActive(false);
            SingletonMonoBehaviour<WebSocketTalkManager>.Instance.EmitGroupTalk(InputText.text);
            InputText.text = string.Empty;
            MyBaloonText.text = string.Empty;
            // Stays disabled after each send; this method does not enable it again.
            InputText.interactable = false;
            FindObjectOfType<GroupTalkSceneController>().TalkCount++;
            StartCoroutine("HideMyBaloon");
        }
        
    }
    public IEnumerator HideMyBaloon()
    {
        yield return new WaitForSeconds(2f);
        MyBaloon.SetActive(false);
    }
}
