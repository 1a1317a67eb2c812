/// <summary>
/// Plain data holder for one character's profile, keyed by an integer id, with every other
/// attribute kept as text.
/// </summary>
public class CharaProfile{
    public int charaId;
    public string name;
    public string schoolYear;
    public string height;
    public string weight;
    public string blood;
    public string constellation;
    public string birthday;
    public string like;
    public string bad;
    public string family;
    public string skill;
    public string remark;
    public string voice_avtor;
}
