/*
 * Groups user, stage, chapter and received item rows with an int gift badge count.
 */
using Api;

public class GameResult 
{
	public TUser[] t_user;
	public TStage[] t_stage;
	public TChapter[] t_chapter;
	public TItem[] get_t_item;
	public int badge_gift;
}
