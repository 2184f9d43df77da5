/*
 * Looks up UI strings by code, each entry holding two texts: index 0 is used when the system
 * language is Russian and index 1 otherwise.
 */
using UnityEngine;

public class LanguageController
{
    public class Trans
    {
        public Trans(string code, string[] val)
        {
            this.code = code;
            this.val = val;
        }

        public string code;
        public string[] val;
    }

    public static Trans[] translations = {
        new Trans("ios_alert_title_oops", new string[]{ "Ой..", "Oops.." }),
        new Trans("ios_alert_title", new string[]{ "Ошибка", "Error" }),
        new Trans("unity_failed", new string[]{ "视频加载失败，请检查网络连接", "视频加载失败，请检查网络连接" }),
        new Trans("share", new string[]{ " ", " " }),
        new Trans("app_name", new string[]{ "饮料模拟器", "饮料模拟器" }),
        new Trans("video", new string[]{ "您希望通过观看一段视频来解锁它吗？", "您希望通过观看一段视频来解锁它吗？" }),
        new Trans("yes", new string[]{ "好的", "好的" })
    };

    public static string GetString(string s)
    {
        // Linear search; the first matching code wins.
        for (int i = 0; i < translations.Length; i++)
        {
            if (translations[i].code == s)
            {
                return (Application.systemLanguage == SystemLanguage.Russian ? translations[i].val[0] : translations[i].val[1]);
            }
        }
        // An unknown code comes back unchanged, so the caller sees the raw key.
        return s;
    }
}
