/// <summary>
/// One new-item badge: the key and value stored in the badge table.
/// </summary>
public class ItemBadges
{
	public string key;
	public string value;
}
