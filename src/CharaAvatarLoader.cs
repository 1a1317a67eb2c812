/*
 * Sets the sprite of this object's Image, either from an asset bundle fetched through a
 * CachingLoadAssetBundle on the same object or from sprites assigned in the inspector.
 * IsDownLoadEnd lets callers poll for completion: ABLoad clears it, and each path through ABLoad
 * sets it again, whether the load succeeds, fails or is skipped for an empty name.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaAvatarLoader : MonoBehaviour
{
    private bool _isDownLoadEnd;
    public bool IsDownLoadEnd { get { return _isDownLoadEnd; } }

    private CachingLoadAssetBundle ABDownLoader;

    public string[] Origins;

    public Sprite kaito;
    public Sprite niki;
    public Sprite yuu;
    public Sprite rin;
    public Sprite arata;
    public Sprite sakuya;
    public Sprite mika;
    public Sprite origin;

    void Awake()
    {
        ABDownLoader = GetComponent<CachingLoadAssetBundle>();
    }

    /// <summary>
    /// The bundle and the sprite inside it are both looked up by fileName, so the sprite asset must
    /// carry the same name as the bundle file; the download address is a fixed prefix followed by
    /// fileName.
    /// </summary>
    public void ABLoad(string fileName)
    {
        _isDownLoadEnd = false;
        if (StringUtil.isNotNullOrNotEmpty(fileName))
        {
            ABDownLoader.LoadAssetBundle("https://assets.example/assets/item/avatar/assetbundle/" + fileName, fileName, 1, (bool isSuccess, AssetBundle bundle) =>
            {
                if (isSuccess)
                {
                    GetComponent<Image>().sprite = bundle.LoadAsset<Sprite>(fileName);
                    DownloadFinished();
                    bundle = null;
                }
                else
                {
                    DownloadFinished();
                }
            });
        }
        else
        {
            DownloadFinished();
        }
    }

    private void DownloadFinished()
    {
        _isDownLoadEnd = true;
    }

    public void SetParts(Sprite parts)
    {
        GetComponent<Image>().sprite = parts;
    }

    /// <summary>
    /// Maps the strings "1" to "7" each to one of seven character sprite fields; any other string
    /// leaves the current sprite unchanged.
    /// </summary>
    public void SetDefault(string chara)
    {
        Debug.Log("デフォルトキャラ" + chara);
        if (chara == "1")
        {
            GetComponent<Image>().sprite = kaito;
        }
        if (chara == "2")
        {
            GetComponent<Image>().sprite = sakuya;
        }
        if (chara == "3")
        {
            GetComponent<Image>().sprite = mika;
        }
        if (chara == "4")
        {
            GetComponent<Image>().sprite = niki;
        }
        if (chara == "5")
        {
            GetComponent<Image>().sprite = arata;
        }
        if (chara == "6")
        {
            GetComponent<Image>().sprite = rin;
        }
        if (chara == "7")
        {
            GetComponent<Image>().sprite = yuu;
        }
    }

    public void SetOrigin()
    {
        GetComponent<Image>().sprite = origin;
    }

    /// <summary>
    /// parts is read for the log before the assignment, so a null parts throws before the sprite
    /// changes.
    /// </summary>
    public void SetAvater(string chara, Sprite parts)
    {
        Debug.Log("SetAvater :: " + parts.name);
        GetComponent<Image>().sprite = parts;
        parts = null;
    }
}
