/// <summary>
/// One My Page banner (t_mypage_banner.php); no field is read by the client.
/// </summary>
public class TMypageBanner
{
}
