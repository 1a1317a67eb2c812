/*
 * Provides static helpers for freeing memory, checking network reachability and remembering
 * purchased product ids. The purchased ids are kept as a string list under one PlayerPrefs key,
 * stored as a Base64 string of the list's binary-formatted bytes. SetPaidItem and ItemPaidCheck
 * each reload the list from PlayerPrefs on every call, so a change is seen by the next check
 * without any cached state.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class AppUtil : MonoBehaviour {

    /// <summary>
    /// 画像データ管理用コレクション
    /// </summary>
    public static Dictionary<string, Sprite> ImageDataPool;

    /// <summary>
    /// 未利用のメモリを破棄する
    /// </summary>
    public static void ReleaseMemory()
    {
        // Unused assets are unloaded first, and then a garbage collection is forced, so memory
        // those assets held can be reclaimed in the same call.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }


    /// <summary>
    /// ネットワーク接続の状態を返す
    /// </summary>
    public static bool InternetReachability()
    {
        // Only NotReachable gives false; carrier data and local network both count as connected.
        bool result = true;
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                result = false;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
            case NetworkReachability.ReachableViaLocalAreaNetwork:
            default:
                break;
        }
        return result;
    }

    public static void SetPaidItem(string identityProduct)
    {
        List<string> list = LoadListValueWithKey<string>("KEY_PURCHASED_LIST");
        // An id is added only when absent, so each product appears once, and PlayerPrefs is
        // written only when the list actually changes.
        if (!list.Contains(identityProduct))
        {
            list.Add(identityProduct);
            SaveListValueWithKey("KEY_PURCHASED_LIST", list);
        }
    }

    public static bool ItemPaidCheck(string identityProduct)
    {
        List<string> list = LoadListValueWithKey<string>("KEY_PURCHASED_LIST");
        return list.Contains(identityProduct);
    }

    public static List<T> LoadListValueWithKey<T>(string key)
    {
        // A missing key yields an empty list, so callers can call Contains without a null check.
        List<T> lists = new List<T>();
        if (PlayerPrefs.HasKey(key))
        {
            string retString = PlayerPrefs.GetString(key);
            lists = Deserialize<List<T>>(retString);
        }
        return lists;
    }

    private static void SaveListValueWithKey(string key, List<string> value)
    {
        string resourceString = Serialize(value);
        PlayerPrefs.SetString(key, resourceString);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// オブジェクトをBase64のstringにシリアライズ
    /// </summary>
    public static string Serialize(List<string> obj)
    {
        // バイナリ形式でシリアライズ
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, obj);
        // Base64 turns the binary bytes into text that PlayerPrefs.SetString can store.
        return System.Convert.ToBase64String(ms.GetBuffer());
    }

    /// <summary>
    /// base64からクラスの読み込み
    /// </summary>
    public static T Deserialize<T>(string str)
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(str));
        // The cast throws if the stored object is not of type T.
        return (T)bf.Deserialize(ms);
    }
}
