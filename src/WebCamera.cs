/*
 * Shows a live device camera feed in a RawImage, and PlayStop turns it on or off. Play builds a
 * one-shot reactive chain that checks Android camera permission, asks for it if missing, and picks
 * the first camera whose facing matches IsFrontFacing. It then starts that camera and, one frame
 * later, orients the image and sets the aspect ratio. Stop, which also runs on disable, tears the
 * texture down. The static IsPlaying stream is written by every instance and reports the latest
 * play state.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

[RequireComponent(typeof(AspectRatioFitter))]
[RequireComponent(typeof(RawImage))]
public class WebCamera : MonoBehaviour {
    public BoolReactiveProperty IsFrontFacing;

    private RawImage raw;
    private AspectRatioFitter ratio;
    private WebCamTexture cameraTexture;
    private RectTransform rect;

    private readonly BehaviorSubject<bool> cameraPermission = new BehaviorSubject<bool>(false);


    // static
    private static readonly BehaviorSubject<bool> isPlaying = new BehaviorSubject<bool>(false);

    public static IObservable<bool> IsPlaying {
        get { return isPlaying; }
    }

    void Awake() {
        raw = GetComponent<RawImage>();
        ratio = GetComponent<AspectRatioFitter>();
        rect = GetComponent<RectTransform>();

        // カメラの許可
        cameraPermission.OnNext(UniAndroidPermission.IsPermitted(AndroidPermission.CAMERA));
    }

    // カメラの起動停止
    public void PlayStop() {
        if (cameraTexture != null && cameraTexture.isPlaying) {
            Stop();
        }
        else {
            Play();
        }
    }

    void OnDisable() {
        if (cameraTexture != null) {
            Stop();
        }
    }

    // カメラ停止
    private void Stop() {	
        cameraTexture.Stop();
        Destroy(cameraTexture);
        isPlaying.OnNext(false);
        raw.texture = null;
    }

    // 許可をリクエスト
    private void RequestPermission() {
        UniAndroidPermission.RequestPremission(AndroidPermission.CAMERA, () => cameraPermission.OnNext(true), () => cameraPermission.OnNext(false));
    }

    // カメラを再生
    private void Play() {
        // カメラの許可へのストリーム
        var permission = cameraPermission.Take(1);

        // カメラ再生へのストリーム 初回はdelayFrameが必要
        var playing = permission.GroupBy(permitted => permitted)
            // 許可状態によって処理を分岐
            .SelectMany(go =>
            {
                // Grouping by the single permission value picks one branch. True passes straight
                // on. False asks for permission when subscribed, skips the already-held value and
                // takes the next one, and continues only if it is granted, so a refusal ends the
                // chain with no camera started.
                return go.Key
                    // trueで下流へ
                    ? (IObservable<bool>)go
                    // falseなら許可ダイアログを表示
                    : cameraPermission.Skip(1).Take(1).DoOnSubscribe(RequestPermission).Where(permitted => permitted);
            })
            .SelectMany(_ => WebCamTexture.devices.ToObservable() // デバイス取得
                // IsFrontFacingに一致するカメラのみ
                .Where(dev => dev.isFrontFacing == IsFrontFacing.Value)
                .Take(1)
                .Select(dev => new WebCamTexture(dev.name)) // インスタンス生成
            ) 
            .Do(tex =>{
                // One texture is made and started, for the first device whose facing matches.
                tex.Play(); // カメラ起動
                raw.texture = cameraTexture = tex;
            })
            .DelayFrame(1) // 1フレーム待つ
            .Do(_ => isPlaying.OnNext(true)) // 再生フラグ
            .Publish();

        playing
            .Subscribe(tex => 
        {
            print(tex.videoVerticallyMirrored);
            // The rotation cancels the reported device rotation and adds a half-turn when the feed
            // is mirrored; for videoRotationAngle 90 on a mirrored feed, the z angle is -90 + 180
            // = 90 degrees.
            rect.localEulerAngles = Vector3.forward * (-tex.videoRotationAngle + (tex.videoVerticallyMirrored ? 180 : 0)); // 画像を正立させる
            // A uvRect starting at x 1 with width -1 samples right-to-left, a horizontal flip that
            // pairs with the half-turn above.
            raw.uvRect = tex.videoVerticallyMirrored ? new Rect(1, 0, -1, 1) : new Rect(0, 0, 1, 1); // 鏡映りを解除
        }, Debug.LogError)
            ;
        playing
            .Select(tex => (float)tex.width / tex.height) // アスペクト比  
            .Subscribe(r => ratio.aspectRatio = r, Debug.LogError)
            ;
        
        // Publish lets both subscribers share one pipeline, so permission, device lookup and
        // texture creation run once, and nothing runs until Connect.
        playing.Connect();
    }
}
