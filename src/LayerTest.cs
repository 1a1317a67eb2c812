using UnityEngine;

/// <summary>
/// Holds two SSSortingLayer references. Start and Update are empty.
/// </summary>
public class LayerTest : MonoBehaviour {

    public SSSortingLayer Chara01;
    public SSSortingLayer Chara02;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
