/*
 * Extends the avatar set master row with per-part file names and has_get flags, all held as
 * strings, plus naked_item_id.
 */
using Api;

public class CharaAvatar : TAvatorItemSetMaster
{
	public string neck_file_name;
	public string head_file_name;
	public string outer_file_name;
	public string inner_file_name;
	public string bottoms_file_name;
	public string shoes_file_name;
	public string origin_file_name;
	public string has_get;
	public string has_get_head;
	public string has_get_neck;
	public string has_get_outer;
	public string has_get_inner;
	public string has_get_bottoms;
	public string has_get_shoes;
	public string has_get_origin;

	public string naked_item_id;

	/// <summary>
	/// Each Charaid groups one character's set ids and its own avatar_type entries.
	/// </summary>
	public Charaid[] chara_id;
}
