/// <summary>
/// Reply of user_talk_status.php: how many replies the player may still add.
/// </summary>
public class UserTalkStatus
{
	public UserReply user_reply;
	public string max_add_count;
	public TReplyImage[] t_reply_image;
}
