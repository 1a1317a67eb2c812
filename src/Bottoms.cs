using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One body-part layer of the avatar; its image is a default sprite loaded from Resources or a
/// sprite handed in by the manager.
/// </summary>
public class Bottoms : MonoBehaviour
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
    /// 下着の脱衣・着衣処理
    /// </summary>
    /// <param name="isNaked">通常であればtrueで入れてください。</param>
    public void UnderPants(bool isNaked)
    {
        // The image is shown when the argument is true and hidden when it is false, so passing
        // true keeps the layer visible.
        this.AvatorImage.enabled = isNaked;
    }

    /// <summary>
    /// ディフォルトスプライトへセットする
    /// </summary>
    public void SetDefault(string charaId)
    {
        //dataManagerより対象となるチャラのファイル名取得
        DataManeger DM = UnityEngine.Object.FindObjectOfType<DataManeger>();
        // charaId must parse as an integer and be a valid index into BottomsFileNames, or this
        // throws; the sprite is then looked up under Resources "Avater/".
        string fileName = DM.BottomsFileNames[int.Parse(charaId)];
        //アバター画像ファイルセッティング
        this.AvatorImage.sprite =Resources.Load<Sprite>("Avater/" + fileName);
    }

    /// <summary>
    /// スプライトをセットする
    /// </summary>
    public void SetSprite(Sprite sp)
    {
        // Only the image's reference is replaced; the incoming sprite stays owned by the caller.
        this.AvatorImage.sprite = sp;
        sp = null;
        UnityEngine.Object.Destroy(sp);
    }
}
