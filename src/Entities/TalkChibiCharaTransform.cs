/// <summary>
/// Position and scale of one small talk character; a plain record, not read from JSON.
/// </summary>
public class TalkChibiCharaTransform
{
	public float Posx;
	public float PosY;
	public float ScaleX;
	public float ScaleY;
}
