/*
 * Shows one avatar item set tile in the locker room. SetData stores the set, shows or hides its
 * badge from DataManeger and downloads the banner image. Click clears that badge and passes the
 * set and the tile's current sprite to LockerRoomSceneController, so it needs SetData to have run
 * first. Init only records two integers.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockerRoomTypeContentSetting : MonoBehaviour
{
    [SerializeField] GameObject TypeImage;
    [SerializeField] GameObject Batch;

    private Sprite selectthum;
    //　キャラｉｄ情報をもたせる
    int ii;
    int iid;

    public GameObject MiniLoading;


    TAvatorItemSetMasterTable avatorItemSetMasterTable;

    Api.ResRequest res;

    void OnEnable()
    {
       
    }

    public void SetData(TAvatorItemSetMasterTable avatorItemSetMasterTable_)
    {
        // The badge shows only when DataManeger returns a badge id above zero for this set.
        if (SingletonMonoBehaviour<DataManeger>.Instance.GetAvatorBadgeSetId(avatorItemSetMasterTable_.avator_item_set_master_id) > 0)
        {
            Batch.SetActive(true);
        }
        else
        {
            Batch.SetActive(false);
        }
        avatorItemSetMasterTable = avatorItemSetMasterTable_;
        // When there is no banner name, the tile keeps its current image and the mini loading
        // indicator is not turned on.
        if (avatorItemSetMasterTable.banner_file_name.Equals(string.Empty))
            return;
        // The request component is added once and reused by later SetData calls on the same tile.
        if (res == null)
        {
            res = gameObject.AddComponent<Api.ResRequest>();

        }
       
        MiniLoading.SetActive(true);

        // The file name is the banner name plus ".png"; only the success branch swaps the sprite
        // and hides the indicator.
        res.GetImageByUrl("https://game.example/assets/item/avatar/typethum/", avatorItemSetMasterTable.banner_file_name + ".png", (isSuccess, sp) => {
            if (isSuccess)
            {
                TypeImage.GetComponent<Image>().sprite = sp;
                MiniLoading.SetActive(false);
                sp = null;
            }
        });
    }

    public void Init(int id, int i)
    {
        ii = id;
        iid = i;
    }

    public void Click()
    {
        Debug.Log("種類タップ");
        Batch.SetActive(false);
        SingletonMonoBehaviour<DataManeger>.Instance.DeleteAvatorBadgeSetId(avatorItemSetMasterTable.avator_item_set_master_id);
        SingletonMonoBehaviour<LockerRoomSceneController>.Instance.TappedBanner(avatorItemSetMasterTable, TypeImage.GetComponent<Image>().sprite);
    }

}
