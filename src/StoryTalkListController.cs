/// <summary>
/// The talk list's selection, kept across screens.
/// </summary>
public static class StoryTalkListController
{
	// 選択中のグループ
	public static int selectedGroupIndex = 0;
}
