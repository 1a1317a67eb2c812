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
        // On failure the mini loading indicator is never hidden.
        CharaStorySelectAPI.RequestInit(SelectedCharaId, (isSuccess, episodes) => {
            if (isSuccess)
            {
                Debug.Log(episodes);
                SetCellData(episodes);
                LoadingManager.Instance.HideMiniLoading();
            }
        });
    }

    //選んだキャラのCellのDataを作成
    private void SetCellData(CharaEpisodeSelect[] episodes)
    {
    }
}
