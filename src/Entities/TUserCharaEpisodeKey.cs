/// <summary>
/// How many episode keys the player holds for one character.
/// </summary>
public class TUserCharaEpisodeKey
{
	public string chara_id;
	public string count;
}
