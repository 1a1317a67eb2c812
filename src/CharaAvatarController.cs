/*
 * Groups serialized references to eight avatar part components, from Origin to Shoes, together
 * with private CharaAvatar and MySettingAvatar fields.
 */
using UnityEngine;

public class CharaAvatarController : MonoBehaviour
{
    [SerializeField]
    private Origin Origin;
    [SerializeField]
    private Head Head;
    [SerializeField]
    private Neck Neck;
    [SerializeField]
    private OuterBack OuterBack;
    [SerializeField]
    private Inner Inner;
    [SerializeField]
    private OuterFront OuterFront;
    [SerializeField]
    private Bottoms Bottoms;
    [SerializeField]
    private Shoes Shoes;

    private CharaAvatar DefaultAvatar;
    private MySettingAvatar SetAvatar;
}
