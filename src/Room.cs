/*
 * Room state fields, all strings: open and in-room flags, open date, kira_fact.
 */
using Api;

public class Room
{
	public string is_open_room;
	public string is_in_room;
	public string open_date;
	public string kira_fact;
}
