/*
 * Posts stage, stamina recovery, deck and result requests to the game endpoint. Four of the public
 * methods share one coroutine that parses the reply as a TStage array, so deck changes and
 * recovery are answered with the stage list. The result submission has its own coroutine, which
 * parses GameResult and copies its badge_gift into DataManeger before calling back. Both
 * coroutines await the inherited RequesProgress and check for the maintenance, update and
 * custom-alert replies, and those replies end the request without a callback.
 */
using UnityEngine;
using System.Collections;
using LitJson;

namespace Api
{
    /// <summary>
    /// Relies on APIMonoBehaviour for RequesProgress and must be on an active GameObject for
    /// StartCoroutine to run.
    /// </summary>
    public class GameAPI : APIMonoBehaviour
    {
        /// <summary>
        /// stages is null when isSuccess is false.
        /// </summary>
        public delegate void CallBack(bool isSuccess, TStage[] stages);
        public delegate void CallBackReslut(bool isSuccess, GameResult gameResult);

        /// <summary>
        /// ステージ一覧の取得
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void RequestGame(CallBack callback)
        {
            // Sends only the uuid with no action field, and the reply is read as the stage array.
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            StartCoroutine(Request(form, callback));
        }

        /// <summary>
        /// ゲームの体力を回復
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void RequestRecovery(CallBack callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            // recovery=1 is the only extra field, and the reply goes through the same stage-array
            // parsing.
            form.AddField("recovery", "1");
            StartCoroutine(Request(form, callback));
        }

        /// <summary>
        /// ゲーム結果
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void RequestGameResult(TGameHistory result, int food_count, CallBackReslut callback)
        {
            WWWForm form = new WWWForm();
            // stage_mode_id, score and rank come from the TGameHistory, while food_count is passed
            // separately by the caller.
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("result", "1");
            form.AddField("stage_mode_id", result.stage_mode_id);
            form.AddField("score", result.score);
            form.AddField("rank", result.rank);
            form.AddField("food_count", food_count);
            StartCoroutine(RequestResult(form, callback));
        }

        /// <summary>
        /// デッキの変更
        /// access game.php?uuid=[uuid]&deck=1&deck_id=[デッキID]&position_id=[デッキ内のポジションID]&user_card_id=[ユーザーのカードID]
        /// </summary>
        public void RequestChengeDeck(int deck_id, int position_id, string user_card_id, CallBack callback)
        {
            // Both deck requests send deck=1; this one adds deck_id, position_id and user_card_id,
            // while the main-deck change adds only main_deck_id.
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("deck", "1");
            form.AddField("deck_id", deck_id);
            form.AddField("position_id", position_id);
            form.AddField("user_card_id", user_card_id);
            StartCoroutine(Request(form, callback));
        }

        /// <summary>
        /// デッキの変更
        /// access game.php?uuid=[uuid]&deck=1&main_deck_id=[デッキID]
        /// </summary>
        public void RequestChengeMainDeck(int main_deck_id, CallBack callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("deck", "1");
            form.AddField("main_deck_id", main_deck_id);
            StartCoroutine(Request(form, callback));
        }

        /// <summary>
        /// ゲーム結果の処理
        /// </summary>
        /// <param name="form"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        IEnumerator RequestResult(WWWForm form, CallBackReslut callback)
        {
            WWW www = new WWW("https://server.example/api/v2/game.php", form);
            yield return StartCoroutine(RequesProgress(www));

            if (www.error == null)
            {
                if (www.text.Equals("mente"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
                }
                else if (www.text.Equals("update"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
                }
                else if (www.text.IndexOf("custom:") >= 0)
                {
                    string v = www.text.Replace("custom:", string.Empty);
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, v, "閉じる", delegate (bool isAlertSuccess) {
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
                    });
                }
                else
                {
                    Debug.Log("GameAPI: " + www.text);
                    GameResult gameResult = JsonMapper.ToObject<GameResult>(www.text);
                    // Writes into the badge object held by DataManeger, so that object must
                    // already exist or this throws before the callback.
                    SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_gift = gameResult.badge_gift;
                    callback(true, gameResult);
                }
            }
            else
            {
                Debug.Log("RequestNewsProgress: " + www.text);
                Debug.Log("RequestNewsProgress: " + www + " URL: " + www.url);
                // A network error logs the body and URL and reports false with null.
                callback(false, null);
            }
        }

        /// <summary>
        /// ゲーム開始の処理
        /// </summary>
        /// <param name="form"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        IEnumerator Request(WWWForm form, CallBack callback)
        {
            WWW www = new WWW("https://server.example/api/v2/game.php", form);
            yield return StartCoroutine(RequesProgress(www));

            if (www.error == null)
            {
                if (www.text.Equals("mente"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
                }
                else if (www.text.Equals("update"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
                }
                else if (www.text.IndexOf("custom:") >= 0)
                {
                    string v = www.text.Replace("custom:", string.Empty);
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, v, "閉じる", delegate (bool isAlertSuccess) {
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
                    });
                }
                else
                {
                    Debug.Log("GameAPI: " + www.text);
                    // The body must be a JSON array at its top level, since it is mapped straight
                    // onto TStage[].
                    TStage[] stages = JsonMapper.ToObject<TStage[]>(www.text);

                    callback(true, stages);
                }
            }
            else
            {
                Debug.Log("RequestNewsProgress: " + www.text);
                Debug.Log("RequestNewsProgress: " + www + " URL: " + www.url);
                callback(false, null);
            }
        }
    }
}
