/// <summary>
/// One sample image of a gacha.
/// </summary>
public class TGachaSample
{
	public string file_name;
	public string version;
	public string gacha_sample_id;
	public string episode_talk_id;
}
