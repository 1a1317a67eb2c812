/// <summary>
/// Base of CharaAvatar; no field of its own is read by the client.
/// </summary>
public class TAvatorItemSetMaster
{
}
