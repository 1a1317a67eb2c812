/// <summary>
/// Reply of t_prezent.php: the gift box and its count (a number).
/// </summary>
public class TPrezents
{
	public TPrezent[] prezents;
	public int count;
}
