using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inner layer; the manager fades it through a CanvasGroup on the same object, separately from the
/// image's enabled flag.
/// </summary>
public class Inner : MonoBehaviour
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
        // True shows the layer and false hides it; the hidden state stays until this is called
        // again.
        this.AvatorImage.enabled = isNaked;
    }

    /// <summary>
    /// ディフォルトスプライトへセットする
    /// </summary>
    public void SetDefault(string charaId)
    {
        //dataManagerより対象となるチャラのファイル名取得
        DataManeger DM = UnityEngine.Object.FindObjectOfType<DataManeger>();
        // charaId must parse as an integer and be a valid index into InnerFileNames; otherwise
        // this throws and the sprite is left as it was.
        string fileName = DM.InnerFileNames[int.Parse(charaId)];
        Debug.Log("<color=yellow>Inner :: SetDefault :: </color>" + fileName);
        //アバター画像ファイルセッティング
        this.AvatorImage.sprite = Resources.Load<Sprite>("Avater/" + fileName);
    }

    /// <summary>
    /// スプライトをセットする
    /// </summary>
    public void SetSprite(Sprite sp)
    {
        // Reads sp.name, so a null sprite throws here, before the image is touched.
        Debug.Log("<color=yellow>Inner :: SetSprite :: </color>" + sp.name);
        this.AvatorImage.sprite = sp;
        sp = null;
        UnityEngine.Object.Destroy(sp);
    }

}
