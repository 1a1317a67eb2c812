/// <summary>
/// One avatar set of a character: the parts it wears and its set flags (locker_room.php,
/// mypage.php).
/// </summary>
public class TAvatorItemSetMasterTable
{
	public AvatorItem outer;
	public AvatorItem inner;
	public AvatorItem bottoms;
	public AvatorItem shoes;
	public AvatorItem head;
	public string avator_item_set_master_id;
	public string is_set;
	public string is_default;
	public AvatorItem neck;
	public string outer_back;
	public AvatorItem naked;
	public string banner_file_name;
}
