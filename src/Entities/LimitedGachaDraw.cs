/// <summary>
/// Reply of limited_gacha.php (draw).
/// </summary>
public class LimitedGachaDraw
{
	public TUser[] t_user;
	public TItem[] t_item;
}
