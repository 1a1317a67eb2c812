/*
 * Map holds chapters, each with a title, required master level and map cells.
 */
using Api;

public class Map
{
	public Chapter[] chapter;
	public string is_lastEpisode;
}

public class Chapter
{
	public string chapter_id;
	public string title;
	public string need_master_level;
	public MapCell[] map_cell;
}
