using UnityEngine;
using UnityEngine.UI;

public class NameBg : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Re-read every frame. The story character id string is parsed and used as an index into
		// charaNames.
		this.gameObject.GetComponent<Text>().text = DataManeger.Instance.charaNames[int.Parse(DataManeger.Instance.GetStoryChara())];
	}
}
