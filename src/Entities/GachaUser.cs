/// <summary>
/// The user row nested in TUser.t_user; no field is read by the client.
/// </summary>
public class GachaUser
{
}
