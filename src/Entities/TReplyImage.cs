/// <summary>
/// One image that a reply text may name.
/// </summary>
public class TReplyImage
{
	public string reply_image_id;
	public string file_name;
}
