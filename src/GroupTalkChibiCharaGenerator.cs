/*
 * Spawns the chibi characters of a group talk. Start creates four slot transforms, and Generate
 * fills them with a layout for two, three or four members. For each member it instantiates the
 * prefab from the bundle DataManeger already holds for that chara_id and attaches a
 * GroupTalkChibiCharaController with the member's slot. It also moves every SpriteRenderer of the
 * character onto the slot's sorting layer. Generate needs Start to have run, since transforms is
 * created there. CharaAssetDownLoad loads a bundle from the remote asset path and passes its
 * prefab to a callback.
 */
using UnityEngine;

public class GroupTalkChibiCharaGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject CharacterArea;
    [SerializeField]
    private GameObject ChibiChara;

    /// <summary>
    /// One slot per member position; Generate gives slot i to member i.
    /// </summary>
    private TalkChibiCharaTransform[] transforms;
    private int membercount;

    [SerializeField]
    private Sprite arataSprite;
    [SerializeField]
    private Sprite leonSprite;
    [SerializeField]
    private Sprite nikiSprite;
    [SerializeField]
    private Sprite rinSprite;

    public Sprite[] CharaSprites;

    public string[] AsseteName;

    private CachingLoadAssetBundle cachingLoadAssetBundle;

    /// <summary>
    /// Sorting layer for each slot, filled only by MemberPositon; entries it does not set stay
    /// null.
    /// </summary>
    private string[] SortingLayers = new string[4];

    public delegate void CallBack(bool isSuccess, GameObject obj);

    public bool isDownLoadFinished;
    public int DownLoadAssteCount;

    /// <summary>
    /// On success this loads the last name in the bundle's asset list as a GameObject and passes it
    /// to callback with true; on failure callback is not called.
    /// </summary>
    private void CharaAssetDownLoad(string fileName, int version, CallBack callback)
    {
        cachingLoadAssetBundle.LoadAssetBundle("https://assets.example/assets/game/assetbundle/", fileName, version, (bool isSuccess, AssetBundle bundle) => {

            if (isSuccess)
            {
                string assetName = string.Empty;
                // Only the last name is kept, so if the bundle holds several assets, the last one
                // listed is loaded.
                foreach (string key in bundle.GetAllAssetNames())
                {
                    assetName = key;
                }
                Debug.Log("CharaAssetDownLoad :: ");
                GameObject obj = bundle.LoadAsset<GameObject>(assetName); 
                callback(true, obj);
            }
        });
    }

    

    // Use this for initialization
    void Start ()
    {
            transforms = new TalkChibiCharaTransform[4];
            for (int i = 0; i < 4; i++)
            {
                transforms[i] = new TalkChibiCharaTransform();
            }


            transforms[0].Posx = -153f;
            transforms[0].PosY = -201f;
            transforms[0].ScaleX = 0.3f;
            transforms[0].ScaleY = 0.3f;
            transforms[1].Posx = 188.4f;
            transforms[1].PosY = -201;
            transforms[1].ScaleX = -0.3f;
            transforms[1].ScaleY = 0.3f;
            transforms[2].Posx = -408.7f;
            transforms[2].PosY = -358.9f;
            transforms[2].ScaleX = 0.3f;
            transforms[2].ScaleY = 0.3f;
            transforms[3].Posx = 445.9f;
            transforms[3].PosY = -329.4f;
            transforms[3].ScaleX = -0.3f;
            transforms[3].ScaleY = 0.3f;
    }
    /// <summary>
    /// Layouts exist only for 2, 3 and 4 members; any other count leaves slots and layers as they
    /// were. With four members, the outer two sit lower on Layer02 and the inner two on Layer01. A
    /// negative ScaleX mirrors that slot's character.
    /// </summary>
    public void MemberPositon(int membercount)
    {
        Debug.Log("メンバーカウント" + membercount);
        if (membercount == 4)
        {
            SortingLayers[0] = "Layer02";
            transforms[0].Posx = -445f;
            transforms[0].PosY = -530f;
            transforms[0].ScaleX = 1.1f;
            transforms[0].ScaleY = 1.1f;
            SortingLayers[1] = "Layer01";
            transforms[1].Posx = -153f;
            transforms[1].PosY = -470;
            transforms[1].ScaleX = 1.1f;
            transforms[1].ScaleY = 1.1f;
            SortingLayers[2] = "Layer01";
            transforms[2].Posx = 160f;
            transforms[2].PosY = -470f;
            transforms[2].ScaleX = -1.1f;
            transforms[2].ScaleY = 1.1f;
            SortingLayers[3] = "Layer02";
            transforms[3].Posx = 445.9f;
            transforms[3].PosY = -530f;
            transforms[3].ScaleX = -1.1f;
            transforms[3].ScaleY = 1.1f;
        }
        if (membercount == 3)
        {
            SortingLayers[0] = "Layer01";
            transforms[0].Posx = -360f;
            transforms[0].PosY = -520f;
            transforms[0].ScaleX = 1.1f;
            transforms[0].ScaleY = 1.1f;
            SortingLayers[1] = "Layer01";
            transforms[1].Posx = 0f;
            transforms[1].PosY = -500;
            transforms[1].ScaleX = -1.1f;
            transforms[1].ScaleY = 1.1f;
            SortingLayers[2] = "Layer01";
            transforms[2].Posx = 340f;
            transforms[2].PosY = -520f;
            transforms[2].ScaleX = -1.1f;
            transforms[2].ScaleY = 1.1f;
        }
        if (membercount == 2)
        {
            SortingLayers[0] = "Layer01";
            transforms[0].Posx = -300f;
            transforms[0].PosY = -520f;
            transforms[0].ScaleX = 1.1f;
            transforms[0].ScaleY = 1.1f;
            SortingLayers[1] = "Layer01";
            transforms[1].Posx = 200f;
            transforms[1].PosY = -520;
            transforms[1].ScaleX = -1.1f;
            transforms[1].ScaleY = 1.1f;
        }
    }
    public void Generate(GroupTalkMember[] members)
    {
        // The count picks the layout before any character is created.
        membercount = members.Length;
        MemberPositon(membercount);
        // Member i takes slot i, so at most four members have a slot.
        for (int i = 0; i < members.Length; i++)
        {
            Debug.Log("Generate");
            Debug.Log("Generate members [i].chara_id :: " +  members[i].chara_id);
            Debug.Log("Generate members [i].chara_name :: " + members[i].chara_name);
            // The bundle is read from DataManeger's CharaAssete at the parsed chara_id, so it must
            // already be loaded; nothing is downloaded here.
            AssetBundle asset = SingletonMonoBehaviour<DataManeger>.Instance.CharaAssete[int.Parse(members[i].chara_id)]; ;
            string assetName = string.Empty;
            // As in CharaAssetDownLoad, only the last asset name is used.
            foreach (string key in asset.GetAllAssetNames())
            {
                assetName = key;
            }
            Debug.Log("Generate :: " + i + " :: " + assetName);
            GameObject chara = Instantiate(asset.LoadAsset<GameObject>(assetName));
            // The controller is added and given its slot before Init, because Init reads that
            // slot.
            chara.AddComponent<GroupTalkChibiCharaController>();
            chara.GetComponent<GroupTalkChibiCharaController>().MyTransform = transforms[i];
            // With false, the local transform is kept as is; Init then replaces it with the slot's
            // values.
            chara.transform.SetParent(CharacterArea.transform, false);
            SetSortingLayer(chara, SortingLayers[i]);
            chara.GetComponent<GroupTalkChibiCharaController>().Init();
            asset = null;
        }
        // Frees assets no longer referenced once all characters are built.
        Resources.UnloadUnusedAssets();
    }
    public void SetSortingLayer(GameObject go, string sortingLayer)
    {
        var allChildren = GetAllChildren.GetAll(go);
        foreach (GameObject child in allChildren)
        {
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                child.GetComponent<SpriteRenderer>().sortingLayerName = sortingLayer;
            }
        }
    }
    /// <summary>
    /// Maps chara ids 1 to 7 to CharaSprites[0] to [6], so "3" gives CharaSprites[2]; any other id
    /// logs an error and returns leonSprite, and int.Parse throws on a non-numeric string.
    /// </summary>
    private Sprite GetMySprite(string charaIdStr)
    {
        int charaId = int.Parse(charaIdStr);
        Sprite retSprite = null;
        switch (charaId)
        {
            case 1: retSprite = CharaSprites[0];
                break;
            case 2: retSprite = CharaSprites[1];
                break;
            case 3: retSprite = CharaSprites[2];
                break;
            case 4: retSprite = CharaSprites[3];
                break;
            case 5: retSprite = CharaSprites[4];
                break;
            case 6: retSprite = CharaSprites[5];
                break;
            case 7: retSprite = CharaSprites[6];
                break;

            default: Debug.LogError("NotFound : CharaId");
                retSprite = leonSprite;
                break;
        }
        return retSprite;
    }

}
