/*
 * Reports a completed purchase to the server and returns its payment status. SendPayment starts a
 * coroutine that posts the product and store data and polls the request each frame for up to
 * TIME_OUT_SEC. When a reply arrives, it updates the Me singleton from the first user row and then
 * calls back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {
		
		public class TPaymentAPI : MonoBehaviour {

				public delegate void CallBackSendPayment(bool isSuccess, PaymentStatus paymentStatus);

				/// <summary>
				/// Measured in seconds with Time.time, which is scaled game time.
				/// </summary>
				public const float TIME_OUT_SEC = 10f;
				
				public TPaymentAPI() {
				}
				
				public void SendPayment(string productId, string productIdentity, string orderId, string signature, string receipt, string json_data, CallBackSendPayment callback) {
						StartCoroutine (SendPaymentProgress (productId, productIdentity, orderId, signature, receipt, json_data, false, callback));
				}

				private IEnumerator SendPaymentProgress(string productId, string productIdentity, string orderId, string signature, string receipt, string json_data, bool is_restore, CallBackSendPayment callback) {
						WWWForm form = new WWWForm();
						
						form.AddField("product_id", productId);
						form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId() );
						// Each optional value is added only when it is not empty. product_id and
						// uuid are always sent.
						if (productIdentity != string.Empty) {
								form.AddField("product_identity", productIdentity);
						}
						if (orderId != string.Empty) {
								form.AddField("order_id", orderId);
						}
						if (signature != string.Empty) {
								form.AddField("signature", signature);
						}
						if (receipt != string.Empty) {
								form.AddField("receipt", receipt);
						}
						if (json_data != string.Empty) {
								form.AddField("json_data", json_data);
						}

						WWW www = new WWW("https://game.example/api/v2/t_payment.php", form);

						bool isTimeOut = false;
						float requestTime = Time.time;
						while (!www.isDone) {
								// Example: a request started at Time.time 3.0 is still polled at
								// 12.9, but it times out at 13.0, when the callback gets false and
								// the loop breaks.
								if (Time.time - requestTime < TIME_OUT_SEC) {
										yield return null;
								} else {
										isTimeOut = true;
										callback(false, null);
										break;
								}
						}

						// After a timeout the coroutine still waits here for the request, then
						// skips the reply, so the callback fires only once.
						yield return www;

						if (!isTimeOut) {
								if (www.error == null) {
										Debug.Log("購入処理反映:"+www.text);
										
										PaymentData paymentData = JsonMapper.ToObject<PaymentData>(www.text);
										// The reply must hold at least one t_user entry and one
										// payment_status entry, because index 0 of each is read
										// without a check.
										Debug.Log("paymentData.t_user[0].user_id:"+paymentData.t_user[0].user_id);
										Debug.Log("paymentData.payment_status[0].propaty_code:"+paymentData.payment_status[0].propaty_code );

										SingletonMonoBehaviour<Me>.Instance.setByTable( paymentData.t_user[0] );
										callback (true, paymentData.payment_status[0]);
								} else {
										Debug.Log(www.error);
										Debug.Log("RequestProductsProgress: " + www.ToString() + " URL: " + www.url);
										callback(false,null);
								}
						}
				}
		}
}
