using UnityEngine;

/// <summary>
/// Holds a count text reference. It has no behaviour yet.
/// </summary>
public class KeyStatusontroller : MonoBehaviour {
	[SerializeField]
	private UnityEngine.UI.Text CountText;

	private int CurrentCount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
