/// <summary>
/// One sample of a gacha (Gacha.t_gacha_sample); no field is read by the client.
/// </summary>
public class SampleGachaItem
{
}
