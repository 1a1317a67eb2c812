/*
 * Holds a log panel and twelve text-slot references set in the Inspector. show_logPanel activates
 * the panel, and nothing in this class reads or fills the slots.
 */
using UnityEngine;

public class StoryLog : MonoBehaviour {
	public GameObject StoryLogPanel;

	public GameObject logStoryText1;
	public GameObject logStoryText2;
	public GameObject logStoryText3;
	public GameObject logStoryText4;
	public GameObject logStoryText5;
	public GameObject logStoryText6;
	public GameObject logStoryText7;
	public GameObject logStoryText8;
	public GameObject logStoryText9;
	public GameObject logStoryText10;
	public GameObject logStoryText11;
	public GameObject logStoryText12;

	// Use this for initialization
	void Start() {
	}

	public void show_logPanel() {
		StoryLogPanel.SetActive(true);
	}

	public void hide_logPanel() {
	}
}
