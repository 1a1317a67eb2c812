/// <summary>
/// Reply of gacha.php (setting).
/// </summary>
public class GachaSetting
{
	public TGacha[] t_gacha;
	public TItem[] t_item;
	public TGachaSample[] t_gacha_sample;
}
