/*
 * Holds integer badge counts for menu areas and for each character slot. Each slot from 1 to 7 has
 * an overall count plus voice, chat, card, album and karestory tab counts. A last group holds
 * counts not tied to one character.
 */
using Api;

public class Badge
{
	/// <summary>
	/// メインストーリー
	/// </summary>
	public int badge_story;
    /// <summary>
    /// お知らせ
    /// </summary>
    public int badge_news;
	/// <summary>
	/// プレゼントボックス
	/// </summary>
	public int badge_gift;
	/// <summary>
	/// オリジナルガチャ
	/// </summary>
	public int badge_gache;
	/// <summary>
	/// クローゼット
	/// </summary>
	public int badge_closet;

	/// <summary>
	/// メインメニューの相手ボタンの部分
	/// </summary>
	public int badge_menu;

	/// <summary>
	/// メインメニュー　気持ち変化なども含めたトークアイスブレイクボタン
	/// </summary>
	public int badge_chat;

	/// <summary>
	/// 相手全体　赤い丸いバッヂ
	/// </summary>
	public int badge_chara1;
	/// <summary>
	/// 相手ボイスタブ(キテル)
	/// </summary>
	public int badge_chara1_voice;
	/// <summary>
	/// 相手チャットタブ(キテル)
	/// </summary>
	public int badge_chara1_chat;
	/// <summary>
	/// 相手カードタブ(キテル)
	/// </summary>
	public int badge_chara1_card;
	/// <summary>
	/// 相手アルバムタブ(キテル)
	/// </summary>
	public int badge_chara1_album;
	/// <summary>
	/// 相手体験性ストーリータブ(キテル)
	/// </summary>
	public int badge_chara1_karestory;
	/// <summary>
	/// Characters 2 through 7 repeat the tab set documented for character 1 above; only the number
	/// in the name differs, so any new tab needs adding to all seven.
	/// </summary>
	public int badge_chara2;
	public int badge_chara2_voice;
	public int badge_chara2_chat;
	public int badge_chara2_card;
	public int badge_chara2_album;
	public int badge_chara2_karestory;

	public int badge_chara3;
	public int badge_chara3_voice;
	public int badge_chara3_chat;
	public int badge_chara3_card;
	public int badge_chara3_album;
	public int badge_chara3_karestory;
	
	public int badge_chara4;
	public int badge_chara4_voice;
	public int badge_chara4_chat;
	public int badge_chara4_card;
	public int badge_chara4_album;
	public int badge_chara4_karestory;	


	public int badge_chara5;
	public int badge_chara5_voice;
	public int badge_chara5_chat;
	public int badge_chara5_card;
	public int badge_chara5_album;
	public int badge_chara5_karestory;


	public int badge_chara6;
	public int badge_chara6_voice;
	public int badge_chara6_chat;
	public int badge_chara6_card;
	public int badge_chara6_album;
	public int badge_chara6_karestory;

	public int badge_chara7;
	public int badge_chara7_voice;
	public int badge_chara7_chat;
	public int badge_chara7_card;
	public int badge_chara7_album;
	public int badge_chara7_karestory;

	/// <summary>
	/// badge_common, badge_common_album and badge_common_mainstory form the group shared across
	/// characters.
	/// </summary>
	public int badge_common;
	public int badge_common_album;
	public int badge_common_mainstory;
}
