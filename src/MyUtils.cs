/*
 * Extension helpers that pick from collections, find audio sources by clip or play state, tint UI
 * images, and store booleans in PlayerPrefs as 0 or 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public static class MyUtils
{
	public static T RandomElement<T>(this ICollection<T> list)
	{
		if (list.Count < 1)
		{
			return default(T);
		}
		// Random.Range with int arguments excludes the upper bound, so for 4 elements the index
		// runs from 0 to 3.
		return list.ElementAt(Random.Range(0, list.Count));
	}

	public static AudioSource GetElementAtName(this ICollection<AudioSource> list, string name)
	{
		if (list.Count < 1)
		{
			return null;
		}
		// Matches on clip name and returns null when nothing matches; a source with no clip is
		// skipped.
		return list.FirstOrDefault((AudioSource s) => s.clip != null && s.clip.name == name);
	}

	public static AudioSource GetEmptySrc(this ICollection<AudioSource> list)
	{
		if (list.Count < 1)
		{
			return null;
		}
		return list.FirstOrDefault((AudioSource s) => s.clip == null);
	}

	public static AudioSource GetNotPlaying(this ICollection<AudioSource> list)
	{
		if (list.Count < 1)
		{
			return null;
		}
		return list.FirstOrDefault((AudioSource s) => !s.isPlaying);
	}

	public static void ToGray(this Image img, float time)
	{
		// The target is Lerp's first argument, so time 0 jumps straight to gray, time 1 keeps the
		// current color, and time 0.25 moves 75% of the way to gray.
		img.color = Color.Lerp(Color.gray, img.color, time);
	}

	public static void ToWhite(this Image img, float time)
	{
		img.color = Color.Lerp(Color.white, img.color, time);
	}

	public static void ToColor(this Image img, Color color, float time)
	{
		img.color = Color.Lerp(color, img.color, time);
	}

	public static void SaveBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	public static bool LoadBool(string name)
	{
		if (!PlayerPrefs.HasKey(name))
		{
			// A missing key is written as false so later reads find it; any stored value other
			// than 1 reads as false.
			SaveBool(name, false);
			return false;
		}
		return PlayerPrefs.GetInt(name) == 1;
	}
}
