/*
 * Posts limited-gacha requests to one endpoint from coroutines and passes the parsed results to
 * caller delegates. RequestSetting and RequestDraw each build a form with the player's uuid and an
 * action flag. Each then starts a coroutine that polls the WWW object every frame against
 * TIME_OUT_SEC before parsing the JSON reply. A draw also copies the returned user row into the Me
 * singleton before the callback runs. Network trouble is shown through PopupManager's network
 * error dialog.
 */
using UnityEngine;
using System.Collections;
using LitJson;


namespace Api {

/// <summary>
/// 限定ガチャAPI
/// </summary>
	public class LimitedGachaAPI : MonoBehaviour {

	
	/// <summary>
	/// Seconds the polling loops allow before giving up; it is compared against Time.time, which
	/// follows Time.timeScale, so the limit is measured in scaled game time.
	/// </summary>
	public const float TIME_OUT_SEC = 20f;

	// コールバック
	public delegate void CallBack (bool isSuccess);
    public delegate void CallBackObjects (bool isSuccess, TItem[] items);
    public delegate void CallBackObjectsSetting (bool isSuccess, TLimitedGacha[] gacha, TItem[] items, TLimitedGachaSample[] gachaSamples);

    public void RequestSetting(CallBackObjectsSetting callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
        // The "setting" flag marks this as a settings request; the reply is parsed as
        // LimitedGachaSetting, whose three arrays go to the callback.
        form.AddField("setting", "1");

        StartCoroutine(RequesProgressSetting(form, callback));
    }

    private IEnumerator RequesProgressSetting(WWWForm form, CallBackObjectsSetting callback)
    {
        WWW www = new WWW("https://api.example/api/v2/limited_gacha.php", form);

        float requestTime = Time.time;

        // Poll each frame until the request finishes or TIME_OUT_SEC passes; on timeout the error
        // dialog is shown and the request is given up.
        while (!www.isDone)
        {
            //20秒以内は処理を待機
            if ((Time.time - requestTime) < TIME_OUT_SEC)
            {
                Debug.Log("wait");
                yield return null;
            }
            else
            {
                Debug.Log("eee");
                ErrProgress();
                yield break;
            }
        }

        // This line is reached only after isDone is true, so it does not wait on the download a
        // second time.
        yield return www;

        if (www.error == null)
        {
            Debug.Log("LimitedGachaAPI: " + www.text);
            LimitedGachaSetting ugh = JsonMapper.ToObject<LimitedGachaSetting>(www.text);
            callback(true, ugh.t_limited_gacha, ugh.t_item, ugh.t_limited_gacha_sample);

        }
        else
        {
            // An HTTP error here both shows the network error dialog and reports false with three
            // null arrays, so the caller receives false after the dialog is already up.
            ErrProgress();

            Debug.Log("RequestNewsProgress: " + www.text);
            Debug.Log("RequestNewsProgress: " + www.ToString() + " URL: " + www.url);
            callback(false, null, null, null);
        }
    }

    public void RequestDraw(string limit, CallBackObjects callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
        form.AddField("draw", "1");
        form.AddField("limit", limit);

        StartCoroutine(RequesProgress(form, callback));
    }

    private IEnumerator RequesProgress (WWWForm form, CallBackObjects callback)
    {
        WWW www = new WWW("https://api.example/api/v2/limited_gacha.php", form);

        float requestTime = Time.time;

        while (!www.isDone)
        {
            //20秒以内は処理を待機
            if ((Time.time - requestTime) < TIME_OUT_SEC)
            {
                Debug.Log("wait");
                yield return null;
            }
            else
            {
                Debug.Log("eee");
                ErrProgress();
                yield break;
            }
        }

        yield return www;

        if(www.error == null)
        {
            Debug.Log("LimitedGachaAPI: " + www.text);
            LimitedGachaDraw ugh = JsonMapper.ToObject<LimitedGachaDraw>(www.text);
            // The reply must hold at least one t_user row. The player state is updated before the
            // callback, so the callback already sees the post-draw values.
            SingletonMonoBehaviour<Me>.Instance.setByTable(ugh.t_user[0]);
            callback(true,ugh.t_item);

        }
        else
        {
            Debug.Log("RequestNewsProgress: " + www.text);
            Debug.Log("RequestNewsProgress: " + www.ToString() + " URL: " + www.url);
            callback(false,null);
        }
    }

    private void ErrProgress()
    {
        SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
    }
	}
}
