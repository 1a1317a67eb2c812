/*
 * Represents one item cell in the locker-room item list. It is filled either by SetData, from an
 * AvatorItem whose thumbnail is downloaded, or by Init, from sprites already held by the list
 * controller. Click asks LockerRoomSceneController whether the selected and the changing set ids
 * match. If they do, it flips the Setting marker and reports the item, its kind and the new marker
 * state through TappedItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockerRoomItemContentSetting : MonoBehaviour
{
    [SerializeField] GameObject ItemImage;
    [SerializeField] GameObject Batch;
    [SerializeField] GameObject Lock;
    public GameObject Setting;
    // 画像絵柄
    Sprite selectthum;

    string filename;
    int charaname;
    string fileno;
    bool onoffflg;

    int filenflg;
    string filen;

    public string user_item_id;
    
    Api.ResRequest res;

    AvatorItem avatorItem;

    string kind;
    
    public GameObject MiniLoading;

    /// <summary>
    /// 初期値を渡してデータを設定
    /// </summary>
    public void SetData(AvatorItem avatorItem_, string kind_)
    {
        kind = kind_;
        avatorItem = avatorItem_;
        user_item_id = avatorItem.user_item_id;
        
        // Lock is only switched on here and never off, so a cell keeps its lock from any earlier
        // state.
        if (avatorItem.user_item_id.Equals("0"))
        {
            Lock.SetActive(true);
        }

        // Only the string "1" shows the Setting marker; any other value hides it.
        if (avatorItem.is_set.Equals("1"))
        {
            Setting.SetActive(true);
        }
        else
        {
            Setting.SetActive(false);
        }

        //アバターのファイル名がから文字の場合、デフォルト指定なので、リターンする
        if (avatorItem.file_name.Equals(string.Empty))
        {
            // An empty file name returns before any request, so ItemImage keeps its current sprite
            // and MiniLoading is not shown.
            return;
        }

        //コンポーネント処理を生成　再生成になったりしないように効率化
        if(this.res==null)
        { res = this.gameObject.AddComponent<Api.ResRequest>(); }

        // MiniLoading is hidden only in the success branch, so it stays visible if the download
        // fails. A file_name of "abc" requests "abc.png".
        MiniLoading.SetActive(true);
        //画像を取得
        // {サーバーURL}/{itemthum[thumnail]}/{ファイル名(拡張子なし)}.png
        res.GetImageByUrl("https://game.example/assets/item/avatar/itemthum/", avatorItem.file_name+".png", 
            (bool isSuccess, Sprite sp) =>
            {
                //成功
                if (isSuccess)
                {
                    this.ItemImage.GetComponent<Image>().sprite = sp;
                    MiniLoading.SetActive(false);
                    sp = null;
                }
            });
    }
    
    /// <summary>
    /// Sets the cell from the list controller's thumbnail arrays; an item not owned (has_get other than 1) shows Lock.
    /// </summary>
    public void Init(Sprite image, string file, int chara, string itenno, int has_get)
    {
        selectthum = image;
        ItemImage.GetComponent<Image>().sprite = image;
        filename = file;
        charaname = chara;
        fileno = itenno;
        filenflg = has_get;
        // Only has_get equal to 1 hides Lock; 0 or any other value shows it.
        Lock.SetActive(has_get != 1);
    }

    public void Click()
    {
        //フロント即時反映

        //選ばれているのアイテムと　変えようとしてるアイテムが同じかどうか判定
        string beforeItem = UnityEngine.Object.FindObjectOfType<LockerRoomSceneController>().SelectedAvaterSetId; 
        // If the two ids differ, the tap only calls CheckItem: the Setting marker and TappedItem
        // are left untouched.
        string afterItem = UnityEngine.Object.FindObjectOfType<LockerRoomSceneController>().ChangeingAvaterSetId;
        
        if (!beforeItem.Equals(afterItem))
        {
            Debug.Log("AAANNNNNAANANN");
            UnityEngine.Object.FindObjectOfType<LockerRoomSceneController>().CheckItem();
            return;
        }
        
        
        //セッティングのボタンを切り替える
        //もし押されているなら押してないほうに切り替える
        if (this.Setting.activeInHierarchy)
        {
            // The marker is flipped first, so TappedItem receives the new state. avatorItem and
            // kind are set only by SetData.
            this.Setting.SetActive(false);
        }
        //押してないなら押してるように切り替える
        else
        {
            this.Setting.SetActive(true);
        }
        
        //いまタッチしたものが、部位にセットする物だった場合は、切り替える
        UnityEngine.Object.FindObjectOfType<LockerRoomSceneController>().
            TappedItem(this.avatorItem,
                this.kind,
                this.Setting.activeInHierarchy);
    }
}
