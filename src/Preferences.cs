/*
 * Lazily created singleton that loads the sound and vibration flags from PlayerPrefs once and
 * writes each change straight back as 1 or 0.
 */
using UnityEngine;


public class Preferences
{
	private static Preferences instance;

	private bool soundEnabled;

	private bool vibrationEnabled;

	public static Preferences Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Preferences();
			}
			return instance;
		}
	}

	public static bool SoundEnabled
	{
		get
		{
			return Instance.soundEnabled;
		}
		set
		{
			Instance.soundEnabled = value;
			PlayerPrefs.SetInt("SoundEnabled", Instance.soundEnabled ? 1 : 0);
		}
	}

	public static bool VibrationEnabled
	{
		get
		{
			return Instance.vibrationEnabled;
		}
		set
		{
			Instance.vibrationEnabled = value;
			PlayerPrefs.SetInt("VibrationEnabled", Instance.vibrationEnabled ? 1 : 0);
		}
	}

	private Preferences()
	{
		// A missing key defaults to 1, so both start enabled; any positive stored value counts as
		// on.
		soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) > 0;
		vibrationEnabled = PlayerPrefs.GetInt("VibrationEnabled", 1) > 0;
	}
}
