/*
 * Each handler asks the LoadingManager singleton to load one named scene through LoadLevelAnime.
 * The class holds no state, so a button loads whichever scene name its handler passes.
 */
using UnityEngine;

public class MyPageBigButtonController : MonoBehaviour {
  public  void OnClickLoadMiniGameSecene() {
    SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Game");
	}

  public void OnClickLoadTalkSecene() {
    SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("GroupTalk");
  }

  public void OnClickLoadGachaSecene() {
    SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Gacha");
  }
  public void OnClickLoadStorySelectSecene() {
    SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
  }

  public void OnClickLoadLockerSecene(){
    SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("LockerRoom");
  }
}
