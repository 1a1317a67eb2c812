/// <summary>
/// The avatar catalogue: avatar_list holds the parts per character.
/// </summary>
public class Avater
{
	public CharaAvatar avatar_list;
}
