/*
 * Keeps shared game state for the whole session in one singleton that survives scene loads:
 * mypage, stage, character and asset-bundle data, plus a local SQLite badge table. Awake connects
 * the badge database by copying Badge.db from StreamingAssets into the temporary cache. Start then
 * reads the tutorial step and begins the character bundle downloads. SetItemBadge turns server
 * badge pairs into rows through SetBadgeSQL, and the Get and Delete badge methods count or remove
 * rows by key, chara, item or set id, quoting each value through SqlText or SqlNumber. Small
 * PlayerPrefs helpers store the story character, chapter and birthday flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System;
using System.Linq;

public class DataManeger : SingletonMonoBehaviour<DataManeger>
{

    public string SceneBackCardStory = string.Empty;
    public string CharaIdBackCardStory = string.Empty;
    public string CardIdBackCardStory = string.Empty;
    public Badge badge; //バッチデータ

    public TUserMypage t_user_mypage; //マイページデータ
    public TStage[] t_stage; //各ステージ
    public Map map;

    public CharaData charaData;
    public TUserEpisodeTalk t_user_episode_talk;

    public GachaItem selectedGacheItem;
    public bool is_one;
    public bool is_coin;

    public string SelectedCharaName = string.Empty;
    public string[] charaNames; //キャラクター名の配列
    /// <summary>
    /// Slot 0 of each of these file-name arrays is an empty string, so the named entries start at
    /// index 1.
    /// </summary>
    public string[] OriginFileNames = new string[] { string.Empty, "1a-0-00", "2a-0-00", "3a-0-00", "4a-0-00", "5a-0-00", "6a-0-00", "7a-0-00" };
    public string[] BottomsFileNames = new string[] { string.Empty, "1a-b-00", "2a-b-00", "3a-b-00", "4a-b-00", "5a-b-00", "6a-b-00", "7a-b-00" };
    public string[] InnerFileNames = new string[] { string.Empty, "1a-i-00", "2a-i-00", "3a-i-00", "4a-i-00", "5a-i-00", "6a-i-00", "7a-i-00" };
    public string[] ShoesFileNames = new string[] { string.Empty, "1a-s-00", "2a-s-00", "3a-s-00", "4a-s-00", "5a-s-00", "6a-s-00", "7a-s-00" };
    public string[] HeadFileNames = new string[] { string.Empty, "1a-h-00", "2a-h-00", "3a-h-00", "4a-h-00", "5a-h-00", "6a-h-00", "7a-h-00" };

    public Sprite[] Foods;

    //============================
    public bool isMainStory = true; //メインストーリーか連携クエストどちらで会話しているか
    //============================

    private SqliteDatabase sqlDB;

    /// <summary>
    /// ChibiCharaDownLoad skips index 0; each later name is fetched, and its bundle is stored at
    /// the same index of CharaAssete.
    /// </summary>
    public string[] AsseteName;//各キャラ

    //ガチャチュートリアル
    public int TutorialID;
    private CachingLoadAssetBundleNotUnLoad cachingLoadAssetBundle;

    //マイページのアバター更新

    public void UpdateMyPageAvator(string chara_id, TAvatorItemSetMasterTable[] avator)
    {
        // The three slot checks are independent, so a chara id placed in more than one slot gets
        // the same avator array in each of them. A null slot id throws here, since Equals is
        // called on it.
        if (t_user_mypage.center_user_chara_id.Equals(chara_id))
        {
            t_user_mypage.center_user_chara = avator;
        }
        if (t_user_mypage.right_user_chara_id.Equals(chara_id))
        {
            t_user_mypage.right_user_chara = avator;
        }
        if (t_user_mypage.left_user_chara_id.Equals(chara_id))
        {
            t_user_mypage.left_user_chara = avator;
        }
    }

    //============================
    //現在のロードストーリーを取得する(MyPage)
    public string GetStoryChara()
    {
        // Returns "1" until SetCStoryChara has stored a value. The chapter getter below uses the
        // same default, keyed per chara as KARE_STORY_ plus the id.
        return PlayerPrefs.GetString("KARE_STORY", "1");
    }
    //現在のロードストーリーを設定する(MyPage)
    public void SetCStoryChara(string charaId)
    {
        PlayerPrefs.SetString("KARE_STORY", charaId);
    }
    //現在のロードストーリーを取得する(MyPage)
    public string GetCharaCapter(string charaId)
    {
        return PlayerPrefs.GetString("KARE_STORY_" + charaId, "1");
    }
    //現在のロードストーリーを設定する(MyPage)
    public void SetCharaCapter(string charaId, string ChapterId)
    {
        PlayerPrefs.SetString("KARE_STORY_" + charaId, ChapterId);
    }

    //現在の咲耶誕生日
    public void SetBirthdayFlag(int flg)
    {
        PlayerPrefs.SetInt("SAKUYA_BIRTHDAY", flg);
    }

    public int GetBirthdayFlag()
    {
        // Returns 0 when no flag has been stored yet.
        return PlayerPrefs.GetInt("SAKUYA_BIRTHDAY");
    }

    public string is_bd_sakuya_2017;
    public ItemBadges[] itemBadges;
    //バッチ仕分けロジック
    public void SetItemBadge(ItemBadges[] itemBadges_)
    {
        Debug.Log("SetItemBadge");
        // The array is kept as given, and each pair becomes one insert through SetBadgeSQL; a null
        // array throws on Length.
        itemBadges = itemBadges_;
        for (int i = 0; i < itemBadges.Length; i++)
        {
            SetBadgeSQL(itemBadges[i].key, itemBadges[i].value);
        }
    }

    //SQL文字列リテラルのエスケープ
    private static string SqlText(string value)
    {
        // Wraps the text in single quotes and doubles any quote inside, so a'b becomes 'a''b' and
        // null becomes ''.
        return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
    }

    //SQL数値リテラルの検証
    private static string SqlNumber(string value)
    {
        long number;
        // Only text that parses as a 64-bit integer passes, rewritten by ToString: "042" gives 42,
        // while "abc", null or an overflowing number give the SQL keyword NULL.
        return long.TryParse(value, out number) ? number.ToString() : "NULL";
    }

    public void SetBadgeSQL(string key, string value)
    {
        char[] dele = { '_' };
        // Key layout is type_item_chara, or avatar_item_chara_set for avatars; fewer parts than
        // that throws IndexOutOfRangeException.
        string[] bageTmp = key.Split(dele);

        // Example: avatar_12_3_5 gives type avatar, item 12, chara 3, set 5; item_7_2 gives type
        // item, item 7, chara 2, and set_id stays "0".
        string type = bageTmp[0];
        string item_id = bageTmp[1];
        string chara_id = "0";
        string set_id = "0";

        //アバターの場合
        if (type.Equals("avatar"))
        {
            chara_id = bageTmp[2];
            set_id = bageTmp[3];
        }
        else
        {
            chara_id = bageTmp[2];
        }

        // Values are positional, so this relies on the badge table's column order. Type fills the
        // column the queries read as key, and a non-numeric id or value is stored as NULL.
        string query = "insert into badge values(" + SqlText(type) + "," + SqlNumber(item_id) + "," + SqlNumber(chara_id) + "," + SqlNumber(set_id) + "," + SqlNumber(value) + ")";
        Debug.Log(query);

        // The query is built and logged before this check, so a missing connection only skips the
        // insert.
        if (sqlDB == null)
        {
            Debug.Log("DB NULL");
            return;
        }

        sqlDB.ExecuteNonQuery(query);
    }

    //特定のアバター検索
    public int GetAvatorBadgeCharaId(string chara_id)
    {
        // Counts rows with select * and Rows.Count. Like most badge methods, it uses sqlDB without
        // a null check, so it needs the connection made in Awake.
        string query = "select * from badge WHERE key = 'avatar' AND chara_id = " + SqlText(chara_id);
        DataTable results = sqlDB.ExecuteQuery(query);
        return results.Rows.Count;
    }//特定のアバター検索
    public int GetAvatorBadgeSetId(string set_id)
    {
        string query = "select * from badge WHERE key = 'avatar' AND set_id = " + SqlText(set_id);
        DataTable results = sqlDB.ExecuteQuery(query);
        return results.Rows.Count;
    }

    public void DeleteAvatorBadgeSetId(string set_id)
    {
        string query = "delete from badge WHERE key = 'avatar' AND set_id = " + SqlText(set_id);
        sqlDB.ExecuteQuery(query);
    }


    //特定のバッジ検索
    public int GetKindBadge(string kind)
    {
        // A null kind or a missing connection both give 0 instead of throwing.
        if (null == kind) return 0;

        string query = "select * from badge WHERE key = " + SqlText(kind);
        Debug.Log(query);
        if (sqlDB == null)
        {
            Debug.Log("DB NULL");
            return 0;
        }

        DataTable results = sqlDB.ExecuteQuery(query);
        return results.Rows.Count;
    }

    public void DeleteKindBadge(string kind)
    {
        string query = "delete from badge WHERE key = " + SqlText(kind);
        sqlDB.ExecuteQuery(query);
    }

    //動的アバターの総合計
    public int GetAvatorBadge()
    {
        string query = "select * from badge WHERE key = 'avatar'";
        DataTable results = sqlDB.ExecuteQuery(query);
        return results.Rows.Count;
    }

    //コレクションバッジの総合計
    public int GetCollectionBadge()
    {
        // Counts rows whose key is not 'avatar'; GetAvatorBadge counts those where it is.
        string query = "select * from badge WHERE key <> 'avatar'";
        DataTable results = sqlDB.ExecuteQuery(query);
        return results.Rows.Count;
    }

    //特定のキャラコレクションバッジ検索
    public int GetCharaBadge(string CharaId)
    {
        // A CharaId that is not an integer becomes chara_id = NULL, which matches no row in SQL,
        // so the count is 0.
        string query = "select * from badge WHERE key <> 'avatar' AND chara_id = " + SqlNumber(CharaId);
        DataTable results = sqlDB.ExecuteQuery(query);
        return results.Rows.Count;
    }

    //特定のキャラ、アイテム、データにてマッチングし、そのカウントを返す
    public int GetCharaBadge(string CharaId, string kind)
    {
        // Narrows to one chara and one key; DeleteCharaBadge(CharaId, kind) below removes exactly
        // the rows this counts.
        string query = "select * from badge WHERE chara_id = " + SqlNumber(CharaId) + " AND key = " + SqlText(kind);
        DataTable results = sqlDB.ExecuteQuery(query);
        return results.Rows.Count;
    }

    public void DeleteCharaBadge(string CharaId, string kind)
    {
        string query = "delete from badge WHERE chara_id = " + SqlNumber(CharaId) + " AND key = " + SqlText(kind);
        sqlDB.ExecuteQuery(query);
    }

    //item_id検索
    public int GetItemBadge(string item_id)
    {
        string query = "select * from badge WHERE item_id = " + SqlNumber(item_id);
        DataTable results = sqlDB.ExecuteQuery(query);
        return results.Rows.Count;
    }
    //set_id検索
    public int GetSetBadge(string set_id)
    {
        string query = "select * from badge WHERE set_id = " + SqlNumber(set_id);
        DataTable results = sqlDB.ExecuteQuery(query);
        return results.Rows.Count;
    }
    /// <summary>
    /// This one-argument overload removes rows by set_id alone, for every key and chara.
    /// </summary>
    public void DeleteCharaBadge(string set_id)
    {
        string query = "delete from badge WHERE set_id = " + SqlNumber(set_id);
        sqlDB.ExecuteQuery(query);
    }

    //SQLLite
    private void DbConnect()
    {
        //データファイル名
        string fileName = "Badge.db";
        //基本データファイルのパス
        string basePath = Application.streamingAssetsPath + "/" + fileName;

        //場たしファイル保存パス
        string savePath = Application.temporaryCachePath + "/" + fileName;
        Debug.Log(savePath);
        //データファイル存否処理
        if (!File.Exists(savePath))
        {
            // With no cached copy yet, the shipped database is read through WWW, since
            // StreamingAssets may not be a plain file path on some platforms. The loop spins until
            // the request is done, so Awake blocks until the bytes are written.
            WWW www = new WWW(basePath);
            //ロード待ち
            while (!www.isDone)
            {
            }
            File.WriteAllBytes(savePath, www.bytes);
        }
        else if (!PlayerPrefs.HasKey("DIGEST"))
        {
            // When the DIGEST PlayerPrefs key is absent, an existing cached copy is deleted and
            // rewritten from StreamingAssets, dropping any badge rows inserted into it.
            File.Delete(savePath);
            WWW www = new WWW(basePath);
            //ロード待ち
            while (!www.isDone)
            {
            }
            File.WriteAllBytes(savePath, www.bytes);
        }

        Debug.Log("savePath :: " + savePath);

        //データベースに接続
        sqlDB = new SqliteDatabase(savePath);

        string query = "select * from badge";
        // This query only feeds the row count logged below.
        DataTable results = sqlDB.ExecuteQuery(query);

        Debug.Log("DbConnect");
        Debug.Log("DbConnect :: " + results.Rows.Count);
    }

    public int GetAsseteVersionByName(string name)
    {
        // Defaults to 1 when the table is unset or the name is not listed, and the first match
        // wins. Example: an entry with version "3" returns 3, while a version that is not an
        // integer makes int.Parse throw.
        int version = 1;
        if (null != t_assete_bunlde)
        {
            for (int i = 0; i < t_assete_bunlde.Length; i++)
            {
                if (t_assete_bunlde[i].file_name.Equals(name))
                {
                    version = int.Parse(t_assete_bunlde[i].version);
                    break;
                }
            }
        }
        return version;
    }

    public TAssetBundle[] t_assete_bunlde;

    //プッシュストーリー
    public PushStoryTalk push_story_talk_data;
    public bool isPush;
    public bool isShowNews;


    public void SetTutorialID()
    {
        TutorialID++;
        PlayerPrefs.SetInt("TutorialID", TutorialID + 1);
    }

    public void SetTutorialID(int id)
    {
        TutorialID = id;
        // Start reads this key back with default 0, so the step survives restarts.
        PlayerPrefs.SetInt("TutorialID", TutorialID);
    }

    protected override void Awake()
    {
        base.Awake();
        // The singleton survives scene loads, and connecting in Awake lets badge queries work
        // before any Start runs.
        DontDestroyOnLoad(gameObject);

        DbConnect();
    }
    // Use this for initialization
    void Start()
    {
        // The tutorial step comes from PlayerPrefs and is 0 when never saved.
        TutorialID = PlayerPrefs.GetInt("TutorialID", 0);
        ChibiCharaDownLoad();
    }

    public AssetBundle[] CharaAssete;
    public bool isChibiCharaDownLoadFinished = false;
    private void ChibiCharaDownLoad()
    {
        // Each call adds a new loader component, which is shared by all the downloads started in
        // this loop.
        cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundleNotUnLoad>();

        for (int i = 1; i < AsseteName.Length; i++)
        {
            // Each callback needs its own copy of the index: in C# all iterations of a for loop
            // share i, so without count every callback would see the final value.
            int count = i;
            CharaAssetDownLoad(AsseteName[i], SingletonMonoBehaviour<DataManeger>.Instance.GetAsseteVersionByName(AsseteName[i]), (isSuccess, obj) =>
            {
                if (isSuccess)
                {
                    // CharaAssete must be at least as long as AsseteName, since the index is
                    // reused. A failed download leaves that slot unchanged but still counts toward
                    // the total below.
                    CharaAssete[count] = obj;
                }
                DownLoadAssteCount++;
                // Finished is flagged after seven completed downloads, successful or failed,
                // no matter how many names are listed.
                if (DownLoadAssteCount >= 7)
                    isChibiCharaDownLoadFinished = true;
            });
        }
    }

    public int DownLoadAssteCount = 0;

    public delegate void CallBack(bool isSuccess, AssetBundle obj);
    private void CharaAssetDownLoad(string fileName, int version, CallBack callback)
    {
        this.cachingLoadAssetBundle.LoadAssetBundle("https://cdn.example/assets/game/assetbundle/", fileName, version, (isSuccess, bundle) =>
        {
            // Failures are passed on to the caller's callback with false.
            if (!isSuccess) { callback(false, bundle); return; }

            callback(true, bundle);
        });
    }

    public void SetUserStatus(UserStatus user_status)
    {
        // isSetData is raised on the status manager before the other parts are copied. Each part
        // replaces the current value only when the server sent it.
        SingletonMonoBehaviour<UserStatusManager>.Instance.SetUserStatus(user_status);
        SingletonMonoBehaviour<UserStatusManager>.Instance.isSetData = true;

        //アイテムバッジ
        if (user_status.badges != null)
        {
            SingletonMonoBehaviour<DataManeger>.Instance.badge = user_status.badges;
        }
        if (user_status.chara_data != null)
        {
            SingletonMonoBehaviour<DataManeger>.Instance.charaData = user_status.chara_data;
        }

        //マイページ
        if (user_status.t_user_mypage != null)
        {
            // Only the first mypage entry is kept; an empty array throws here.
            SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage = user_status.t_user_mypage[0];
        }

        if (user_status.t_asset_bundle != null)
        {
            SingletonMonoBehaviour<DataManeger>.Instance.t_assete_bunlde = user_status.t_asset_bundle;
        }
    }
}
