/*
 * Keeps one object across scenes that binds, in Awake, to an Android Java plugin class and hands
 * it the current Unity activity through SetContext. Any second instance destroys itself. The
 * public methods forward to static Java methods on that class, and each checks nativeJavaClass
 * first, so it does nothing until the first instance's Awake has set it.
 */
using UnityEngine;


public class NativeFeatues : MonoBehaviour
{
	private static AndroidJavaClass nativeJavaClass;

	public static NativeFeatues inst;

	private void Awake()
	{
		if (inst == null)
		{
			inst = this;
			DontDestroyOnLoad(gameObject);
			nativeJavaClass = new AndroidJavaClass("ozgurgorgulu.unitydeviceinfoplugin.Native");
			nativeJavaClass.CallStatic("SetContext", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void ShowShortToast(string mes)
	{
		if (nativeJavaClass != null)
		{
			// The last argument picks the toast length: false here, true in ShowLongToast.
			nativeJavaClass.CallStatic("ShowToast", mes, false);
		}
	}

	public void ShowLongToast(string mes)
	{
		if (nativeJavaClass != null)
		{
			nativeJavaClass.CallStatic("ShowToast", mes, true);
		}
	}

	public void ShowAlertDialog()
	{
		if (nativeJavaClass != null)
		{
			nativeJavaClass.CallStatic("ShowAlertDialog", "This is alert dialog title.", "Sample message", "Dismiss", true);
		}
	}

	public void Share()
	{
		if (nativeJavaClass != null)
		{
			nativeJavaClass.CallStatic("Share", "This is shared text.", "Example share intent");
		}
	}

	public void OpenCamera()
	{
		Debug.LogError("概率展示插屏广告");
		// This call uses a separate Java class and runs before the null check, so it happens even
		// when the plugin class was never bound.
		new AndroidJavaClass("com.alvera.utils.game.VIVOGameUtil").CallStatic("showProbInterAd", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
		if (nativeJavaClass != null)
		{
			nativeJavaClass.CallStatic("OpenCamera");
		}
	}

	public void SendNotification()
	{
		if (nativeJavaClass != null)
		{
			nativeJavaClass.CallStatic("SendNotification", "Notification title", "Notification content");
		}
	}
}
