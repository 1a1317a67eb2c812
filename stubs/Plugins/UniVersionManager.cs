// Stand-in for the UniVersionManager plug-in (the installed app's version string): not the plug-in.
using UnityEngine;

public static class UniVersionManager
{
	/// <summary>The app's version, as the engine stand-in gives it (Application.version).</summary>
	public static string GetVersion()
	{
		return Application.version;
	}
}
