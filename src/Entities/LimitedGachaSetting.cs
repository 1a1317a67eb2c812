/// <summary>
/// Reply of limited_gacha.php (setting).
/// </summary>
public class LimitedGachaSetting
{
	public TLimitedGacha[] t_limited_gacha;
	public TItem[] t_item;
	public TLimitedGachaSample[] t_limited_gacha_sample;
}
