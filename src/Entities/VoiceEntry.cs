/// <summary>
/// One voice file of a story or album entry.
/// </summary>
public class VoiceEntry
{
	public string voice;
}
