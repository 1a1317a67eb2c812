/// <summary>
/// Reply of group_talk.php (init): the talk rooms, the members and the player's talk status.
/// </summary>
public class GroupTalk
{
	public GroupTalkMember[] group_member;
	public TalkRoomMaster[] talk_room_master;
	public string yokoyari_timing;
	public string yokoyari_chara_name;
	public TUserItem[] stamp;
	public string yokoyari_episode_talk_id;
	public UserTalkStatus user_talk_status;
	public TUserChara[] t_user_chara;
	public TGroup t_group;
	public string yokoyari_message;
	public string yokoyari_chara_id;
	public GroupTalkData[] group_talk_data;
}
