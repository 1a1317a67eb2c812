using UnityEngine;

public class AnimeSound : MonoBehaviour {

    /// <summary>
    /// Plays the gacha light sound and takes no arguments, so an animation event can call it.
    /// </summary>
    public void PlaySound()
    {
        SoundEffectPlayer.Instance.PlayGachaHikari();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
