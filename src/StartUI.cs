/*
 * Runs the start screen. Start calls into the Android activity, gives each of the four buttons a
 * click sound plus its own action, hides the license and more-games buttons and the policy text,
 * then asks the activity to show a native interstitial ad. The play handler loads the Select scene
 * and then notifies the ad controller. The other handlers call static Java methods, passing the
 * current activity where needed. Every frame, Escape sends an exit request to the Java utility
 * class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UniRx;


public class StartUI : MonoBehaviour {
    public Button playButton;
    public Button moreGamesButton;
    public Button policyButton;
    public Button LicenseButton;

    public Text PoliceText;

    void Start () {
        // These calls go through the Android Java bridge, so they need an Android player.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call("checkStartFromGameCenter");

        playButton.onClick.AddListener(() => {
            SoundController.Instance.Play("click", false);
            SceneManager.LoadScene("Select");
            // LoadScene swaps scenes at the end of the frame, so this call still runs while the
            // start screen is loaded.
            AdmobController.Instance.SceneLoading();
        });


        moreGamesButton.onClick.AddListener(() => {
            SoundController.Instance.Play("click", false);
            Debug.LogError("更多精彩");
                AndroidJavaClass javaClass = new AndroidJavaClass("com.alvera.utils.game.VIVOGameUtil");
                javaClass.CallStatic("moreGame");

            });


        policyButton.onClick.AddListener(() => {
            SoundController.Instance.Play("click", false);
            Debug.LogError("温馨提示");
                AndroidJavaClass javaClass = new AndroidJavaClass("com.alvera.utils.game.VIVOGameUtil");
                AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                javaClass.CallStatic("showPrompt", playerClass.GetStatic<AndroidJavaObject>("currentActivity"));
        });

        LicenseButton.onClick.AddListener(() => {
            SoundController.Instance.Play("click", false);

            popupInitText.Instance.OpenLicensePopUp();
        });


        // The listeners stay attached, but hidden buttons cannot be clicked until something
        // activates them again.
        LicenseButton.gameObject.SetActive(false);
        moreGamesButton.gameObject.SetActive(false);


        PoliceText.text = "隐私政策";
        PoliceText.gameObject.SetActive(false);



        unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call("showCustomNativeInterAd");

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.alvera.utils.game.VIVOGameUtil");
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            javaClass.CallStatic("vivoExit", playerClass.GetStatic<AndroidJavaObject>("currentActivity"));
        }

    }
}
