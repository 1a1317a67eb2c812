/*
 * Places a spawned character in its parent with the position and scale in MyTransform, which must
 * be set before Init is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupTalkChibiCharaController : MonoBehaviour
{
    [SerializeField]
    private Image MyImage;
    public TalkChibiCharaTransform MyTransform
    {
        get;set;
    }
    public Sprite MySprite
    {
        get;set;
    }
    public void Init()
    {
        // The two-argument Vector3 sets z to 0 in both position and scale; a negative ScaleX
        // mirrors the character.
        transform.localPosition = new Vector3(MyTransform.Posx, MyTransform.PosY);
        transform.localScale = new Vector3(MyTransform.ScaleX, MyTransform.ScaleY);
    }
}
