/// <summary>
/// One sample image of a limited gacha.
/// </summary>
public class TLimitedGachaSample
{
	public string file_name;
	public string version;
	public string limited_gacha_sample_id;
	public string episode_talk_id;
}
