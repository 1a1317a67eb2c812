using UnityEngine;

/// <summary>
/// Has no behaviour of its own, since Start and Update are both empty.
/// </summary>
public class Eyes : MonoBehaviour {

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }
}
