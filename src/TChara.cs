/// <summary>
/// Character row with a name, three time-of-day voice fields and is_main, all strings.
/// </summary>
public class TChara
{
	public string chara_id;
	public string chara_name;
	public string morning_voice;
	public string noon_voice;
	public string night_voice;
	public string is_main;
}
