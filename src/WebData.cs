/// <summary>
/// The API server's base URL and the plain-text control words it answers instead of JSON.
/// </summary>
public static class WebData
{
	// APIサーバー
	public static string URL = "https://game.example";

	// メンテナンス中
	public static string MENTE = "mente";

	// アプリの更新が必要
	public static string UPDATE = "update";

	// 任意のエラーメッセージ ("custom:" に続く文字列を表示する)
	public static string CUSTOM = "custom:";
}
