using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Head layer; it has no show/hide method, so it is always shown, and the manager's naked check
/// reads its sprite name.
/// </summary>
public class Head : MonoBehaviour
{
    //inspectorで設定
    public Image AvatorImage;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// ディフォルトスプライトへセットする
    /// </summary>
    public void SetDefault(string charaId)
    {
        //dataManagerより対象となるチャラのファイル名取得
        DataManeger DM = UnityEngine.Object.FindObjectOfType<DataManeger>();
        // charaId must parse as an integer and be a valid index into HeadFileNames; a bad id
        // throws before the sprite changes.
        string fileName = DM.HeadFileNames[int.Parse(charaId)];
        //アバター画像ファイルセッティング
        this.AvatorImage.sprite = Resources.Load<Sprite>("Avater/" + fileName);
    }

    /// <summary>
    /// スプライトをセットする
    /// </summary>
    public void SetSprite(Sprite sp)
    {
        // The image now holds the sprite; the local is cleared, so the sprite object itself is not
        // destroyed here.
        this.AvatorImage.sprite = sp;
        sp = null;
        UnityEngine.Object.Destroy(sp);
    }
}
