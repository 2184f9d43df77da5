/*
 * Persistent sound player that turns each non-null clip in clip into its own AudioSource and plays
 * or stops sources by clip name. The mute state saved in PlayerPrefs is applied to every source
 * whenever isMute is read or set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SoundController : MonoBehaviour
{
	public static SoundController Instance;

	public List<AudioSource> src;

	public List<AudioClip> clip;

	public bool isMute
	{
		get
		{
			// Reading applies the stored value to all sources as a side effect; the value is
			// stored as the text from bool.ToString and read back with bool.Parse.
			if (PlayerPrefs.HasKey("mute_sound"))
			{
				muteUpdate(bool.Parse(PlayerPrefs.GetString("mute_sound")));
				return bool.Parse(PlayerPrefs.GetString("mute_sound"));
			}
			muteUpdate(false);
			return false;
		}
		set
		{
			muteUpdate(value);
			PlayerPrefs.SetString("mute_sound", value.ToString());
		}
	}

	private void Start()
	{
		// Registration happens in Start, so Instance is still null for code that runs in Awake
		// methods.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
			init();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void init()
	{
		foreach (AudioClip cli in clip.Where((AudioClip cli) => cli != null))
		{
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.clip = cli;
			audioSource.playOnAwake = false;
			src.Add(audioSource);
		}
		// The value is discarded; the read pushes the saved mute state onto the sources just
		// created.
		_ = isMute;
	}

	public void AllStop()
	{
		foreach (AudioSource item in src.Where((AudioSource s) => s.isPlaying))
		{
			item.Stop();
		}
	}

	private void muteUpdate(bool isMute)
	{
		foreach (AudioSource item in src)
		{
			item.mute = isMute;
		}
	}

	public void Play(string name, bool isloop = false)
	{
		// name must equal a clip's name in src; otherwise GetElementAtName returns null and the
		// next line throws.
		AudioSource source = src.GetElementAtName(name);
		source.loop = isloop;
		source.Play();
	}

	public void Stop(string name)
	{
		src.GetElementAtName(name).Stop();
	}
}
