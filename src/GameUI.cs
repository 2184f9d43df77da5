/*
 * Drives the in-game overlay: it shows the score every frame, pulses the shake prompt, and goes
 * back to the Start scene on the Back button or Escape. It also turns swipe directions into
 * impulses on a list of physics objects. Other code adds objects with SetStack and removes them
 * with DestroyStack, and Update's swipe handling reads that same list. A latch flag makes each
 * swipe push the objects once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the instance that woke last is the one other code reaches.
    /// </summary>
    public static GameUI Instance;

    public Text scorestextInGame;
    public Text shakeText;

    //UI for Mobile
    public Button Back;

    /// <summary>
    /// Set by shakeSwipe and cleared only when SwipeManager reports Swipe.None, so a swipe held
    /// over many frames gives one impulse.
    /// </summary>
    private bool isSwipe;

    private List<GameObject> GOList = new List<GameObject>();

    public List<GameObject> ReturnList => GOList;
    
    public void SetStack(GameObject obj)
    {
        GOList.Add(obj);
    }

    /// <summary>
    /// Destroy takes effect after the current update, so obj still compares non-null here and can
    /// stay in the rebuilt list; only entries already reading as null are dropped. The list is
    /// replaced rather than cleared, so a reference taken earlier from ReturnList keeps the old
    /// contents.
    /// </summary>
    public void DestroyStack(GameObject obj)
    {
        Destroy(obj);
        
        List<GameObject> list = GOList;

        GOList = new List<GameObject>();

        foreach (var element in list.Where(e => e != null))
        {
            GOList.Add(element);
        }
    }
    
    void Awake()
    {
        Instance = this;

        //Если русский то русский я тоже англ
        shakeText.text = Application.systemLanguage == SystemLanguage.Russian ? "Потряси!" : "Shake!";
    }

    void Start()
    {
        Back.onClick.AddListener(() =>
        {
            SoundController.Instance.AllStop();
            SoundController.Instance.Play("click", false);
            SceneManager.LoadScene("Start");
            AdmobController.Instance.SceneLoading();
        });
    }

    void Update()
    {
        scorestextInGame.text = GlobalStatsLib.GlobalStats.Scores.ToString();

        if (shakeText.gameObject.activeSelf)
        {
            // Alpha is PingPong(Time.time, 0.8) + 0.2, which swings between 0.2 and 1.0; at
            // Time.time 1.0, PingPong gives 0.6 and alpha is 0.8.
            shakeText.color = new Color(1, 1, 1, Mathf.PingPong(Time.time, 0.8f) + 0.2f);
            shakeText.text = "摇一摇！";
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SoundController.Instance.AllStop();
            SoundController.Instance.Play("click", false);
            SceneManager.LoadScene("Start");
            AdmobController.Instance.SceneLoading();
        }
        
        if (SwipeManager.swipeDirection == Swipe.Up && !isSwipe)
        {
            shakeSwipe(new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), 0.6f));
        }
        else if (SwipeManager.swipeDirection == Swipe.Left && !isSwipe)
        {
            shakeSwipe(new Vector2(UnityEngine.Random.Range(-0.21f, -0.41f), 0.2f));
        }
        else if (SwipeManager.swipeDirection == Swipe.Right && !isSwipe)
        {
            shakeSwipe(new Vector2(UnityEngine.Random.Range(0.21f, 0.41f), 0.2f));
        }
        else if (SwipeManager.swipeDirection == Swipe.None && isSwipe)
        {
            isSwipe = false;
        }
    }

    private void shakeSwipe(Vector2 velocity)
    {
        isSwipe = true;
        foreach (var element in GOList.Where(el => el != null))
        {
            // Each object must carry a Rigidbody2D. For example, an Up swipe with x 0.05 gives an
            // impulse of (4.25, 51).
            element.GetComponent<Rigidbody2D>().AddForce(velocity * 85, ForceMode2D.Impulse);
        }
    }
    
    public void Click()
    {
        Debug.LogError("相机概率展示插屏广告");
        // Looks up the current Unity activity and passes it to a static method on an Android Java
        // class, named by string.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject unityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass cameraAdProxy = new AndroidJavaClass("com.godlu.utils.game.VIVOGameUtil");

        cameraAdProxy.CallStatic("showProbInterAd", unityContext);

        SoundController.Instance.Play("click", false);
    }
}
