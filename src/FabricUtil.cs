/*
 * Forwards app events to Fabric Answers and Crashlytics as static one-line calls. Each method
 * builds a fixed event name and attribute dictionary, so callers pass at most one domain object or
 * id. No state is kept between methods and there is no required call order. Each call sends one
 * event at once.
 */
using Fabric.Answers;
using Fabric.Crashlytics;
using UnityEngine;

using System.Collections.Generic;

public class FabricUtil : MonoBehaviour
{
  public static void OnSignUp()
  {
    Answers.LogSignUp("初回サインアップ", true);
  }

	/**
	 * ログイン
	 */
	public static void OnLogin()
	{
    // The login event carries the API version from AppConfig as a custom attribute, so logins can
    // be split by server API version.
    Answers.LogLogin("ログイン", true, new Dictionary<string, object> {
      { "API Version", AppConfig.GetApiVersion() },
    });
	}

  /**
   * 画面表示
   * @param viewName 画面名
   */
  public static void OnContentView(string viewName)
  {
    Answers.LogContentView(viewName);
  }

  /**
   * クラッシュ
   */
  public static void OnCrash()
  {
    // The log line is written first so it appears as a breadcrumb in the report of the crash that
    // Crashlytics.Crash then forces; code after this call should not be expected to run.
    Crashlytics.Log("onCrash");
    Crashlytics.Crash();
  }

  /**
   * シチュエーショントーク
   */
  public static void OnOpenSituationTalk(TUserEpisodeTalk tEpisodeTalk)
  {
    // episode_talk_id is read from the argument, so passing null throws here before anything is
    // logged.
    Answers.LogCustom("Situation Talk", new Dictionary<string, object> {
      { "Action Type", "Open" },
      { "EpisodeTalkId" ,tEpisodeTalk.episode_talk_id },
    });
  }

  /**
   * フリートーク送信
   */
  public static void OnSendFreeTalk()
  {
    // Sending and screenshots share the event name "Free Talk" and differ only by the Action Type
    // value.
    Answers.LogCustom("Free Talk", new Dictionary<string, object> {
      { "Action Type", "Send" }
    });
  }

  /**
   * フリートークのスクショ
   */
  public static void OnScreenshotFreeTalk()
  {
    Answers.LogCustom("Free Talk", new Dictionary<string, object> {
      { "Action Type", "Screenshot" }
    });
  }

  /**
   * エンブレム投稿
   */
  public static void OnShare()
  {
    // The share network, content name and content type are fixed strings; no arguments are taken.
    Answers.LogShare(
      "Twitter",
      "Screenshot tweet",
      "tweet"
    );
  }

  /**
   * 購入
   */
  public static void OnPurchase(TProduct buyProduct, bool isIOS) {
    // 購入時の追加属性
    Dictionary<string, object> customAttributes = isIOS
      ? new Dictionary<string, object> {
          { "UserId", SingletonMonoBehaviour<Me>.Instance.getUserId() },
          { "Price iOS", buyProduct.price_ios },
          { "ProductId", buyProduct.product_id },
        }
      : new Dictionary<string, object> {
          { "UserId", SingletonMonoBehaviour<Me>.Instance.getUserId() },
          { "Price Android", buyProduct.price },
          { "ProductId", buyProduct.product_id },
        };

    // The price argument is always parsed from price, while only the custom attributes switch
    // between price_ios and price. int.Parse throws FormatException on non-integer text, e.g.
    // "120" gives 120 but "120.0" fails. Currency is fixed to JPY and success is always reported
    // as true.
    Answers.LogPurchase(
      price: int.Parse(buyProduct.price),
      currency: "JPY",
      success: true,
      itemName: buyProduct.product_name,
      itemType: null,
      itemId: buyProduct.product_identity,
      customAttributes: customAttributes
    );
  }

  /**
   * ストーリー
   */
  public static void OnOpenStory()
  {
    Answers.LogCustom("Story", new Dictionary<string,object>{
      { "Action Type", "Open" },
    });
  }

  /**
   * イベントストーリー
   */
  public static void OnOpenEventStory()
  {
    Answers.LogCustom("Event Story", new Dictionary<string, object> {
      { "Action Type", "Open" }
    });
  }

  /**
   * 10ガチャを回した時
   */
  public static void OnDrawGachaTen()
  {
    // Ten draws and single draws use different event names ("Gacha Ten" and "Gacha"), as do the
    // event-gacha variants, so each is counted as its own event.
    Answers.LogCustom("Gacha Ten", new Dictionary<string,object>{
      { "Action Type", "DrawTen" },
    });
  }

  /**
   * イベント10ガチャを回した時
   */
  public static void OnDrawEventGachaTen()
  {
    Answers.LogCustom("Event Gacha Ten", new Dictionary<string, object>{
      { "Action Type", "Draw EventTen" },
    });
  }

  /**
   * 1ガチャを回した時
   */
  public static void OnDrawGachaOne()
  {
    Answers.LogCustom("Gacha", new Dictionary<string,object>{
      { "Action Type", "Draw One" },
    });
  }

  /**
   * イベント1ガチャを回した時
   */
  public static void OnDrawEventGachaOne()
  {
    Answers.LogCustom("Event Gacha One", new Dictionary<string,object>{
      { "Action Type", "Draw EventOne" },
    });
  }

  /**
   * 限定ガシャチケット(スペシャル限定購入)
   */
  public static void OnBuyShopSpecial(string shopSpecialId)
  {
    // shopSpecialId is passed through unchanged as a custom attribute.
    Answers.LogCustom("Shop Special", new Dictionary<string,object>{
      { "Action Type", "Buy" },
      { "Shop Special Id", shopSpecialId },
    });
  }
}
