/*
 * Fetches lists of the user's items from one endpoint. The three public methods each build a form
 * with the uuid plus one different flag field set to "1". They share one coroutine that posts the
 * form and delivers the parsed TItem array. Maintenance, update and custom-message replies open
 * popups and skip the callback, while network errors call back with false and null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using GlobalConst;

namespace Api {
		
		public class TItemAPI : MonoBehaviour {

				public delegate void CallBackObjects(bool isSuccess, TItem[] items);
				
				public TItemAPI() {}

				/// <summary>
				/// 旧アイテムのいずれかを取得
				/// </summary>
				public void RequestCandyData( CallBackObjects callback )
				{
						WWWForm form = new WWWForm ();
						form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId () );
						// The three requests differ only in which flag field carries "1": candy
						// here, and event_candy and have_stamp in the other two methods.
						form.AddField("candy", "1");

						// ネットワークへリクエスト.
						StartCoroutine (RequesProgress (form, callback));
				}

				/// <summary>
				/// イベントアイテムを取得
				/// </summary>
				public void RequestEventCandyData( CallBackObjects callback )
				{
						WWWForm form = new WWWForm ();
						form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId () );
						form.AddField("event_candy", "1");
						
						// ネットワークへリクエスト.
						StartCoroutine (RequesProgress (form, callback));
				}
				
				/// <summary>
				/// スタンプを取得
				/// </summary>
				public void RequestHaveStampData( CallBackObjects callback )
				{
						WWWForm form = new WWWForm ();
						form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId () );
						form.AddField("have_stamp", "1");
						
						// ネットワークへリクエスト.
						StartCoroutine (RequesProgress (form, callback));
				}

				private IEnumerator RequesProgress(WWWForm form, CallBackObjects callback){

						WWW www = new WWW ("https://game.example/api/v2/t_item.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log (www.text);
								if(www.text.Equals("mente")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
								}else if(www.text.Equals("update")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
								}else if(www.text.IndexOf("custom:") >= 0){
										// The substring search finds the marker anywhere in the
										// body, and Replace then drops every copy before the text
										// is shown.
										string text = www.text.Replace("custom:", string.Empty);
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, text, "閉じる", 
																																						delegate(bool isAlertSuccess){
																																								SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
																																						});
								}else{
										// All three request kinds are parsed as TItem arrays, so
										// their replies must share that shape.
										TItem[] itemList = JsonMapper.ToObject<TItem[]> (www.text);
										callback (true, itemList);
								}
						} else {
								Debug.Log ("RequestProductsProgress: " + www.ToString () + " URL: " + www.url);
								callback (false, null);
						}
				}
		}
}
