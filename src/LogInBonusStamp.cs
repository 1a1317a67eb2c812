using UnityEngine;

public class LogInBonusStamp : MonoBehaviour {

	/// <summary>
	/// Called by an animation event when the stamp animation ends, to play the stamp sound.
	/// </summary>
	public void OnAnimetionFinished(){
		SoundEffectPlayer.Instance.PlayRoginStamp ();
	}

  // Use this for initialization
  void Start () {

  }

  // Update is called once per frame
  void Update () {
  }
}
