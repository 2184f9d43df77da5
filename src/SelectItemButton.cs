/*
 * A button in the item selection list. It resizes its image to the proportions of the sprite it is
 * given, darkens while pressed, and, when released with its lock overlay hidden, logs a message
 * and passes the current Unity activity to a static method on an Android Java class.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectItemButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public RectTransform tform;
    public Button button;
    public GameObject lockedImage;

    [SerializeField] private Image image;
    
    public Sprite sprite
    {
        get => image.sprite;
        set
        {
            image.sprite = value;
            
            if (image.sprite != null)
            {
                // The width becomes the current height times the sprite's aspect ratio, so setting
                // the sprite again gives the same size.
                var ratio = image.sprite.rect.width / image.sprite.rect.height;
                // For example, a 200x100 sprite on an image 80 high gives a width of 160.
                image.rectTransform.sizeDelta = new Vector2(ratio * image.rectTransform.sizeDelta.y, image.rectTransform.sizeDelta.y);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Color.gray is 0.5, so the pressed tint is 0.6 grey; on release it becomes 0.9, not full
        // white.
        lockedImage.GetComponent<Image>().color = Color.Lerp(Color.gray, Color.white, 0.2f);
        image.color = Color.Lerp(Color.gray, Color.white, 0.2f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        lockedImage.GetComponent<Image>().color = Color.Lerp(Color.white, Color.gray, 0.2f);
        image.color = Color.Lerp(Color.white, Color.gray, 0.2f);
        // Pointer up goes to the object that received pointer down, so this runs even when the
        // press ends off the button.
        if (!lockedImage.active)
        {
            Debug.LogError("选择已解锁的酒杯！！！");
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject unityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass adProxy = new AndroidJavaClass("com.godlu.utils.game.VIVOGameUtil");

            adProxy.CallStatic("showProbFullScreenAd", unityContext);
        }
    }
}
