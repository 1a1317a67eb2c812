using UnityEngine;

public class GameButton : MonoBehaviour {

  public Animator Anime;

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
    // The animation runs only while life points are at least 100. The manager is looked up every
    // frame.
    if(FindObjectOfType<LifePointManager>().point >= 100){
      Anime.enabled = true;
    }else{
      Anime.enabled = false;
    }
  }
}
