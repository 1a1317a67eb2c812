/*
 * Reports episode progress to the server through two calls that post to one endpoint and differ
 * only in their form fields. ConsumeTicket sends the episode id and ticket amount, and its reply
 * is read as a TUser array whose first row refreshes the Me singleton. Readed sends the episode
 * id, the still file name and a readed flag. Its reply is read as ReadedData, which refreshes Me,
 * may store one item badge, and updates the master level and current episode. Both coroutines
 * screen for maintenance, update and custom-message replies first, and they call back with a bool
 * only.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using GlobalConst;

namespace Api {

		public class TEpisodeAPI : MonoBehaviour {

				public delegate void CallBack(bool isSuccess);
				public delegate void CallBackObjects(bool isSuccess, TItem[] items);
				
				public TEpisodeAPI() {}

				/// <summary>
				/// The form is built here before the coroutine starts, so the uuid is read from Me
				/// at call time.
				/// </summary>
				public void ConsumeTicket(string episode_id, string consumeTicket, CallBack callback){
						WWWForm form = new WWWForm ();
						form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId () );
						form.AddField("episode_id", episode_id);
						form.AddField("consume_ticket", consumeTicket);
						StartCoroutine (RequestProgress (form, callback));
				}

				public void Readed(string episode_id, string still_file_name, CallBack callback)
				{
						WWWForm form = new WWWForm ();
						form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId () );
						form.AddField("episode_id", episode_id);
						form.AddField("still_file_name", still_file_name);
						form.AddField("readed", "1");
						
						Debug.Log("Readed episode_id " + episode_id);
						Debug.Log("Readed still_file_name " + still_file_name);
						
						StartCoroutine (RequestReaddedProgress (form, callback));
				}
				
				/// <summary>
				/// Shape of the Readed reply as LitJson maps it. The field names must match the
				/// JSON keys, because JsonMapper matches members by name.
				/// </summary>
				public class ReadedData{
						public TUser[] t_user;
						public UserStatus user_status;
						public EpisodeTalkGroup[] push_story_talk_data;

				}

				private IEnumerator RequestProgress(WWWForm form, CallBack callback){
						WWW www = new WWW ("https://game.example/api/v2/t_episode.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log (www.text);
								if(www.text.Equals("mente")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
								}else if(www.text.Equals("update")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
								}else if(www.text.IndexOf("custom:") >= 0){
										string text = www.text.Replace("custom:", string.Empty);
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, text, "閉じる", 
																																						delegate(bool isAlertSuccess){
																																								SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
																																						});
								}else{
										// The reply must contain at least one TUser. Only the
										// first one is applied to Me before the callback reports
										// success.
										TUser[] tUser = JsonMapper.ToObject<TUser[]> (www.text);
										SingletonMonoBehaviour<Me>.Instance.setByTable(tUser [0]);
										callback (true);
								}
						} else {
								Debug.Log ("RequestProductsProgress: " + www.ToString () + " URL: " + www.url);
								callback (false);
						}
				}
				
				private IEnumerator RequestReaddedProgress(WWWForm form, CallBack callback){
						WWW www = new WWW ("https://game.example/api/v2/t_episode.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log (www.text);
								if(www.text.Equals("mente")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
								}else if(www.text.Equals("update")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
								}else if(www.text.IndexOf("custom:") >= 0){
										string text = www.text.Replace("custom:", string.Empty);
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, text, "閉じる", 
																																						delegate(bool isAlertSuccess){
																																								SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
																																						});
								}else{
										// ReadedData.t_user must hold at least one row, because
										// index 0 is read without a length check.
										ReadedData readedData = JsonMapper.ToObject<ReadedData> (www.text);
										
										SingletonMonoBehaviour<Me>.Instance.setByTable(readedData.t_user [0]);

										// 入手品バッジ
										if( readedData.user_status != null && readedData.user_status.itemBadges != null && readedData.user_status.itemBadges.Length > 0 )
										{
												// Only the first badge entry is stored, and only
												// when user_status is present and itemBadges is a
												// non-empty array.
												SingletonMonoBehaviour<DataManeger>.Instance.SetBadgeSQL( readedData.user_status.itemBadges[0].key, readedData.user_status.itemBadges[0].value );
										}
										
										// ユーザーのステータス情報を更新
										if( readedData.user_status != null )
										{
												// The master level and current episode are both
												// updated from the same status object, and both
												// updates are skipped when user_status is absent.
												SingletonMonoBehaviour<UserStatusManager>.Instance.UpdateMasterLevel( readedData.user_status );
												SingletonMonoBehaviour<UserStatusManager>.Instance.UpdateCurrentEpisode( readedData.user_status );
										}
										
										// The callback carries only success. The parsed data
										// reaches the rest of the program through Me, DataManeger
										// and UserStatusManager.
										callback (true);
								}
						} else {
								Debug.Log ("RequestProductsProgress: " + www.ToString () + " URL: " + www.url);
								callback (false);
						}
						
				}
		}
}
