/// <summary>
/// Reply of download.php: the files to fetch before play.
/// </summary>
public class Downloads
{
	public TItemAvatar[] avatars;
	public DownloadFile[] bgms;
	public DownloadEventMaster[] event_master_ids;
	public DownloadFile[] profiles;
}
