/// <summary>
/// One chapter of a character's story map.
/// </summary>
public class CharaChapter
{
	public TCharaEpisode[] chara_map_cell;
}
