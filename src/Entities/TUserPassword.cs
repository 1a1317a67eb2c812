/// <summary>
/// The player's takeover password record.
/// </summary>
public class TUserPassword
{
	public string user_passwd;
	public string passwd;
}
