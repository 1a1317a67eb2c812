/*
 * One row of a room list: SetData shows a room title and keeps the room's id and title, and a tap
 * hands those two values to GroupTalkSceneController.ChatStart.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomList : MonoBehaviour
{
    public Text Title;
    private TalkRoomMaster talkRoomMaster;
    public string talk_room_master_id;
    public string room_title;

    public void SetData(TalkRoomMaster talkRoomMaster_)
    {
        talkRoomMaster = talkRoomMaster_;
        Title.text = talkRoomMaster.title;
        // Copied into fields so Tapped has them without reading the master record again.
        talk_room_master_id = talkRoomMaster.talk_room_master_id;
        room_title = talkRoomMaster.title;
        Debug.Log(talkRoomMaster.talk_room_master_id);
    }

    public void Tapped()
    {
        Debug.Log("talkRoomMaster.talk_room_master_id " + talk_room_master_id);
        FindObjectOfType<GroupTalkSceneController>().ChatStart(talk_room_master_id, room_title);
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
