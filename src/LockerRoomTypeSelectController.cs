/*
 * Rebuilds the avatar type tiles for one character. It clears the old tiles, reads the scene
 * controller's AvaterData, and adds one tile for each owned type, telling each tile its character
 * index and type index.
 */
using UnityEngine;

public class LockerRoomTypeSelectController : MonoBehaviour
{
    [SerializeField] GameObject AvaterType;

    /// <summary>
    /// アバター種類呼び出し
    /// </summary>
    public void SetAvaterType(string charaid)
    {
        RemoveScroll();

     
      var data=SingletonMonoBehaviour<LockerRoomSceneController>.Instance.AvaterData;


        // charaid is one-based, so "3" reads chara_id[2]. i starts at 1, so avatar_type[0] never
        // gets a tile.
        for (int charaIndex = int.Parse(charaid)-1, i = 1; i < data.avatar.avatar_list.chara_id[charaIndex].avatar_type.Length; i++)
        {
            // Only types whose has_get is the string "1" get a tile.
            if(SingletonMonoBehaviour<LockerRoomSceneController>.Instance.AvaterData.avatar.avatar_list.chara_id[charaIndex].avatar_type[i].has_get == "1"){
            Debug.Log("アバター種類設置");
                GameObject go = Instantiate(this.AvaterType);
                go.transform.SetParent(this.transform);
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                go.GetComponent<RectTransform>().localPosition = new Vector3(go.GetComponent<RectTransform>().localRotation.x, go.GetComponent<RectTransform>().localRotation.y, 0f);
                go.GetComponent<LockerRoomTypeContentSetting>().Init(charaIndex, i);
            }
        }
    }

    public void RemoveScroll()
    {
        foreach (Transform n in transform)
        {
            // Destroy is deferred to the end of the frame, so removed tiles still count as
            // children until then.
            Destroy(n.gameObject);
        }
    }
}
