/*
 * Describes avatar set data. Charaid holds one set's item id for each body part plus an AvaterType
 * array. AvaterType repeats those ids and adds file names, has_get flags, a default marker and a
 * banner file.
 */
using Api;

public class Charaid
{
	/// <summary>
	/// Entries reuse Charaid's id fields and add per-part file names and has_get flags.
	/// </summary>
	public AvaterType[] avatar_type;

	public string avator_item_set_master_id;
	public string set_name;
	public string chara_id;
	public string neck_item_id;
	public string head_item_id;
	public string outer_item_id;
	public string inner_item_id;
	public string bottoms_item_id;
	public string shoes_item_id;
}
#region For Rest
/// <summary>
/// Unlike Charaid it also carries naked item, file and has_get fields.
/// </summary>
public class AvaterType
{
	public string avator_item_set_master_id;
	public string set_name;
	public string chara_id;
	public string neck_item_id;
	public string head_item_id;
	public string outer_item_id;
	public string inner_item_id;
	public string bottoms_item_id;
	public string shoes_item_id;
	public string naked_item_id;
	/// <summary>
	/// is_default and every has_get flag are strings, not bools, so callers compare text.
	/// </summary>
	public string is_default;
	public string neck_file_name;
	public string head_file_name;
	public string outer_file_name;
	public string inner_file_name;
	public string bottoms_file_name;
	public string shoes_file_name;
	public string origin_file_name;
	public string naked_file_name;
	public string has_get;
	public string has_get_head;
	public string has_get_neck;
	public string has_get_outer;
	public string has_get_inner;
	public string has_get_bottoms;
	public string has_get_shoes;
	public string has_get_origin;
	public string has_get_naked;
	public string banner_file_name;
}
#endregion
