/*
 * Static helpers for chat and shop text: null and empty checks, swapping name and food
 * placeholders for values from Me.Instance, normalizing line breaks and stripping tags,
 * HTML-entity escaping, price formatting and reformatting hyphenated date strings. checkEmpty and
 * checkLength treat null as empty by going through checkNullToEmpty.
 */
using System;

public class StringUtil
{
	public static bool checkNull(string text)
	{
		if (text == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True only for non-empty text; null fails.
	/// </summary>
	public static bool checkEmpty(string text)
	{
		if (checkNullToEmpty(text) == string.Empty)
		{
			return false;
		}
		return true;
	}

	public static bool isNotNullOrNotEmpty(string text)
	{
        if (text == null || text == string.Empty)
        {
            return false;
        }
		return true;
	}

	public static string checkNullToEmpty(string text)
	{
		if (text == null)
		{
			text = string.Empty;
		}
		return text;
	}

	/// <summary>
	/// Null counts as length 0; true when the length is at most length, e.g. "abc" passes with 3
	/// and fails with 2.
	/// </summary>
	public static bool checkLength(string text, int length)
	{
		if (checkNullToEmpty(text).Length > length)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// target must be non-null; an empty text matches at index 0 and gives true.
	/// </summary>
	public static bool hasStrings(string target, string text)
	{
		if (target.IndexOf(text) >= 0)
		{
			return true;
		}
		return false;
	}

	//自分の名前に置き換える
	public static string changeForMyName(string text)
	{
		// Same name substitution as replacedTalkingText, without the food placeholder, line-break
		// handling or tag stripping.
		string myName = string.Empty;

		// 名前の置き換え
		myName = text.Replace ("【やよい】", Me.Instance.getFirstName ());
		myName = myName.Replace ("【緒方】", Me.Instance.getLastName ());

		// 名前の置き換え
		myName = myName.Replace ("【名前】", Me.Instance.getFirstName ());	// 名
		myName = myName.Replace ("【苗字】", Me.Instance.getLastName ());	// 苗字
		myName = myName.Replace ("【名字】", Me.Instance.getLastName ());	// 名字

		return myName;
	}

	// 名前を置き換える
	public static string replacedTalkingText(string text) {
		// Order matters: placeholders first, then line-break normalization, then tag stripping,
		// which deletes every break form.
		string replacedText = text;

		// 名前の置き換え
		replacedText = replacedText.Replace("【やよい】", Me.Instance.getFirstName());
		replacedText = replacedText.Replace("【緒方】", Me.Instance.getLastName());

		// 名前の置き換え
		replacedText = replacedText.Replace("【名前】", Me.Instance.getFirstName());	// 名
		replacedText = replacedText.Replace("【苗字】", Me.Instance.getLastName());	// 苗字
		replacedText = replacedText.Replace("【名字】", Me.Instance.getLastName());	// 名字

		// 置き換え
		replacedText = replacedText.Replace("【好きな食べ物】", Me.Instance.getFood());

        //改行コードの統一
        if (0 <= replacedText.IndexOf("<br>")) {
            //brタグがあるのを優先
            replacedText = replacedText.Replace("<br>", "\n");
        } else if (0 <= replacedText.IndexOf("\r") || 0 <= replacedText.IndexOf("\n")) {
            //ない場合はそれにコンバート
            replacedText = replacedText.Replace("\r", "<br>").Replace("\n", "<br>");
        }

        // [stamp:*]のタグを除外する
        if (0 <= replacedText.IndexOf("[stamp:")) {
            // Breaks are now \n (if <br> was present) or <br>, e.g. "a\r\nb" became "a<br><br>b".
            // This deletes "[stamp:" and every "]" anywhere in the text, so "[stamp:abc]" yields
            // "abc", the id GetStampData looks up.
            replacedText = replacedText.Replace("[stamp:", string.Empty).Replace("]", string.Empty);
            // Removing all breaks lets the result equal an id exactly.
            replacedText = replacedText.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("<br>", string.Empty);
        }

        // [image:*]のタグを除外する
        if (0 <= replacedText.IndexOf("[image:")) {
            // Image and event tags get the same stripping; GetImageData matches this result
            // against reply_image_id.
            replacedText = replacedText.Replace("[image:", string.Empty).Replace("]", string.Empty);
            replacedText = replacedText.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("<br>", string.Empty);
        }

        // [eve:*]のタグを除外する
        if (0 <= replacedText.IndexOf("[eve:")) {
            replacedText = replacedText.Replace("[eve:", string.Empty).Replace("]", string.Empty);
            replacedText = replacedText.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("<br>", string.Empty);
        }

        return replacedText;
	}

	 /* 
	  * 半角で","でフォーマット。
	  * 扱える最大値はint型の範囲内。
	  */
	public static string ConvertToPrice(int value){
		// "#,0" groups digits in threes with the culture's separator and always shows at least one
		// digit: 1234567 gives "1,234,567" where commas group, and 0 gives "0".
		return string.Format ("{0:#,0}", value);
	}

    public static string escape(string str) {
        // & is replaced right after the backslash, so entities added later are not escaped twice:
        // "<" gives "&lt;", not "&amp;lt;".
        return str.Replace("\\", "＼")
        		.Replace("&", "&amp;")
        		.Replace("\"","&quot;")
        		.Replace("'","&#x27;")
        		.Replace("<","&lt;")
        		.Replace(">","&gt;")
        		.Replace("/","&#x2F;")
        		.Replace("`","&#96;");
    }

    public static string unescape(string str) {
        // "&amp;" is decoded first, so "&amp;lt;" ends up as "<".
        return str.Replace("&amp;","&")
        		.Replace("&quot;","\"")
        		.Replace("&#x27;","'")
        		.Replace("&lt;","<")
        		.Replace("&gt;",">")
        		.Replace("&#x2F;","/")
        		.Replace("&#96;", "`");
    }

    /**
     *  書式変換を行なう
     *  yyyy-MM-dd HH:mm:ss → yyyy/M/d
     */
    public static string ConvertToDate(string str) {
        // Hyphens become slashes for DateTime.Parse, which uses the current culture and throws
        // FormatException on bad input; the output drops the time and leading zeros of month and
        // day.
        str = str.Replace("-","/");
        DateTime dt = DateTime.Parse(str);
        return string.Format("{0:yyyy/M/d}", dt);
    }

    /**
     *  書式変換を行なう
     *  yyyy-MM-dd HH:mm:ss → yyyy/M/d HH:mm
     */
    public static string ConvertToDateTime(string str) {
        // Same parsing as ConvertToDate; keeps 24-hour hours and minutes and drops seconds.
        str = str.Replace("-", "/");
        DateTime dt = DateTime.Parse(str);
        return string.Format("{0:yyyy/M/d HH:mm}", dt);
    }
}
