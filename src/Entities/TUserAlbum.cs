/// <summary>
/// One album entry of the collection: a still with its story lines and voices.
/// </summary>
public class TUserAlbum
{
	public VoiceEntry[] voice;
	public TStory[] story;
	public string file_name;
	public string user_album_id;
	public string episode_title;
}
