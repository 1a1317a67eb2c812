/// <summary>
/// ルーム2のライフ (talk_room_master_id "2").
/// </summary>
public class AreaTimeManager02 : AreaTimeManagerBase
{
	protected override string AreaId { get { return "2"; } }
}
