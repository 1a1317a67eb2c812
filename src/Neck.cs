using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Neck layer; it has no default file, so the manager resets it by giving it the transparent
/// sprite.
/// </summary>
public class Neck : MonoBehaviour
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
        // True shows the layer and false hides it; the manager passes the same flag to both outer
        // layers and this one.
        this.AvatorImage.enabled = isNaked;
    }

    /// <summary>
    /// スプライトをセットする
    /// </summary>
    public void SetSprite(Sprite sp)
    {
        // Only the image's reference is replaced; the incoming sprite stays in use by this image.
        this.AvatorImage.sprite = sp;
        sp = null;
        UnityEngine.Object.Destroy(sp);
    }

}
