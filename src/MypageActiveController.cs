/// <summary>
/// Flags that other screens set before going to My Page, to say what My Page opens on arrival.
/// </summary>
public static class MypageActiveController
{
	// マイページでガチャを表示する
	public static bool toShowGacha = false;
}
