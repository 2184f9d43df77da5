/*
 * Toggles background music with the attached button. Each click plays a click sound, asks the Java
 * side for an interstitial ad, flips muteBool, and stops or plays the idle track. Update keeps the
 * icon sprite in step with muteBool every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class soumdMuteButton : MonoBehaviour
{
    public Image img;
    public Sprite mute;
    public Sprite notMute;
    /// <summary>
    /// Starts true, so the first click plays idle and shows the notMute sprite.
    /// </summary>
    private bool muteBool = true;
    void Start()
    {
        GetComponent<Button>().onClick.AddListener((() =>
        {
            SoundController.Instance.Play("click");
            Debug.LogError("概率展示插屏广告");
            AndroidJavaObject javaObject;
            javaObject = new AndroidJavaClass("com.alvera.utils.game.VIVOGameUtil");
            if (javaObject != null) {
                
                AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                javaObject.CallStatic("showProbInterAd", activity);
            }
            muteBool = !muteBool;
            if (muteBool)
                SoundController.Instance.Stop("idle");
            else
                SoundController.Instance.Play("idle",true);
        }));
    }

    // Update is called once per frame
    void Update()
    {
        img.sprite = !muteBool ? notMute : mute;
    }
}
