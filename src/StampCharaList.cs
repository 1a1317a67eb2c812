using UnityEngine;

/// <summary>
/// Filter tab that limits the stamp grid to one character; id "0" shows every stamp.
/// </summary>
public class StampCharaList : MonoBehaviour
{
    public string charaId;

    public void Tapped()
    {
        FindObjectOfType<StampSelctPopup>().SelectCharaStamp(charaId);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
