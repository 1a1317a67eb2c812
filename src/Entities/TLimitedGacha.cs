/// <summary>
/// One gacha of the limited_gacha.php setting reply.
/// </summary>
public class TLimitedGacha
{
	public string five_coin;
	public string one_coin;
	public string file_name;
	public string is_draw;
	public string is_draw_five;
	public string is_draw_my_chara;
}
