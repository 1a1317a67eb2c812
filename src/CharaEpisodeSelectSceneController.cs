using UnityEngine;
using UnityEngine.SceneManagement;
using Api;

public class CharaEpisodeSelectSceneController : MonoBehaviour
{
    //別のSceneからもキャラID取ってきたいからpublic
    public static string SelectedCharaId = "0";

    private CharaEpisodeSelectAPI CharaStorySelectAPI;

    [SerializeField]
    private CharaEpisodeSelectListController ListContoroller;

    //シーンに並んでいるエピソードのセル
    [SerializeField]
    private CharaEpisodeSelectCellController[] Cells;

    //選んだエピソード (CharaStoryで読む)
    public static string SelectedCharaEpisodeId = "0";

    void Awake()
    {
        CharaStorySelectAPI = gameObject.AddComponent<CharaEpisodeSelectAPI>();

    }
    // Use this for initialization
    void Start()
    {
        // Without a Me instance there is no user session, so the game goes back to the Splash
        // scene and makes no request.
        if (!Me.HasInstance)
        {
            SceneManager.LoadScene("Splash");
            return;
        }

        //何も選択せずに,try onへ行けたときはキャラID1でリクエスト投げる
        if (SelectedCharaId.Equals("0"))
        {
            SelectedCharaId = "1";
        };

        LoadingManager.Instance.ShowMiniLoading();
        // The mini loading indicator is hidden whether the request succeeds or fails.
        CharaStorySelectAPI.RequestInit(SelectedCharaId, (isSuccess, episodes) => {
            if (isSuccess)
            {
                Debug.Log(episodes);
                SetCellData(episodes);
                LoadingManager.Instance.HideMiniLoading();
            }
            else
            {
                LoadingManager.Instance.HideMiniLoading();
                PopupManager.Instance.ShowNetWorkErrDialog();
            }
        });
    }

    //選んだキャラのCellのDataを作成
    private void SetCellData(CharaEpisodeSelect[] episodes)
    {
        // A cell opens when the player holds its keys (from the mini game); cells past the list are hidden.
        int haveKeyCount = int.Parse(SingletonMonoBehaviour<UserStatusManager>.Instance.GetKeyCountByCharaId(SelectedCharaId));
        for (int i = 0; i < Cells.Length; i++)
        {
            Cells[i].gameObject.SetActive(i < episodes.Length);
            if (i < episodes.Length)
            {
                Cells[i].Init(episodes[i], haveKeyCount);
            }
        }
    }
}
