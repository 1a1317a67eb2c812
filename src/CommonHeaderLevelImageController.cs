/*
 * Shows the master level from Me through the inherited integer SetLevelNumber, reapplying it every
 * frame and keeping the last string in ShowingLevel.
 */
using UnityEngine;

public class CommonHeaderLevelImageController : LevelImageController
{
    private string _showingLevel = "0";
    public string ShowingLevel { get { return _showingLevel; } }

    void Start()
    {

    }

    /// <summary>
    /// ShowingLevel changes before int.Parse, so a non-numeric value is stored and then throws.
    /// </summary>
    public void SetLevelNumber(string value)
    {
        _showingLevel = value;
        SetLevelNumber(int.Parse(value));
    }

    void Update()
    {
        if(SingletonMonoBehaviour<Me>.Instance != null) {
            SetLevelNumber(SingletonMonoBehaviour<Me>.Instance.getMasterLevel());
        }
    }
}
