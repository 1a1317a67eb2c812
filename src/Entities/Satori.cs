/// <summary>
/// One line of a Satori message.
/// </summary>
public class Satori
{
	public string message;
}
