/*
 * Replaces the Image sprite on this object with the Mypage header background.
 */
using UnityEngine;
using UnityEngine.UI;


public class CommonHeaderBgController : MonoBehaviour
{
    [SerializeField]
    private Sprite MypageBgSprite; // Mypageだけ画像変わるので

    public void ChangeBgMypage()
    {
        this.GetComponent<Image>().sprite = MypageBgSprite;
    }
}
