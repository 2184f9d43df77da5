/*
 * Drives a two-tab popup in which the fruit and glass buttons each show one panel, swap both
 * button sprites and record the open tab in status. Until the glass button is first pressed, a
 * highlight image pulses; that press stores a PlayerPrefs flag so later starts skip the pulse.
 * Every tap plays a click sound and makes an Android static call with the current activity.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class checker_popup : MonoBehaviour
{
    public GameObject fruit_noda;
    public GameObject glass_noda;

    public Sprite f_idle, f_open;
    public Sprite g_idle, g_open;

    public Image startColorImage;
    
    public popup_stat status = popup_stat.all_close;

    public Button f_button, g_butoon;

    // Use this for initialization
    void Start()
    {
        if(!PlayerPrefs.HasKey("start_update_glasses_iner")){ startColorImage.gameObject.SetActive(true);colorLerp(); }
        f_button.onClick.AddListener(() =>
        {
            Openner(open_elemet.fruit);
        });
        g_butoon.onClick.AddListener((() =>
        {
            if (startColorImage.gameObject.activeSelf) {
                PlayerPrefs.SetString("start_update_glasses_iner", "checked");
                startColorImage.DOKill();
                startColorImage.gameObject.SetActive(false);
            }
            Openner(open_elemet.glass);
        }));
    }

    /// <summary>
    /// Fades alpha to 0.6 and then to 0 over 0.4 seconds each, then calls itself again, so it loops
    /// until DOKill on the first glass tap.
    /// </summary>
    void colorLerp() {
        startColorImage.DOColor(new Color(1, 1, 1, 0.6f), 0.4f).OnComplete(() => {
            startColorImage.DOColor(new Color(1, 1, 1, 0), 0.4f).OnComplete(colorLerp);
        });
    }

    void Openner(open_elemet element){
        SoundController.Instance.Play("click");
        Debug.LogError("概率展示插屏广告");
        new AndroidJavaClass("com.alvera.utils.game.VIVOGameUtil").CallStatic("showProbInterAd", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
        // Tapping the tab that is already open falls to the last branch and closes both panels;
        // for example, status fruit_openned plus a fruit tap gives all_close.
        if (element == open_elemet.fruit && status != popup_stat.fruit_openned) {
            glass_noda.SetActive(false);
            fruit_noda.SetActive(true);

            f_button.GetComponent<Image>().sprite = f_open;
            g_butoon.GetComponent<Image>().sprite = g_idle;
            
            status = popup_stat.fruit_openned;
        }

        else if (element == open_elemet.glass && status != popup_stat.glass_openned) {
            fruit_noda.SetActive(false);
            glass_noda.SetActive(true);

            f_button.GetComponent<Image>().sprite = f_idle;
            g_butoon.GetComponent<Image>().sprite = g_open;
            
            status = popup_stat.glass_openned;
            
        }
        else {
            fruit_noda.SetActive(false);
            glass_noda.SetActive(false);

            f_button.GetComponent<Image>().sprite = f_idle;
            g_butoon.GetComponent<Image>().sprite = g_idle;
            
            status=popup_stat.all_close;
        }
    }
}
