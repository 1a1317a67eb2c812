using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serialized character sprites; this class has no runtime logic of its own.
/// </summary>
public class CharaIcon : MonoBehaviour {

	public Sprite[] CharaSprites;
	// Use this for initialization
	void Start () {

	}
}
