using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shoes layer; the manager also fades it through a CanvasGroup on the same object.
/// </summary>
public class Shoes : MonoBehaviour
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
        // True shows the layer and false hides it; the CanvasGroup alpha is a separate control.
        this.AvatorImage.enabled = isNaked;
    }

    /// <summary>
    /// ディフォルトスプライトへセットする
    /// </summary>
    public void SetDefault(string charaId)
    {
        //dataManagerより対象となるチャラのファイル名取得
        DataManeger DM = UnityEngine.Object.FindObjectOfType<DataManeger>();
        // charaId must parse as an integer and be a valid index into ShoesFileNames, or this
        // throws.
        string fileName = DM.ShoesFileNames[int.Parse(charaId)];
        //アバター画像ファイルセッティング
        this.AvatorImage.sprite = Resources.Load<Sprite>("Avater/" + fileName);
    }

    /// <summary>
    /// スプライトをセットする
    /// </summary>
    public void SetSprite(Sprite sp)
    {
        // Only the image's reference is replaced; the caller's sprite is kept alive because the
        // image now uses it.
        this.AvatorImage.sprite = sp;
        sp = null;
        UnityEngine.Object.Destroy(sp);
    }
}
