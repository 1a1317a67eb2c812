// Stand-in for the ApplicationChrome script (Android status and navigation bars): keeps the settings; there are no system bars here; not the script.
public static class ApplicationChrome
{
	public enum States
	{
		Unknown,
		Visible,
		VisibleOverContent,
		TranslucentOverContent,
		Hidden
	}

	public static bool dimmed;
	public static States navigationBarState = States.Visible;
}
