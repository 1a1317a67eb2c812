/*
 * Holds card level rows, an is_give_food string, read data and card episodes.
 */
using Api;

public class Food
{
	public TCardLevel[] t_card_level;
	public string is_give_food;
	public CardReadedData readedData;
	public TCardEpisode[] card_episode;
}
