/*
 * Runs one sticker button in the shop. Init copies the sticker's sprite, lock flag and cost type,
 * shows the lock overlay and price, and listens for popup selections. A click either prompts a
 * purchase or selects the sticker, and SetUpLockStatus writes a new lock state back and refreshes
 * the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using GlobalStatsLib;

public class sticker_button : MonoBehaviour
{

    [HideInInspector]
    public Stickers StickerInfo;

    public GameObject lockObject;
    public GameObject SelectedObject;

    public coastType coastType;
	
	public Text coastText;

    public bool isLock = true;

    /// <summary>
    /// Looked up from GlobalStats on every read, so it follows coastType as set in Init.
    /// </summary>
    public double price
    {
        get { return GlobalStats.GetPriceForType(coastType); }
    }

    public void Init(Stickers inStickers)
    {
        GetComponent<Image>().sprite = inStickers.buttonSprite;
        StickerInfo = inStickers;
        isLock = inStickers.isLock;
        coastType = inStickers.coastType;
        RefreshLock();

		coastText.text = price.ToString();

        SelectedObject.SetActive(false);


        GlassAndStickersPopup.Instance.SelectStickerResult += delegate (Stickers value, bool status)
        {
            // Only the button holding that exact Stickers instance lights up, and only while status
            // is true.
            SelectedObject.SetActive(value == StickerInfo && status);
        };

        GetComponent<Button>().onClick.AddListener(delegate {
			
			SoundPlayer.PlayClick();
            if(StickerInfo.isLock)
            {
                // Equal points and price count as affordable: with 100 points and a price of 100
                // the difference is 0, so the purchase prompt opens.
                if (GlobalStats.Scores - price >= 0)
                {
                    switch (StickerInfo.coastType)
                    {
                        case coastType.glass_s_c:
                            popupInitText.Instance.Init(popupType.stick_s);
                            break;
                        case coastType.glass_m_c:
                            popupInitText.Instance.Init(popupType.stick_m);
                            break;
                        case coastType.glass_h_c:
                            popupInitText.Instance.Init(popupType.stick_h);
                            break;
                        // A none cost opens no typed prompt but still reaches stickInit below.
                        case coastType.none:
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                    popupInitText.Instance.stickInit(this);
                }
                else
                {
                    popupInitText.Instance.Init(popupType.main_need);
                }

            }
            else
            {
                GlassAndStickersPopup.Instance.OnSelectSticker(StickerInfo);
            }
        });
    }

    private void RefreshLock()
    {
        if(StickerInfo.isLock)
        {
            lockObject.SetActive(true);
        }
        else
        {
            lockObject.SetActive(false);
        }
    }

    public void SetUpLockStatus(bool value)
    {
        // This writes onto the shared Stickers object, so later clicks and RefreshLock read the
        // new state.
        StickerInfo.isLock = value;
        RefreshLock();
    }

}
