/// <summary>
/// An avatar setting; no field is read by the client.
/// </summary>
public class MySettingAvatar
{
}
