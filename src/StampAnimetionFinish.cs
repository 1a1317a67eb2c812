using UnityEngine;

public class StampAnimetionFinish : MonoBehaviour {

    /// <summary>
    /// Target of an animation event, which calls it by name, so it must stay public under this
    /// name.
    /// </summary>
    public void OnAnimetionFinished()
    {
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
