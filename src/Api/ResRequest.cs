using UnityEngine;
using System.Collections;

namespace Api
{
	/// <summary>
	/// Downloads one image of the asset server and hands it back as a Sprite. Each getter only picks
	/// the folder; the requests run side by side as coroutines on this component.
	/// </summary>
	public class ResRequest : MonoBehaviour {

		// 画像を返すコールバック (失敗時は false, null)
		public delegate void CallBack(bool isSuccess, Sprite sp);

		// アイテム
		public void GetItemImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("item/"), fileName, callback);
		}

		public void GetItemThumbnailImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("item/itemthum/"), fileName, callback);
		}

		public void GetCardThumImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("item/cardthum/"), fileName, callback);
		}

		// 着せ替え
		public void GetChangeThumbnailImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("item/avatar/itemthum/"), fileName, callback);
		}

		public void GetEventChangeThumbnailImage(string fileName, string eventMasterId, CallBack callback){
			GetImageByUrl(MakeEventResUrl(eventMasterId, "item/avatar/itemthum/"), fileName, callback);
		}

		// フリートーク背景
		public void GetFreetalkBgThumbImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("item/background/freetalk/thum/"), fileName, callback);
		}

		// スタンプ
		public void GetStampImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("item/stamp/"), fileName, callback);
		}

		public void GetEventStampImage(string fileName, string eventMasterId, CallBack callback){
			GetImageByUrl(MakeEventResUrl(eventMasterId, "item/stamp/"), fileName, callback);
		}

		// トーク
		public void GetGroupIcon(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("talk/group/"), fileName, callback);
		}

		public void GetReplyImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("talk/reply/"), fileName, callback);
		}

		public void GetEventReplyImage(string fileName, string eventMasterId, CallBack callback){
			GetImageByUrl(MakeEventResUrl(eventMasterId, "talk/reply/"), fileName, callback);
		}

		// スチル
		public void GetAlbumImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("still/"), fileName, callback);
		}

		public void GetAlbumThumbnailImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("still/thum/"), fileName, callback);
		}

		public void GetSampleStillImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("still/sample/"), fileName, callback);
		}

		// ガチャ
		public void GetGachaMainImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("gacha/main/"), fileName, callback);
		}

		public void GetGachaSampleImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("gacha/sample/"), fileName, callback);
		}

		public void GetLimitedGachaMainImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("limited_gacha/main/"), fileName, callback);
		}

		public void GetLimitedGachaSampleImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("limited_gacha/sample/"), fileName, callback);
		}

		// ショップ・バナー
		public void GetProductCoin(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("product/"), fileName, callback);
		}

		public void GetSpecialSaleImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("shop_special/"), fileName, callback);
		}

		public void GetBannerImage(string fileName, CallBack callback){
			GetImageByUrl(MakeResUrl("banner/"), fileName, callback);
		}

		/// <summary>
		/// The image's URL is baseUrl followed by fileName, e.g. ".../itemthum/" and "12.png".
		/// </summary>
		public void GetImageByUrl(string baseUrl, string fileName, CallBack callback){
			StartCoroutine(RequestImage(baseUrl + fileName, fileName, callback));
		}

		// リソースのベースURL作成
		private string MakeResUrl(string categoryUrl){
			return "https://game.example/assets/" + categoryUrl;
		}

		// イベントのリソースURL作成
		private string MakeEventResUrl(string eventMasterId, string categoryUrl){
			return "https://game.example/assets/event/" + eventMasterId + "/" + categoryUrl;
		}

		/// <summary>
		/// The image comes packed as an asset bundle holding the sprite under its file name. The bundle
		/// is unloaded once the sprite is taken out; the sprite itself stays alive.
		/// </summary>
		private IEnumerator RequestImage(string url, string fileName, CallBack callback){
			using (var www = new WWW(url)) {
				yield return www;

				if (www.error != null) {
					Debug.Log("ResRequest ERROR :: " + www.error + " URL: " + www.url);
					callback(false, null);
					yield break;
				}

				AssetBundle bundle = www.assetBundle;
				if (bundle == null) {
					Debug.Log("ResRequest BUNDLE IS NULL URL: " + www.url);
					callback(false, null);
					yield break;
				}

				Sprite sp = bundle.LoadAsset<Sprite>(fileName);
				bundle.Unload(false);

				if (sp == null) {
					Debug.Log("ResRequest SPRITE IS NULL URL: " + www.url);
					callback(false, null);
					yield break;
				}
				callback(true, sp);
			}
		}
	}
}
