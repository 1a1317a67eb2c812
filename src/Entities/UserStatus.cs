/// <summary>
/// The player's status block of top.php, user_status.php and locker_room.php; badges, chara_data
/// and gacharesults reuse the src classes.
/// </summary>
public class UserStatus
{
	public TLoginBonus[] t_login_bonus;
	public TUserMypage[] t_user_mypage;
	public Badge badges;
	public TBeginnerMission[] t_beginner_mission;
	public ItemBadges[] itemBadges;
	public TAssetBundle[] t_asset_bundle;
	public string master_level;
	public TUserCharaEpisodeKey[] user_key_data;
	public CharaData chara_data;
	public string current_episode_id;
	public string current_chapter;
	public string next_master_level;
	public string next_need_point;
	public PushStoryTalk push_story_talk_data;
	public string is_bd_sakuya_2017;
	public GachaResult gacharesults;
	public SharaItem share_item;
	public string is_beginner;
	public TLoginBonusBeginner[] t_login_bonus_beginner;
	public ComebackData[] comeback_data;
	public EpisodeTalkGroup[] push_story_talk_datas;
	public Avater avatar;
}
