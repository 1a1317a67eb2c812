/*
 * Writes the given episode label into this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapTitleController : MonoBehaviour {

	public void Init(string currentEpisodeName)
	{
        Debug.Log("マップタイトルはしってる");
		this.gameObject.GetComponent<Text>().text = currentEpisodeName;
	}
}
