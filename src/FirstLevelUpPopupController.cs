/*
 * Handles the final tutorial button: it shows the mini loading indicator, then runs the socket
 * manager's custom event setup.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;
using Model;
using Api;

public class FirstLevelUpPopupController : MonoBehaviour
{
    public void OnClickTutorialAllFinish()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        SingletonMonoBehaviour<SocketIOManager>.Instance.CustomEventSetting();
    }
}
