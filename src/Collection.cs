/*
 * Groups collected voice and chat talks, kare_story items, cards, episodes, skills and albums as
 * arrays.
 */
using Api;


public class Collection {
	public TUserEpisodeTalk[] voice;
	public TUserEpisodeTalk[] chat;
	public TUserItem[] kare_story; 
	public TUserCard[] card;
	public TCardEpisode[] episode;
	public TCardSkillMaster[] skill;
	public TUserAlbum[] album;
}
