/*
 * Sends draw requests and hands results on. Each call adds an Api.GachaAPI component to this
 * object and sends a single or ten-draw request. The callback hides the loading overlay, then
 * either stores the result in gacha1 or gacha10 and passes it to SetGachaResult, or shows the
 * network error dialog. SetGachaResult gives the result to UserStatusManager and loads the
 * GachaResult scene.
 */
using UnityEngine;

public class GetGacha : SingletonMonoBehaviour<GetGacha>{

    [SerializeField]
    private GameObject kakera;

    [SerializeField]
    private GameObject gacharesult2;

    public GachaResult gacha1;
    public GachaResult gacha10;

    public void GetGachaData1(string gacha_id,string gem)
    {
        Debug.Log("GetGachaData1");
        // gem is passed through unchanged; callers send "1" for coin and "0" for tickets.
        var req = gameObject.AddComponent<Api.GachaAPI>();
        req.RequestGacha1(gacha_id,gem, (bool isSuccess, GachaResult _gacha) => {
            // The loading overlay is hidden whether or not the request succeeded.
            LoadingManager.Instance.HideNetWorkLoading();
            if (isSuccess)
            {
                Debug.Log(_gacha);
                gacha1 = _gacha;
                SetGachaResult(gacha1);
            }
            else
            {
                PopupManager.Instance.ShowNetWorkErrDialog();
            }
        });
    }

    public void GetGachaData10(string gacha_id)
    {
        var req = gameObject.AddComponent<Api.GachaAPI>();
        req.RequestGacha10(gacha_id,(bool isSuccess, GachaResult _gacha) => {
            LoadingManager.Instance.HideNetWorkLoading();
            if (isSuccess)
            {
                Debug.Log(_gacha);
                gacha10 = _gacha;
                SetGachaResult(gacha10);
            }
            else
            {
                PopupManager.Instance.ShowNetWorkErrDialog();
            }
        });
    }


    
    public void SetGachaResult(GachaResult gacharesults)
    {
        // The result is handed to UserStatusManager before the GachaResult scene load starts.
        UserStatusManager.Instance.SetGachaResult(gacharesults);
        LoadingManager.Instance.LoadLevelAnime("GachaResult");
    }
    
}
