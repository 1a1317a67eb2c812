/// <summary>
/// A mapping from an animation id to an action and a resource.
/// </summary>
public class Animations
{
	public string story_animation_id;
	public string action_name;
	public string resource_name;
}
