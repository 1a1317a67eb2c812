/*
 * Stage row with weekday, modes, a card deck and cards; item_count is a string.
 */
using Api;

public class TStage
{
	public string stage_id;
	public string name;
	public string file_name;
	public string day_of_the_week;
	public TStageMode[] t_stage_mode;
	public TUserCardDeck deck;
	public TUserCard[] cards;
	public string item_count;
}
