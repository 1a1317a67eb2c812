/// <summary>
/// Reply of gacha.php (draw).
/// </summary>
public class GachaDraw
{
	public TUser[] t_user;
	public TItem[] t_item;
}
