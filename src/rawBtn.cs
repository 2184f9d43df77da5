/*
 * Shows the device camera as a live image on the attached RawImage while the object is enabled.
 * Enabling the object checks camera permission. Once permission is granted, it starts the Web
 * coroutine, which replaces any running camera texture with a fresh one, and it asks the Java side
 * for an interstitial ad. Each frame, Update rotates, flips and resizes the image to match the
 * camera feed, and disabling the object stops the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class rawBtn : MonoBehaviour
{
    public WebCamTexture CameraTexture;
    public static rawBtn inst;

    public bool isEnable;

    private void Awake()
    {
        // Overwritten by every instance, so it holds the last one to wake.
        inst = this;
    }

    // Start is called before the first frame update
    


    void Start()
    {
      
    }

    IEnumerator Web()
    { 
        
        yield return null;
        
        RawImage BackgroundTexture = GetComponent<RawImage>(); 
        if (BackgroundTexture.texture != null)
        {
            BackgroundTexture.texture = null;
        }

        // Stops the previous feed so that re-enabling does not leave an old camera running
        // alongside the new one.
        if (CameraTexture != null && CameraTexture.isPlaying)
        {
            CameraTexture.Stop();
        }

        if (CameraTexture != null)
        {
            Destroy(CameraTexture);
            CameraTexture = null;
        }

        // The parameterless constructor uses the default camera device.
        CameraTexture = new WebCamTexture();
        CameraTexture.Play();
        BackgroundTexture.texture = CameraTexture;
        isEnable = true;
    }

    private void OnEnable()
    { 
        StartCamAndroid();
    }

    void Update()
    {
        if (CameraTexture != null)
        {
            UpdateCameraBackground();
        }
    }

    void StartCamAndroid() {
        // Returns without starting when permission is missing; the grant callback calls this
        // method again.
        if (!PermisionRequest())
        {
            return;
        }
        
        StartCoroutine(Web());
        Debug.LogError("概率展示插屏广告");
        AndroidJavaObject javaObject;
        // Calls a static Java method through the Android bridge, passing the current Unity
        // activity.
        javaObject = new AndroidJavaClass("com.alvera.utils.game.VIVOGameUtil");
        if (javaObject != null) {
            
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            javaObject.CallStatic("showProbInterAd", activity);
        }

    }

    bool PermisionRequest()
    {
        if (UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA))
        {
            return true;
        }

        bool rtn = false;
        // On grant, the camera start is retried. On denial, the whole object is deactivated, which
        // also runs OnDisable.
        UniAndroidPermission.RequestPremission(AndroidPermission.CAMERA, () =>
        {
            StartCamAndroid();
        }, () =>
        {
            gameObject.SetActive(false);
            rtn = false;
        });
        // False on this path, because the callbacks run later; starting the camera is left to the
        // grant callback.
        return rtn;
    }
    
    void OnDisable() {
        if (CameraTexture != null) {
            CameraTexture.Stop();
        }

        isEnable = false;
    }

    void UpdateCameraBackground() {
        // Frame rotations and mirroring
        int cwNeeded = CameraTexture.videoRotationAngle;
        // Counter-rotates the frame: a feed reporting 90 degrees gets -90, or 90 once the mirror
        // flag adds 180.
        int rotAngle = -cwNeeded;
        if (CameraTexture.videoVerticallyMirrored) {
            rotAngle += 180;
        }
        GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, 0f, rotAngle);

        // Readjust resolution
        float ratio = (float) CameraTexture.width/CameraTexture.height;
        // The cast is applied before dividing, so 1280 by 720 gives about 1.78 rather than 1.
        GetComponent<AspectRatioFitter>().aspectRatio = ratio;
        if (CameraTexture.videoVerticallyMirrored) {
            // An x of 1 with a width of -1 samples the texture right to left, which flips it
            // horizontally.
            GetComponent<RawImage>().uvRect = new Rect(1, 0, -1, 1);
        }
        else {
            GetComponent<RawImage>().uvRect = new Rect(0, 0, 1, 1);
        }
    }
}
