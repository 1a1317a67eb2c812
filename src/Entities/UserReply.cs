/// <summary>
/// How many replies the player has added, and with which items.
/// </summary>
public class UserReply
{
	public string add_count;
	public string[] itemIds;
}
