/// <summary>
/// A story chapter; no field is read by the client.
/// </summary>
public class TChapter
{
}
