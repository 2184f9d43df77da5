/*
 * Runs one glass button in the glasses and stickers popup. Init copies the glass's sprite, lock flag
 * and cost type, shows the lock overlay and price, and listens for popup selections. A click either
 * prompts a purchase or selects the glass, and SetUpLockStatus writes a new lock state back and
 * refreshes the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using GlobalStatsLib;

public class glass_button : MonoBehaviour
{

    [HideInInspector]
    public Glasses GlassInfo;

    public GameObject lockObject;
    public GameObject SelectedObject;

    public coastType coastType;

    public Text coastText;

    public bool isLock = true;

    public double price
    {
        get { return GlobalStats.GetPriceForType(coastType); }
    }

    public void Init(Glasses inGlasses)
    {
        GetComponent<Image>().sprite = inGlasses.SpriteButton;
        GlassInfo = inGlasses;
        isLock = inGlasses.isLock;
        coastType = inGlasses.coastType;
        RefreshLock();

        coastText.text = price.ToString();

        SelectedObject.SetActive(false);


        GlassAndStickersPopup.Instance.SelectGlassResult += delegate (Glasses value, bool status)
        {
            SelectedObject.SetActive(value == GlassInfo && status);
        };

        GetComponent<Button>().onClick.AddListener(Click);
    }

    public void Click()
    {
        SoundPlayer.PlayClick();
        if (GlassInfo.isLock)
        {
            if (GlobalStats.Scores - price >= 0)
            {
                switch (GlassInfo.coastType)
                {
                    case coastType.glass_s_c:
                        popupInitText.Instance.Init(popupType.glass_s);
                        break;
                    case coastType.glass_m_c:
                        popupInitText.Instance.Init(popupType.glass_m);
                        break;
                    case coastType.glass_h_c:
                        popupInitText.Instance.Init(popupType.glass_h);
                        break;
                    case coastType.none:
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
                popupInitText.Instance.glassInit(this);
            }
            else
            {
                popupInitText.Instance.Init(popupType.main_need);
            }
        }
        else
        {
            GlassAndStickersPopup.Instance.OnSelectGlass(GlassInfo);
        }
    }

    private void RefreshLock()
    {
        lockObject.SetActive(GlassInfo.isLock);
    }

    public void SetUpLockStatus(bool value)
    {
        GlassInfo.isLock = value;
        RefreshLock();
    }

}
