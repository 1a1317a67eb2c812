using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Front half of the outer layer; reset with the transparent sprite, and chosen by "-o-" file names
/// that lack "_back".
/// </summary>
public class OuterFront : MonoBehaviour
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
        // True shows this layer and false hides it; only the image's enabled flag changes.
        this.AvatorImage.enabled = isNaked;
    }

    /// <summary>
    /// スプライトをセットする
    /// </summary>
    public void SetSprite(Sprite sp)
    {
        // The sprite passed in stays live, since the image now points to it.
        this.AvatorImage.sprite = sp;
        sp = null;
        UnityEngine.Object.Destroy(sp);
    }

}
