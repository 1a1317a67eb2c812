/*
 * Drives a layered avatar made of eight part components: the Origin base plus Head, Neck, Inner,
 * Bottoms, Shoes, OuterFront and OuterBack, each of which owns an Image. The SetDefault* methods,
 * SetOrigin and the single-argument SetingToParts load the per-character default sprites through
 * DataManeger and Resources, and clear the outer layers by assigning Transparent. The
 * three-argument SetingToParts places a chosen item sprite on one part, picked by keywords in its
 * file name. UnderPants and the Naked coroutine hide or fade the Shoes, Inner and Bottoms layers
 * through their CanvasGroup alpha. Each SetDefault* method reloads Origin before it changes its
 * own part.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LockerRoomAvaterSetManager:MonoBehaviour
{
    //クラス参照
    [SerializeField] private Origin Origin;
    /// <summary>
    /// Every method here uses these references directly, so each one must be assigned in the
    /// inspector before any method runs.
    /// </summary>
    [SerializeField] private Bottoms Bottoms;
    [SerializeField] private Shoes Shoes;
    [SerializeField] private Inner Inner;
    [SerializeField] private Head Head;
    [SerializeField] private OuterFront Outerfront;
    [SerializeField] private OuterBack Outerback;
    [SerializeField] private Neck Neck;


    /// <summary>
    /// Used as the empty sprite for a removed item. UnderPants also looks for "Transparent" in the
    /// sprite names of OuterFront, OuterBack and Neck, so that check passes after a reset only if
    /// this sprite's name contains that word.
    /// </summary>
    public Sprite Transparent;
    
    /// <summary>
    /// 下着の脱衣・着衣処理
    /// </summary>
    /// <param name="isNaked">通常であればtrueで入れてください。</param>
    public void UnderPants(bool isNaked)
    {
        // These logs read sprite.name on six parts. If any of those Images has no sprite, this
        // throws before anything is changed.
        Debug.Log("Bottoms.AvatorImage.sprite.name.LastIndexOf *: " + this.Bottoms.AvatorImage.sprite.name.LastIndexOf("00"));
        Debug.Log("Shoes.AvatorImage.sprite.name.LastIndexOf *: " + this.Shoes.AvatorImage.sprite.name.LastIndexOf("00"));
        Debug.Log("Inner.AvatorImage.sprite.name.LastIndexOf *: " + this.Inner.AvatorImage.sprite.name.LastIndexOf("00"));
        Debug.Log("Outerfront.AvatorImage.sprite.name.LastIndexOf *: " + this.Outerfront.AvatorImage.sprite.name.LastIndexOf("Transparent"));
        Debug.Log("Outerback.AvatorImage.sprite.name.LastIndexOf *: " + this.Outerback.AvatorImage.sprite.name.LastIndexOf("Transparent"));
        Debug.Log("Neck.AvatorImage.sprite.name.LastIndexOf *: " + this.Neck.AvatorImage.sprite.name.LastIndexOf("Transparent"));

        //素っ裸判定
        if (!isNaked)
        {
            // Before undressing, each base part must show a default-style sprite and each outer
            // part must show Transparent. For example, "bottoms_00" gives LastIndexOf("00") = 8,
            // which passes. A name that starts with "00" gives 0 and fails, and a name with no
            // "00" gives -1. The Transparent checks use >= 0, so a match at the very start still
            // passes.
            if (
                this.Bottoms.AvatorImage.sprite.name.LastIndexOf("00") > 0 &&
                this.Shoes.AvatorImage.sprite.name.LastIndexOf("00") > 0 && 
                this.Head.AvatorImage.sprite.name.LastIndexOf("00") > 0 &&
                this.Inner.AvatorImage.sprite.name.LastIndexOf("00") > 0 &&
                this.Outerfront.AvatorImage.sprite.name.LastIndexOf("Transparent") >= 0 &&
                this.Outerback.AvatorImage.sprite.name.LastIndexOf("Transparent") >= 0 &&
                this.Neck.AvatorImage.sprite.name.LastIndexOf("Transparent") >= 0 
                )
            {
                Debug.Log("CHECK OK");
            }
            else
            {
                Debug.Log("CHECK NOT NAKED");
                // Returning here leaves every Image and alpha unchanged.
                return;
            }
        }
        
        // This sets Image.enabled to isNaked, so passing false hides the front, back and neck
        // layers and passing true shows them again.
        this.Outerfront.UnderPants(isNaked);
        this.Outerback.UnderPants(isNaked);
        this.Neck.UnderPants(isNaked);

        if (!isNaked)
        {
            // Only the Bottoms alpha decides the direction, so repeated false calls toggle the
            // layers. From alpha 1 the first call sets all three to 0, and the next call sets them
            // back to 1. Each of the three objects must carry a CanvasGroup.
            if (this.Bottoms.gameObject.GetComponent<CanvasGroup>().alpha != 0f)
            {
                this.Shoes.gameObject.GetComponent<CanvasGroup>().alpha =0f;
                this.Inner.gameObject.GetComponent<CanvasGroup>().alpha =0f;
                this.Bottoms.gameObject.GetComponent<CanvasGroup>().alpha =0f;
            }
            else
            {
                this.Shoes.gameObject.GetComponent<CanvasGroup>().alpha =1f;
                this.Inner.gameObject.GetComponent<CanvasGroup>().alpha =1f;
                this.Bottoms.gameObject.GetComponent<CanvasGroup>().alpha =1f;
            }
        }
        else
        {
            // With isNaked true there is no check and no toggle: all three layers are always made
            // fully visible.
            this.Shoes.gameObject.GetComponent<CanvasGroup>().alpha =1f;
            this.Inner.gameObject.GetComponent<CanvasGroup>().alpha =1f;
            this.Bottoms.gameObject.GetComponent<CanvasGroup>().alpha =1f;
        }



    }

    /// <summary>
    /// Fades Shoes, then Inner, then Bottoms, each over one second of scaled time, so the whole run
    /// takes about three seconds. As an IEnumerator, it runs only when started as a coroutine.
    /// </summary>
    public IEnumerator Naked()
    {
        float timer = 0;
        float time = 1f;
        while (timer <= time)
        {
            timer += Time.deltaTime;
            // Mathf.Lerp clamps its t value to the range 0 to 1. On the last pass timer is above
            // 1, so the alpha ends at exactly 0.
            this.Shoes.gameObject.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0f, timer / time);
            yield return null;
        }
        
        // The timer is reset so the next layer starts its fade only after the previous one has
        // finished.
        timer = 0;
        time = 1f;
        while (timer <= time)
        {
            timer += Time.deltaTime;
            this.Inner.gameObject.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0f, timer / time);
            yield return null;
        }
        
        timer = 0;
        time = 1f;
        while (timer <= time)
        {
            timer += Time.deltaTime;
            this.Bottoms.gameObject.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0f, timer / time);
            yield return null;
        }
        
    }
    
    /// <summary>
    /// 下着:Bottomsがタッチされた場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultBottom(string chara_id)
    {
        //素体をリロードする処理
        this.Origin.SetDefault(chara_id); //必須

        //アイテムを表示する処理
        this.Bottoms.SetDefault(chara_id);
    }

    /// <summary>
    /// 下着が全裸になった場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultBottomNaked(string chara_id)
    {
        //素体をリロードする処理
        this.Origin.SetDefault(chara_id); //必須

        //アイテムを表示する処理

        //透明をセットする
        this.Bottoms.SetSprite(Transparent);
    }


    /// <summary>
    /// 靴:Shoesがタッチされた場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultShoes(string chara_id)
    {
        //素体をリロードする処理
        this.Origin.SetDefault(chara_id); //必須

        //アイテムを表示する処理
        this.Shoes.SetDefault(chara_id);
    }
    
    /// <summary>
    /// 靴が全裸になった場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultShoesNaked(string chara_id)
    {
        //素体をリロードする処理
        this.Origin.SetDefault(chara_id); //必須

        //アイテムを表示する処理
        this.Shoes.SetSprite(Transparent);
    }

    /// <summary>
    /// インナー:Innerがタッチされた場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultInner(string chara_id)
    {
        //素体をリロードする処理
        this.Origin.SetDefault(chara_id); //必須

        //アイテムを表示する処理
        this.Inner.SetDefault(chara_id);
    }

    /// <summary>
    /// インナーが全裸になった場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultInnerNaked(string chara_id)
    {
        //素体をリロードする処理
        
        Debug.Log("<color=yellow>SetDefaultInnerNaked</color> :: "+chara_id);
        // As in the other SetDefault* methods, Origin is reloaded before the part sprite changes.
        this.Origin.SetDefault(chara_id); //必須

        //アイテムを表示する処理
        
        this.Inner.SetSprite(Transparent);
    }

#region sample

    /// <summary>
    /// 頭:Headがタッチされた場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultHead(string chara_id)
    {
        //素体をリロードする処理
        this.Origin.SetDefault(chara_id); //必須

        //アイテムを表示する処理
        
        this.Head.SetDefault(chara_id);
    }


    /// <summary>
    /// 上着:前面が全裸になった場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultOuterfront(string chara_id)
    {
        //素体をリロードする処理
        this.Origin.SetDefault(chara_id); //必須

        // OuterFront, OuterBack and Neck have no SetDefault, so assigning Transparent is how they
        // are put back to their starting state.
        this.Outerfront.SetSprite(Transparent);
    }

    /// <summary>
    /// 上着:背面が全裸になった場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultOuterback(string chara_id)
    {
        //素体をリロードする処理
        this.Origin.SetDefault(chara_id); //必須

        this.Outerback.SetSprite(Transparent);
    }


    /// <summary>
    /// 首:Neckがタッチされた場合に呼び出す
    /// </summary>
    /// <param name="chara_id">キャラ登録ID（1:lia 2:emily）</param>
    public void SetDefaultNeck(string chara_id)
    {
        //素体をリロードする処理
        this.Origin.SetDefault(chara_id); //必須

        //アイテムを表示する処理

        //透明をセットする
        this.Neck.SetSprite(Transparent);
    }
#endregion














    #region SetOrigin

    /// <summary>
    /// 初期値にセットする
    /// </summary>
    /// <param name="chara_id"></param>
    public void SetOrigin(string chara_id)
    {
        // chara_id must parse as an int and be a valid index into DataManeger's file-name arrays.
        // For example, "1" loads entry 1 for Head, Bottoms, Shoes and Inner.
        this.Origin.SetDefault(chara_id);
        this.Head.SetDefault(chara_id);
        this.Bottoms.SetDefault(chara_id);
        this.Shoes.SetDefault(chara_id);
        this.Inner.SetDefault(chara_id);
        // The three outer layers end up showing Transparent, which is the state the UnderPants
        // check expects.
        this.Outerfront.SetSprite(Transparent);
        this.Outerback.SetSprite(Transparent);
        this.Neck.SetSprite(Transparent);
    }
    #endregion
    #region Setting アバターアイテムを破綻させないように

    /// <summary>
    /// アバターがアイテム処理を破綻しないように全て初期化特化
    /// </summary>
    /// <param name="chara_id"></param>
    public void SetingToParts(string chara_id)
    {
        // Produces the same end state as SetOrigin; only the position of Head in the load order
        // differs.
        this.Origin.SetDefault(chara_id);
        this.Bottoms.SetDefault(chara_id);
        this.Shoes.SetDefault(chara_id);
        this.Inner.SetDefault(chara_id);
        this.Head.SetDefault(chara_id);
        this.Outerfront.SetSprite(Transparent);
        this.Outerback.SetSprite(Transparent);
        this.Neck.SetSprite(Transparent);
    }
    
    #endregion
    
    #region SetingToParts アバターアイテムをリロードするしない　　SetOriginの全裸版

    /// <summary>
    /// 順番設定が破綻しないように
    /// ItemContentから
    /// </summary>
    /// <param name="chara_id"></param>
    public void SetingToParts(string chara_id, Sprite parts, string partsfilename)
    { 
        // キーワード（all, -b-, -s-, -i-, -n-, -h-, _back, -o-）を使用して部位を特定する
    
        if (partsfilename.Contains("all"))
        {
            //部位：全て
            //素体のセットアップ 全てはヘッドなので、
            this.Head.SetSprite(parts);
            return;
        }
        
        // Keywords are tested in a fixed order, and the first match wins. Contains matches
        // anywhere in the name, so a name containing "all" goes to Head even if it also contains
        // "-b-". The chara_id argument is not used.
        if (partsfilename.Contains("-b-"))
        {
            //部位：ズボン
            //素体のセットアップ
            this.Bottoms.SetSprite(parts);
            return;
        }
        
        if (partsfilename.Contains("-s-"))
        {
            //部位：靴
            //素体のセットアップ
            this.Shoes.SetSprite(parts);
            return;
        }
        
        if (partsfilename.Contains("-i-"))
        {
            //部位：下着
            //素体のセットアップ
            this.Inner.SetSprite(parts);
            return;
        }
        if (partsfilename.Contains("-n-"))
        {
            //部位：首
            //素体のセットアップ
            this.Neck.SetSprite(parts);
            return;
        }
        if (partsfilename.Contains("-h-"))
        {
            //部位：頭
            //素体のセットアップ
            this.Head.SetSprite(parts);
            return;
        }
        // "_back" is tested before "-o-", so a back-layer name that also contains "-o-" goes to
        // OuterBack and not to OuterFront.
        if (partsfilename.Contains("_back"))
        {
            //部位：服
            //素体のセットアップ
            this.Outerback.SetSprite(parts);
            return;
        }
        // This is the last test. A name that matches none of the keywords leaves every part
        // unchanged.
        if (partsfilename.Contains("-o-"))
        {
            //部位：服
            //素体のセットアップ
            this.Outerfront.SetSprite(parts);
            return;
        }
    }
    
    
    #endregion




}
