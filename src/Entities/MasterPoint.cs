/// <summary>
/// Lover points of a chat message: is_add "1" asks for points, add_value is what was given.
/// </summary>
[System.Serializable]
public class MasterPoint
{
	public string is_add;
	public string add_value;
}
