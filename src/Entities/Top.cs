/// <summary>
/// Reply of top.php (and of the collection voice update).
/// </summary>
public class Top
{
	public UserStatus user_status;
}
