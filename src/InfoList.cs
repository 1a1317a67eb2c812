using UnityEngine;

public class InfoList : MonoBehaviour {

	private int index;

	public void setIndex(int index_){
		index = index_;
	}

	public void tapped(){
	}

	public void setKidoku(bool isRead){
		if (isRead) {
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
