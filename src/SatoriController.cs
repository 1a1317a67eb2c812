/*
 * Plays a sequence of Satori messages in a StoryBaloonController balloon. StartSatori hides the
 * popup and starts a coroutine that shows each message, then waits until Update sets touchno to 1.
 * On any key or mouse press, Update completes the message still being read if StoryController
 * reports reading; otherwise it advances. CancelSatori and EndOfSatori report back through
 * StoryController's flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SatoriController : SingletonMonoBehaviour<SatoriController> {

	[SerializeField]
	GameObject SatoriPopup;

	[SerializeField]
	GameObject SatoriMessageBaloon;

	public Satori[] text;

	private int touchno = 0;
	/// <summary>
	/// Keeps the current message so that a press can render it in full.
	/// </summary>
	private string savetext;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.anyKeyDown){
			
			if(SingletonMonoBehaviour<StoryController>.Instance._isReading){
				SatoriMessageBaloon.GetComponent<StoryBaloonController>().MessageRenderingStop();
				SatoriMessageBaloon.GetComponent<StoryBaloonController>().MessageAllRendering(savetext);
			}else{
				touchno = 1;
			}
		}
	}

	public void CancelSatori(){
		SingletonMonoBehaviour<StoryController>.Instance.block = false;
		SatoriPopup.SetActive(false);
		SingletonMonoBehaviour<StoryController>.Instance.satflg = 1;
	}

	public void StartSatori(){
		SatoriPopup.SetActive(false);
		SatoriMessageBaloon.SetActive(true);
		StartCoroutine(TextRender());
	}

	private IEnumerator TextRender(){

		//シナリオをズラっと表示する(タップしたら次の文へ移行する)
		touchno = 0;
		for(int i = 0; i < text.Length; i++){
			savetext = text[i].message;
			SatoriMessageBaloon.GetComponent<StoryBaloonController>().MessageReading(text[i].message);
			// Polls once per frame; a press that completes a message while it is being read does
			// not advance.
			while(touchno != 1){
				yield return 0;
			}
			touchno = 0;
		}
		EndOfSatori();
	}

	public void EndOfSatori(){
		SatoriMessageBaloon.SetActive(false);
        SingletonMonoBehaviour<StoryController>.Instance.satoriflgs = 1;
	}
}
