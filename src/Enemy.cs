/// <summary>
/// Enemy entry: an id and reword_point, both held as strings.
/// </summary>
public class Enemy
{
	public string enemy_id;
	public string reword_point;
}
