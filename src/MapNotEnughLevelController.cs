using UnityEngine;
using UnityEngine.UI;

public class MapNotEnughLevelController : MonoBehaviour
{
    [SerializeField] GameObject NextLevel;
    [SerializeField] GameObject CurrentLevel;
    [SerializeField] GameObject CurrentPoint;


    /// <summary>
    /// The texts are refreshed every time the popup opens.
    /// </summary>
    void OnEnable()
    {
        CurrentLevel.GetComponent<Text>().text = SingletonMonoBehaviour<Me>.Instance.getMasterLevel();
        CurrentPoint.GetComponent<Text>().text = SingletonMonoBehaviour<Me>.Instance.getMasterPoint();
        // NeedLevel is static and is set by ShowMapPopup from the cell's lovers_level before this
        // popup is activated.
        NextLevel.GetComponent<Text>().text = MapPopupController.NeedLevel;
    }


    public void OnClickClose()
    {
        SingletonMonoBehaviour<MapPopupController>.Instance.HideNotEnughPopup();
    }
    public void OnClickUseCandy()
    {
        
    }
    public void OnClickLoadTalk()
    {
       
    }

}
