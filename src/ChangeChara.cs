/*
 * Each click swaps the local positions of the two UI objects, so two clicks restore the starting
 * layout.
 */
using UnityEngine;

public class ChangeChara : MonoBehaviour {
  public GameObject MypageObj;
  public GameObject MypageChangeObj;

  public void TaskOnClick(){
    Vector2 tempPosition_1 = MypageObj.GetComponent<RectTransform>().localPosition;
    MypageObj.GetComponent<RectTransform>().localPosition = MypageChangeObj.GetComponent<RectTransform>().localPosition;
    MypageChangeObj.GetComponent<RectTransform>().localPosition = tempPosition_1;
  }
}
