/*
 * Public handlers that hide or destroy the host object, ask the first GachaController found in the
 * scene to reset its default text, and clear PopupManager's point-up-playing flag.
 */
using UnityEngine;

public class AnimationFunctions : MonoBehaviour 
{
    public AnimationFunctions()
    {
    }

    public void InactiveThis()
    {
        this.gameObject.SetActive(false);
    }

    public void DestroyThis()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// ガチャ時混ざったキャラが使うメソッド
    /// </summary>
    public void finishGachaAnimation()
    {
        // Looks the controller up twice, and does nothing when none exists.
        if(FindObjectOfType<GachaController>() != null){
            FindObjectOfType<GachaController>().changeDefaultText();
        }
    }

    /// <summary>
    /// ポイントslotのアニメーションをフラグで管理(重なり防止)
    /// </summary>
    public void FinishPointUpEffect()
    {
        SingletonMonoBehaviour<PopupManager>.Instance.IsPlayngPointUpEffect = false;
    }
}
