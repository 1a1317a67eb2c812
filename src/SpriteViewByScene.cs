using UnityEngine;
using UnityEngine.SceneManagement;

public class SpriteViewByScene : MonoBehaviour {
	public bool isView;
	public string SceneName;

	/// <summary>
	/// Runs on every enable, so visibility is rechecked each time the object is activated.
	/// </summary>
	void OnEnable()
	{
        // sceneの名前と同じ場合はisViewに従って表示し、違う場合はその逆にする
		if (SceneManager.GetActiveScene().name.Equals(SceneName))
        {
            // Matching scene shows the object when isView is true; any other scene does the
            // reverse.
            gameObject.SetActive(isView);
		}else{
			gameObject.SetActive(!isView);
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
