/*
 * Wraps the CharaAvatarLoader on the same object and records in IsSet whether a chosen part is
 * meant to be shown. Both load methods download the same way and differ only in that flag, while
 * HideParts clears it and shows the transparent sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaAvatarPartsController : MonoBehaviour
{
    [SerializeField]
    private Sprite transparent;

    private bool _isSet;
    public bool IsSet { get { return _isSet; } }

    private CharaAvatarLoader AvatarLoader;
    public bool IsDownLoadEnd { get { return AvatarLoader.IsDownLoadEnd; } }

    void Awake()
    {
        AvatarLoader = GetComponent<CharaAvatarLoader>();
    }

    public void LoadDefault(string fileName)
    {
        _isSet = false;
        AvatarLoader.ABLoad(fileName);
    }

    public void LoadAssetBundle(string fileName)
    {
        _isSet = true;
        AvatarLoader.ABLoad(fileName);
    }

    public void HideParts()
    {
        _isSet = false;
        GetComponent<Image>().sprite = transparent;
    }
}
