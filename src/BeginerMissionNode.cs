/*
 * Shows one beginner mission's state: a cleared mission hides its try button and shows a still
 * stamp, which StartAnime can later animate.
 */
using UnityEngine;

public class BeginerMissionNode : MonoBehaviour {
	public string beginner_mission_id;
	public GameObject TryButton;
	public GameObject Stamp;

	public void SetData(TBeginnerMission bm)
	{
		// is_clear must parse as an integer; any positive value counts as cleared.
		if (int.Parse(bm.is_clear) > 0)
		{
			TryButton.SetActive(false);
			Stamp.GetComponent<Animator>().enabled = false;
			Stamp.SetActive(true);
		}
		else
		{
			TryButton.SetActive(true);
		}
	}

	public void StartAnime()
	{
		Stamp.GetComponent<Animator>().enabled = true;
		Stamp.SetActive(true);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
