/*
 * Holds up to three placed characters (left, right, center) with an is_single marker string. Each
 * side repeats a chara_id and six Voice slots. A Voice pairs an id and text with a file name.
 */
using Api;

public class CharaData
{
	public string is_single;
	public LeftChara left_chara;
	public RightChara right_chara;
	public CenterChara center_chara;

}

public class Voice
{
	public string id;
	public string text;
	public string file_name;
}
/// <summary>
/// The three side classes have identical fields but are separate types.
/// </summary>
public class CenterChara
{
	public string chara_id;
	public Voice voice1;
	public Voice voice2;
	public Voice voice3;
	public Voice voice4;
	public Voice voice5;
	public Voice voice6;
}

public class LeftChara
{
	public string chara_id;
	public Voice voice1;
	public Voice voice2;
	public Voice voice3;
	public Voice voice4;
	public Voice voice5;
	public Voice voice6;
}

public class RightChara
{
	public string chara_id;
	public Voice voice1;
	public Voice voice2;
	public Voice voice3;
	public Voice voice4;
	public Voice voice5;
	public Voice voice6;
}
