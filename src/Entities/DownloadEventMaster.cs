/// <summary>
/// One event whose talk backgrounds must be downloaded.
/// </summary>
public class DownloadEventMaster
{
	public string event_master_id;
}
