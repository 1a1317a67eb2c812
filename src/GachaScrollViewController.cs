/*
 * Holds a serialized reference to a gacha view object and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaScrollViewController : MonoBehaviour {
    [SerializeField]
    private GameObject GachaView;
}
