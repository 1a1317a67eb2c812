using UnityEngine;
using UnityEngine.UI;


public class Coin : MonoBehaviour
{
    public Coin()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame, so the label follows coin changes without any event.
        this.gameObject.GetComponent<Text>().text = Me.Instance.getCoin() + "個";

    }
}
