/// <summary>
/// The group of a group talk.
/// </summary>
public class TGroup
{
	public string talk_room_group_id;
	public string group_id;
}
