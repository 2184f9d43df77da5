/*
 * Holds a table of UI strings keyed by name, each with one text per supported language, and
 * returns the text that matches the device language. The shared instance in inst is built by the
 * static initializer, so the constructor fills the table once per run. On every call, GetString
 * asks GetLanguage, which reads the system language and maps it onto stringFormatLang, then takes
 * the matching field of the entry.
 */
using System.Collections.Generic;
using GlobalStatsLib;
using UnityEngine;


public class Localization
{
	/// <summary>
	/// One table entry: the text shown for English and the text shown in the Russian branch.
	/// </summary>
	public class StrFormat
	{
		public string EngBody;

		public string RuBody;
	}

	public static Localization inst = new Localization();

	/// <summary>
	/// Keys must be unique. Dictionary.Add throws on a repeat, and because the constructor runs
	/// from the static initializer of inst, that would surface as a type initialization failure.
	/// </summary>
	public Dictionary<string, StrFormat> LocalizationDict;

	public Localization()
	{
		LocalizationDict = new Dictionary<string, StrFormat>();
		LocalizationDict.Add("ShowAdDesc", new StrFormat
		{
			EngBody = "您希望通过观看一段视频来解锁它吗？",
			RuBody = "您希望通过观看一段视频来解锁它吗？"
		});
		LocalizationDict.Add("do", new StrFormat
		{
			EngBody = "好的",
			RuBody = "好的"
		});
		LocalizationDict.Add("ErrAds", new StrFormat
		{
			EngBody = "视频加载失败，请检查网络连接",
			RuBody = "视频加载失败，请检查网络连接"
		});
		LocalizationDict.Add("PrivPolice", new StrFormat
		{
			EngBody = "反馈",
			RuBody = "反馈"
		});
		LocalizationDict.Add("share", new StrFormat
		{
			EngBody = "分享",
			RuBody = "分享"
		});
		LocalizationDict.Add("appName", new StrFormat
		{
			EngBody = "饮料模拟器",
			RuBody = "饮料模拟器"
		});
		LocalizationDict.Add("shake", new StrFormat
		{
			EngBody = "摇晃手机！！！",
			RuBody = "摇晃手机！！！"
		});
		// Prices and coin counts are concatenated when the constructor runs. These entries keep
		// the GlobalStats values of that moment, and a later change to those values does not reach
		// the text.
		LocalizationDict.Add("main_add", new StrFormat
		{
			EngBody = "您希望通过观看一段视频来获得" + GlobalStats.popMoneyCoins + " 金币吗？",
			RuBody = "您希望通过观看一段视频来获得" + GlobalStats.popMoneyCoins + " 金币吗？"
		});
		LocalizationDict.Add("main_need", new StrFormat
		{
			EngBody = "金币不足\n您希望通过观看一段视频来获得" + GlobalStats.popMoneyCoins + " 金币吗？",
			RuBody = "金币不足\n您希望通过观看一段视频来获得" + GlobalStats.popMoneyCoins + " 金币吗？"
		});
		LocalizationDict.Add("selector_buy", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？"
		});
		LocalizationDict.Add("game_bay", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？"
		});
		LocalizationDict.Add("game_bay_m", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？"
		});
		LocalizationDict.Add("game_bay_h", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？"
		});
		LocalizationDict.Add("glass_s", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？"
		});
		LocalizationDict.Add("glass_m", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？"
		});
		LocalizationDict.Add("glass_h", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.DrinkCoast + "金币来购买它吗？"
		});
		LocalizationDict.Add("stick_s", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.glass_s_coast + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.glass_s_coast + "金币来购买它吗？"
		});
		LocalizationDict.Add("stick_m", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.glass_m_cost + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.glass_m_cost + "金币来购买它吗？"
		});
		LocalizationDict.Add("stick_h", new StrFormat
		{
			EngBody = "您确定花费" + GlobalStats.glass_h_coast + "金币来购买它吗？",
			RuBody = "您确定花费" + GlobalStats.glass_h_coast + "金币来购买它吗？"
		});
		LocalizationDict.Add("stickerErr", new StrFormat
		{
			EngBody = "请选择水杯之后再选择贴纸！",
			RuBody = "请选择水杯之后再选择贴纸！"
		});
		LocalizationDict.Add("errFruits", new StrFormat
		{
			EngBody = "水果大小到达上限！",
			RuBody = "水果大小到达上限！"
		});
	}

	/// <summary>
	/// Russian and Ukrainian system languages map to Russian; every other language, including an
	/// unknown one, maps to English.
	/// </summary>
	public stringFormatLang GetLanguage()
	{
		SystemLanguage language = Application.systemLanguage;
		if (language == SystemLanguage.Russian || language == SystemLanguage.Ukrainian)
		{
			return stringFormatLang.Russian;
		}
		return stringFormatLang.English;
	}

	public string GetString(string key)
	{
		// Returned unchanged when the key is absent, so a missing entry shows this text instead of
		// throwing.
		string result = "parse error";
		if (LocalizationDict.ContainsKey(key))
		{
			// Every language other than English reads RuBody, so a new enum member would also fall
			// into that branch.
			if (GetLanguage() == stringFormatLang.English)
			{
				result = LocalizationDict[key].EngBody;
			}
			else
			{
				result = LocalizationDict[key].RuBody;
			}
		}
		return result;
	}
}
