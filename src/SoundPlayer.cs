/*
 * Plays a click through a prefab that is loaded from Resources and instantiated on first use; the
 * instance then persists across scenes.
 */
using UnityEngine;


public class SoundPlayer : MonoBehaviour
{
	private static SoundPlayer instance;

	public AudioSource audioSource;

	private static SoundPlayer Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.Instantiate(Resources.Load<GameObject>("SoundPlayer")).GetComponent<SoundPlayer>();
			}
			return instance;
		}
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public static void PlayClick()
	{
		Instance.audioSource.Play();
	}
}
