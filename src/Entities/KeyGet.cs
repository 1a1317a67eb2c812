/// <summary>
/// Reply of mini_game.php (key_get): the episode key won and its character.
/// </summary>
public class KeyGet
{
	public TUserCharaEpisodeKey t_user_chara_episode_key;
	public TChara t_chara;
}
