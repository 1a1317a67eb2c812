// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.

namespace UnityEngine.SceneManagement
{
	/// <summary>A loaded scene; only its name.</summary>
	public struct Scene
	{
		internal string sceneName;

		public string name
		{
			get { return sceneName; }
		}
	}

	/// <summary>Scene switching: a load asked for during a frame takes effect at the end of that frame (at once outside a frame).</summary>
	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			Scene s = new Scene();
			s.sceneName = Runtime.activeScene;
			return s;
		}

		public static void LoadScene(string sceneName)
		{
			Runtime.RequestScene(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Runtime.RequestScene(sceneName);
		}
	}
}
