/*
 * Init writes "progress/max" to this object's Text, for example "3/10".
 */
using UnityEngine;
using UnityEngine.UI;

public class MapMaxController : MonoBehaviour
{



    public void Init(string progress, string max)
    {
        GetComponent<Text>().text = progress + "/" + max;
    }


}
