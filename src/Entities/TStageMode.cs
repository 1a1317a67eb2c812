/// <summary>
/// Enemy settings of a mini game stage; the numbers come as strings.
/// </summary>
public class TStageMode
{
	public string enemy_generate_span_min;
	public string enemy_generate_span_max;
	public string enemy_max_count;
	public string enemy_generate_ids;
}
