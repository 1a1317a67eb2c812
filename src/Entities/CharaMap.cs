/// <summary>
/// A character's story map: its chapters and the player's level with the character.
/// </summary>
public class CharaMap
{
	public CharaChapter[] chara_chapter;
	public TUserChara[] t_user_chara;
}
