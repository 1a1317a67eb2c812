/// <summary>
/// A card skill; no field is read by the client.
/// </summary>
public class TCardSkillMaster
{
}
