/// <summary>
/// Build-time settings of the app.
/// </summary>
public static class AppConfig
{
	// APIのバージョン: the API paths are /api/v2/
	private const string API_VERSION = "2";

	public static string GetApiVersion()
	{
		return API_VERSION;
	}
}
