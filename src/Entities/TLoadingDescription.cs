/// <summary>
/// One loading tip (t_loading_description.php); no field is read by the client.
/// </summary>
public class TLoadingDescription
{
}
