using UnityEngine;
using UnityEngine.UI;

public class LimitedRoomList : MonoBehaviour
{
    public NeedLevel needLevel;

    public Text Title;
    public Text Txt;

    // Use this for initialization
    void Start()
    {
    }

    public void SetData(TalkRoomMaster talkRoomMaster)
    {
        this.Title.text = talkRoomMaster.title;

        // need_master_level must be numeric, or int.Parse throws.
        this.needLevel.SetLevel(int.Parse(talkRoomMaster.need_master_level));
    }

    // Update is called once per frame
    void Update()
    {
    }
}
