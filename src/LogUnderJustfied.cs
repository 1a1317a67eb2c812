/*
 * When enabled, this waits briefly and then compares this object's RectTransform height with the
 * ScrollView's. If the content is taller, it shifts the content up by the difference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LogUnderJustfied : MonoBehaviour {

	public RectTransform ScrollView;

	void OnEnable(){
		StartCoroutine(UnderJustfied());
	}
	
	private IEnumerator UnderJustfied()
	{
		yield return new WaitForSeconds(0.01f);
		Vector2 t_size = gameObject.GetComponent<RectTransform>().sizeDelta;
		float t_height = t_size.y;
		float s_height = ScrollView.GetComponent<RectTransform>().sizeDelta.y;
		Debug.Log("スクロールエリアの高さ："+s_height);
		Debug.Log("テキストエリアの高さ："+t_height);
		if(t_height > s_height)
		{
			Debug.Log("ログの位置を調整");
			Debug.Log(t_height-s_height);
			// Example: a text height of 500 and a view height of 300 give anchoredPosition (0,
			// 200); x is always reset to 0.
			gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,t_height-s_height);
		}
	}
}
