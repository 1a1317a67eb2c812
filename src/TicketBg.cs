using UnityEngine;
using UnityEngine.UI;

public class TicketBg : MonoBehaviour
{
    public Text BeforeValue;
    public Text AfterValue;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }




    void OnEnable()
    {
        BeforeValue.text = Me.Instance.getGachaTicket()+"枚";
        // The after value assumes a cost of 10 tickets. For example, 25 tickets shows 15.
        AfterValue.text = (int.Parse(Me.Instance.getGachaTicket()) - 10) + "枚";
    }
}
