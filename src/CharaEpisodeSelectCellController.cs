/*
 * Shows one episode button in a character's episode list and opens the story for it. Init sets the
 * key counter and whether the button can be pressed, and OnClickCell passes the episode to
 * CharaEpisodeController through static fields before loading the CharaStory scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaEpisodeSelectCellController : MonoBehaviour
{

    private CharaEpisodeSelect CellData;
    public Text text;

    [SerializeField]
    private Text NeedKeyCount;

    [SerializeField]
    private GameObject ChaptorNum;

    // Use this for initialization
    void Start()
    {
    }

    public void Init(CharaEpisodeSelect charaEpisodeSelect, int haveKeyCount)
    {
        Debug.Log("話数");
        // The counter never shows more held keys than needed. With key_count "5", 3 held shows
        // "3/5" and a disabled button, and 7 held shows "5/5"; key_count must parse as an int.
        string keycount = string.Empty;
        //必要なキー数が持っているキー数より多ければ,描写と,クリックを無効化する
        if (int.Parse(charaEpisodeSelect.key_count) > haveKeyCount)
        {
            keycount = haveKeyCount.ToString();
            gameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            keycount = charaEpisodeSelect.key_count;
            gameObject.GetComponent<Button>().interactable = true;
        }
        
        CellData = charaEpisodeSelect;
        Debug.Log(CellData.episode_title + "\n" + keycount + "/" + CellData.key_count);
        NeedKeyCount.text = keycount + "/" + CellData.key_count;
        // The public text field is replaced by the chapter label's Text on every Init.
        text = ChaptorNum.GetComponent<Text>();
        text.text = CellData.episode_title;

    }

    public void OnClickCell()
    {
        // CharaEpisodeController requests its story rows with this id.
        CharaEpisodeSelectSceneController.SelectedCharaEpisodeId = CellData.chara_episode_id;
        // The story and its finish panel read the episode as the map hands StoryController.episode over.
        CharaEpisodeController.episode = new MapCell { episode_id = CellData.chara_episode_id, episode_name = CellData.episode_name, episode_title = CellData.episode_title,
            is_read = CellData.is_read, select1_reward = CellData.select1_reward, select2_reward = CellData.select2_reward };
        LoadingManager.Instance.LoadLevelAnime("CharaStory");
    }
}
