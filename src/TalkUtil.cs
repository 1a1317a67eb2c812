/*
 * Resolves chat message text to stamp and image data and loads group icon sprites. Stamp and image
 * lookups first pass text through StringUtil.replacedTalkingText so a tagged message becomes a
 * bare id, then search character stamps or the current group talk's reply images. Icon sprites go
 * into a static dictionary shared by the icon methods: a hit is assigned at once, a miss asks
 * Api.ResRequest for the small icon file and caches the sprite in the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TalkUtil {

    // スタンプを見つけて返す
    public static TItem GetStampData(string text) {
		// Defaults "error" and "0" are returned when no stamp id matches; the first match wins.
		TItem tItem = new TItem ();
		tItem.file_name = "error";
		tItem.event_master_id = "0";
        TItem[] tItems = Chara.instance.getAllCharaStamp ();
        string replacedText = StringUtil.replacedTalkingText(text);
        for (int i = 0; i < tItems.Length; i++) {
            if (tItems[i].item_id.Equals(replacedText)) {
				tItem.file_name = tItems[i].file_name;
				// A matched stamp with no event id keeps the "0" default.
				if (tItems[i].event_master_id != null) {
					tItem.event_master_id = tItems [i].event_master_id;
				}
                break;
            }
        }
        return tItem;
    }

    // 相手の声をmp3に置き換える
    public static string ReplaceVoiceFileName(string replacedText) {
        // Strips "[calling:", every "]" and all line breaks, e.g. "[calling:v01]" gives "v01";
        // placeholders are not replaced here.
        if (0 <= replacedText.IndexOf("[calling:")) {
            replacedText = replacedText.Replace("[calling:", string.Empty).Replace("]", string.Empty);
            replacedText = replacedText.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("<br>", string.Empty);
        }
        return replacedText;
    }

    // 画像を見つけて返す
    public static string GetImageData(string text) {
        string replacedText = StringUtil.replacedTalkingText(text);
        string file_name = "error";
        for (int k = 0; k < GroupTalkSceneController.Instance.TalkStatus.t_reply_image.Length; k++) {
            // No break, so if several images share the id the last one wins; "error" if none
            // match.
            if (GroupTalkSceneController.Instance.TalkStatus.t_reply_image[k].reply_image_id.Equals(replacedText)) {
                file_name = GroupTalkSceneController.Instance.TalkStatus.t_reply_image[k].file_name;
            }
        }
        return file_name;
    }

	private static Dictionary<string, Sprite> GroupIcons;


    /// <summary>
    /// グループアイコンのスプライトを設定する。一度取得したものはDictionaryに保存しておく
    /// </summary>
    public static void FindGroupIconSpriteByCharaId(string charaId, EpisodeTalkGroup[] tEpisodeTalkGroup, Image image, Api.ResRequest resRequest)
    {
        //一度取ったスプライトはもう追加リクエストが不要なのでDictionaryに保存しておいて呼び出し時にそこから呼ぶようにする

        if (GroupIcons == null) GroupIcons = new Dictionary<string, Sprite>();


        string key = FindGroupIconIdByCharaId(charaId, tEpisodeTalkGroup);
        Sprite icon = GetIconSprite(key);
        if (icon != null)
        {
            image.sprite = icon;
        }
        else
        {
            resRequest.GetGroupIcon(key + "_s.png", (isSuccess, sp) =>
            {
                image.sprite = sp;
                // Two misses for one key can both be in flight; this check keeps the second
                // callback from throwing on a duplicate Add.
                if (!GroupIcons.ContainsKey(key))
                {
                    GroupIcons.Add(key, sp);
                }
            });
        }

    }

    /// <summary>
    /// キャラのIDからそのグループのアイコンになっているIDを取得して返す
    /// </summary>
    public static string FindGroupIconIdByCharaId(string charaId, EpisodeTalkGroup[] tEpisodeTalkGroup)
    {
        // Each group whose id equals the current key replaces it with its group_icon, and later
        // entries compare against the new key, e.g. charaId "g1" with groups g1→"c5" then c5→"c9"
        // gives "c9"; null groups or no match return charaId.
        string key = charaId;
        if (tEpisodeTalkGroup != null)
        {
            for (int k = 0; k < tEpisodeTalkGroup.Length; k++)
            {
                if (tEpisodeTalkGroup[k].episode_talk_group_id.Equals(key))
                {
                    key = tEpisodeTalkGroup[k].group_icon;
                }
            }
        }
        return key;
    }

    public static void FindEventGroupMemberIconSpriteByCharaId(string charaId, string eventMasterId, Image image, Api.ResRequest resRequest)
    {
        if (GroupIcons == null) GroupIcons = new Dictionary<string, Sprite>();

        // Event icons use keys prefixed "event" in the same cache as group icons.
        string key = GetEventIconKey(eventMasterId, charaId);
        Sprite icon = GetIconSprite(key);
        if (icon != null)
        {
            image.sprite = icon;
        }
        else
        {
            resRequest.GetGroupIcon(key + "_s.png", (isSuccess, sp) =>
            {
                image.sprite = sp;
                if (!GroupIcons.ContainsKey(key))
                {
                    GroupIcons.Add(key, sp);
                }
            });
        }
    }

    public static Sprite GetIconSprite(string key)
    {
        // Linear scan with lazy creation of the cache; a missing or null key yields null, which
        // callers treat as a miss.
        Sprite sprite = null;

        if (GroupIcons == null)
        {
            GroupIcons = new Dictionary<string, Sprite>();
        }

        foreach (KeyValuePair<string, Sprite> gi in GroupIcons)
        {
            if (gi.Key.Equals(key))
            {
                sprite = gi.Value;
                break;
            }
        }

        return sprite;
    }

    public static string GetEventIconKey(string eventMasterId, string charaId)
    {
        // Plain concatenation, e.g. eventMasterId "12" and charaId "3" give "event123", fetched as
        // "event123_s.png".
        string key = "event" + eventMasterId + charaId;
        return key;
    }
}
