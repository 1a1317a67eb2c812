/// <summary>
/// The My Page layout: which characters stand where, their avatar sets and their voices
/// (mypage.php).
/// </summary>
public class TUserMypage
{
	public string left_user_chara_id;
	public string center_user_chara_id;
	public string right_user_chara_id;
	public Voice[] center_user_chara_voice;
	public Voice[] left_user_chara_voice;
	public Voice[] right_user_chara_voice;
	public TAvatorItemSetMasterTable[] center_user_chara;
	public TAvatorItemSetMasterTable[] right_user_chara;
	public TAvatorItemSetMasterTable[] left_user_chara;
	public string number_of_people;
}
