using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;


/// <summary>
/// Persistent interstitial controller: the first instance keeps itself across scenes and later
/// copies destroy themselves. Each scene change shows the loaded interstitial and loads the next.
/// </summary>
public class AdmobController : MonoBehaviour
{
	public static AdmobController Instance;

	public string interstitialUnitId;

	private IInterstitialClient interstitial;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
			interstitial = new GoogleMobileAds.Android.InterstitialClient();
			interstitial.CreateInterstitialAd(interstitialUnitId);
			interstitial.LoadAd(new AdRequest());
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void SceneLoading()
	{
		if (interstitial.IsLoaded())
		{
			interstitial.ShowInterstitial();
		}
		interstitial.LoadAd(new AdRequest());
	}
}
