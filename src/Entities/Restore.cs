/// <summary>
/// Reply of t_user_password.php.
/// </summary>
public class Restore
{
	public TUser[] t_user;
	public TUserPassword[] t_user_password;
}
