/*
 * Persistent single object that asks the current Android activity to show videos by calling its
 * Java methods, and holds the reward actions UnlockItem and AddCoins.
 */
using System;
using UnityEngine;


public class ShowUnityAd : MonoBehaviour
{
	public static bool isInternetConnected;

	public bool UnityTestMode;

	public string ZoneID = "rewardedVideo";

	private string tempUnlockObject;

	public static ShowUnityAd inst;

	private int indexElement;

	private void Awake()
	{
		Debug.LogError("广告类游戏对象：" + gameObject.name);
		if (inst == null)
		{
			inst = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void ShowAd()
	{
		Debug.LogError("展示金币广告");
		new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("showAddCoinsVideoAd");
	}

	public void ShowAdUnlock(int index)
	{
		Debug.LogError("展示解锁广告");
		// Kept so that a later UnlockItem call unlocks this element; another ShowAdUnlock before
		// then replaces it.
		indexElement = index;
		new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("showUnlockVideoAd");
	}

	public void UnlockItem()
	{
		Debug.LogError("解锁奖励");
		SelectUI sel = FindObjectOfType<SelectUI>();
		// Without a SelectUI in the scene, the unlock is dropped.
		if (sel != null)
		{
			sel.UnlockItem(indexElement);
		}
	}

	public void AddCoins()
	{
		Debug.LogError("获得金币");
		// Each call adds popMoneyCoins to Scores.
		GlobalStatsLib.GlobalStats.Scores += GlobalStatsLib.GlobalStats.popMoneyCoins;
		SoundController.Instance.Play("coins");
	}
}
