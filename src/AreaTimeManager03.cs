/// <summary>
/// ルーム3のライフ (talk_room_master_id "3").
/// </summary>
public class AreaTimeManager03 : AreaTimeManagerBase
{
	protected override string AreaId { get { return "3"; } }
}
