/// <summary>
/// ルーム1のライフ (talk_room_master_id "1").
/// </summary>
public class AreaTimeManager : AreaTimeManagerBase
{
	protected override string AreaId { get { return "1"; } }
}
