/*
 * Row for a room that is waiting to recover. SetData stores the room id and title, and each frame
 * the remaining recovery time is copied from the area time manager that matches the id.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoRoomList : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public string talk_room_master_id;

    public Text LimitTime;

    public Text Title;

    public void SetData(TalkRoomMaster talkRoomMaster)
    {
        this.talk_room_master_id = talkRoomMaster.talk_room_master_id;
        Title.text = talkRoomMaster.title;
    }
    
	// Update is called once per frame
	void Update () {
        // Ids "1", "2" and "3" map to AreaTimeManager, AreaTimeManager02 and AreaTimeManager03;
        // any other id leaves the text unchanged. Before SetData the id is null and Equals throws.
        if (this.talk_room_master_id.Equals("1"))
        {
            this.LimitTime.text = "あと " + FindObjectOfType<AreaTimeManager>().GetRestRecoveryTimeLabel();
        }
        if (this.talk_room_master_id.Equals("2"))
        {
            this.LimitTime.text = "あと " + FindObjectOfType<AreaTimeManager02>().GetRestRecoveryTimeLabel();
        }
        if (this.talk_room_master_id.Equals("3"))
        {
            this.LimitTime.text = "あと " + FindObjectOfType<AreaTimeManager03>().GetRestRecoveryTimeLabel();
        }
	}
}
