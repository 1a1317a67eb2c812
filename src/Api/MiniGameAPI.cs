/*
 * Posts mini-game requests and returns the parsed results through delegates. RequestInit sends the
 * stage and the last enemy-generation data and gets a MiniGame back. RequestKeyGet sends the
 * key_get flag and gets a KeyGet back. Both coroutines wait on the inherited RequesProgress
 * coroutine for the WWW object, then parse the body as JSON without checking for maintenance,
 * update or custom markers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {
	/// <summary>
	/// ミニゲームのAPIを定義したクラス
	/// </summary>
	public class MiniGameAPI : APIMonoBehaviour {
		
		// コールバック
		public delegate void CallBack(bool isSuccess);
		public delegate void CallBackObjects(bool isSuccess, MiniGame miniGame);
        public delegate void CallBackGotKey(bool isSuccess, KeyGet userKey);

        // 初期化
        public void RequestInit(string stageId, int LastEnemyGenerateTime, string LastEnemyIds, CallBackObjects callback)
        {
            WWWForm form = new WWWForm();

            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("init", "1");
            form.AddField("mini_game_stage_id", stageId);
            // The int overload of AddField sends the number as its decimal text.
            form.AddField("last_enemy_generate_time", LastEnemyGenerateTime);
            // A null LastEnemyIds is sent as an empty field.
            form.AddField("last_enemy_ids", LastEnemyIds ?? string.Empty);

            StartCoroutine(Request(form, callback));
        }

        // 鍵取得情報の請求
        public void RequestKeyGet(CallBackGotKey callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("key_get", "1");

            // This call resolves to the private RequestKeyGet(WWWForm, CallBackGotKey) coroutine
            // overload, not back to this method.
            StartCoroutine(RequestKeyGet(form, callback));
        }

        private IEnumerator Request(WWWForm form, CallBackObjects callback)
        {
            WWW www = new WWW("https://api.example/api/v2/mini_game.php", form);

            yield return StartCoroutine(RequesProgress(www));
            
            if (www.error == null)
            {
                Debug.Log("MiniGameAPI: " + www.text);
                MiniGame ugh = JsonMapper.ToObject<MiniGame>(www.text);
                callback(true, ugh);
            }
            else
            {
                Debug.Log("RequestNewsProgress: " + www.text);
                Debug.Log("RequestNewsProgress: " + www.ToString() + " URL: " + www.url);
                callback(false, null);
            }
        }

        private IEnumerator RequestKeyGet(WWWForm form, CallBackGotKey callback)
        {
            WWW www = new WWW("https://api.example/api/v2/mini_game.php", form);
            
            yield return StartCoroutine(RequesProgress(www));

            // エラーがない場合は通信成功
            if (www.error == null) {
                Debug.Log("MiniGameAPI: " + www.text);
                KeyGet ugh = JsonMapper.ToObject<KeyGet>(www.text);
                callback(true, ugh);
            }
			else {
                Debug.Log("RequestNewsProgress: " + www.text);
                Debug.Log("RequestNewsProgress: " + www.ToString() + " URL: " + www.url);
                // A WWW error gives false with a null KeyGet.
                callback(false, null);
			}
		}
	}
}
