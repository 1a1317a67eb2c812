/*
 * Holds an avatar controller reference and six outfit slot click handlers; all six handler bodies
 * are empty, so clicks change nothing.
 */
using UnityEngine;

public class LockerRoomSettingUIController : MonoBehaviour
{
    [SerializeField] CharaAvatarController AvatarController;

    public void OnClickChengeHead()
    {

    }
    public void OnClickChengeNeck()
    {

    }
    public void OnClickChengeInner()
    {

    }
   public void  OnClickChengeOuter()
    {

    }
   public void  OnClickChengeBottoms()
    {

    }
   public void  OnClickChengeShoes()
    {

    }
}
