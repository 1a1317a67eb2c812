/*
 * A Unity component whose per-frame Update body is empty, so it does nothing.
 */
using UnityEngine;

public class SystemMemoryChecker : MonoBehaviour {

	void Update () {

	}
}
