/// <summary>
/// One beginner mission and its state.
/// </summary>
public class TBeginnerMission
{
	public string is_clear;
	public string has_get_reward;
	public string beginner_mission_id;
}
