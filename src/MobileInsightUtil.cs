using UnityEngine;

/// <summary>
/// Sends the sign-up, login and purchase events to the mobile analytics; here they are written to
/// the log.
/// </summary>
public static class MobileInsightUtil
{
	// 初回サインアップ
	public static void OnSignUp()
	{
		Debug.Log("MobileInsight: SignUp UserId=" + SingletonMonoBehaviour<Me>.Instance.getUserId());
	}

	// ログイン
	public static void OnLogIn()
	{
		Debug.Log("MobileInsight: LogIn UserId=" + SingletonMonoBehaviour<Me>.Instance.getUserId());
	}

	/// <summary>
	/// 購入. The price is the store's price for the platform the purchase was made on.
	/// </summary>
	public static void OnPuchase(TProduct product, bool isIOS)
	{
		string price = isIOS ? product.price_ios : product.price;
		Debug.Log("MobileInsight: Purchase UserId=" + SingletonMonoBehaviour<Me>.Instance.getUserId()
			+ " ProductId=" + product.product_id + " Price=" + price + " Currency=JPY");
	}
}
