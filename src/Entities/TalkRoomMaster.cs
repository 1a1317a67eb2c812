/// <summary>
/// One group talk room.
/// </summary>
public class TalkRoomMaster
{
	public string talk_room_master_id;
	public string title;
	public string need_master_level;
}
