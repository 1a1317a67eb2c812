/// <summary>
/// Reply of t_user_item.php; no field is read by the client.
/// </summary>
public class TUserCardFood
{
}
