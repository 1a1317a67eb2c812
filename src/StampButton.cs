using UnityEngine;

/// <summary>
/// Holds a reference to the stamp submit button.
/// </summary>
public class StampButton : MonoBehaviour
{
    public UnityEngine.UI.Button SubmitButton;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
