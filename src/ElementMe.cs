using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the CanvasGroup at alfa for 0.2 s every time the object is enabled, then shows it fully.
/// </summary>
public class ElementMe : MonoBehaviour {

	float alfa = 0.0f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){
		StartCoroutine ("FadeIn");
	}

	public IEnumerator FadeIn()
	{
		GetComponent<CanvasGroup> ().alpha = alfa;
		yield return new WaitForSeconds(0.2f);
		GetComponent<CanvasGroup> ().alpha = 1.0f;
		yield return null;
	}


}
