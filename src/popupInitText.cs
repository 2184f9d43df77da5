/*
 * Runs one shared confirmation popup used across scenes. A caller stores the item it concerns
 * through selectorInit, gameInit, glassInit or stickInit, and calls Init with a popupType, which
 * sets the localized text and shows the body. When the confirm button is pressed, the stored type
 * decides whether coins are taken from GlobalStats.Scores and an item is unlocked, or an ad is
 * shown. The body is then hidden. The stored index and item references keep their values between
 * openings, so a confirm acts on whatever was last set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Each name is also the localization key for the popup text. The confirm handler in Start needs a
/// case for every value, because any other value reaches its throwing default.
/// </summary>
public enum popupType
{
    selector_buy,
    main_add,
    main_need,
    game_bay,
    ShowAdDesc,
    game_bay_m,
    game_bay_h,
    glass_s,
    glass_m,
    glass_h,
    stick_s,
    stick_m,
    stick_h
}

public class popupInitText : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it pointing at that first one.
    /// </summary>
    public static popupInitText Instance;
    public Text description;
    public Text DoText;
    
    public GameObject bodyObject;
    public Button do_;
    public Button close_;

    public GameObject LicensePopUpObjects;
    /// <summary>
    /// Chosen by Init and read only when the confirm button is clicked.
    /// </summary>
    private popupType actualType;
    /// <summary>
    /// Item index used by the selector_buy case and passed on by the ShowAdDesc case.
    /// </summary>
    private int selectorIndex;
    /// <summary>
    /// Last fruit, glass and sticker buttons handed in; the game_bay*, glass_* and stick_* cases
    /// read their price and unlock them.
    /// </summary>
    public InstFruitButton fruit_object;
    public glass_button glass_object;
    public sticker_button stick_object;
    public void OpenLicensePopUp()
    {
        LicensePopUpObjects.SetActive(true);
    }

    private void Awake()
    {
        
        if (Instance == null)
        {
            Instance = this;
            // Keeps the first popup alive across scene loads, so Instance stays usable by callers
            // in later scenes.
            DontDestroyOnLoad(gameObject);
        }
    }
    void Start()
    {
        // Fixed label for the confirm button, set once when the popup starts.
        DoText.text = "好的";
        do_.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click");
            // Each case either spends coins and unlocks, or shows an ad. A return inside a case
            // leaves the lambda before the body is hidden, so the popup stays open and no coins
            // are taken.
            switch (actualType)
            {
                case popupType.selector_buy:
                    SelectUI selectUI = FindObjectOfType<SelectUI>();
                    if (selectUI == null)
                        return;
                        
                    // Takes the fixed drink price, then unlocks the stored index in the first
                    // SelectUI found in the scene.
                    GlobalStatsLib.GlobalStats.Scores -= GlobalStatsLib.GlobalStats.DrinkCoast;
                    selectUI.UnlockItem(selectorIndex);
                    break;
                case popupType.main_add:
                   ShowUnityAd.inst.ShowAd();
                    break;
                    case popupType.main_need:
                    ShowUnityAd.inst.ShowAd();
                    break;
                    case popupType.game_bay:
                        if(fruit_object==null)
                            return;
                        // Example: a fruit priced 50 with Scores at 120 leaves 70, then the button
                        // is marked unlocked. The _m and _h cases below do the same with the same
                        // button.
                        GlobalStatsLib.GlobalStats.Scores -= fruit_object.price;
                        fruit_object.SetUpLockStatus(false);
                        break;
                        
                    case popupType.ShowAdDesc:
                        // Passes the stored selector index along with the ad request.
                        ShowUnityAd.inst.ShowAdUnlock(selectorIndex);
                        break;
                        case popupType.game_bay_m:
                            if(fruit_object==null)
                                return;
                            GlobalStatsLib.GlobalStats.Scores -= fruit_object.price;
                            fruit_object.SetUpLockStatus(false);
                            break;
                            case popupType.game_bay_h:
                                if(fruit_object==null)
                                    return;
                                GlobalStatsLib.GlobalStats.Scores -= fruit_object.price;
                                fruit_object.SetUpLockStatus(false);
                                break;
                                case popupType.glass_s:
                                    if(glass_object==null)
                                        return;
                                    GlobalStatsLib.GlobalStats.Scores -= glass_object.price;
                                    glass_object.SetUpLockStatus(false);
                                    break;
                                    case popupType.glass_m:
                                        if(glass_object==null)
                                            return;
                                        GlobalStatsLib.GlobalStats.Scores -= glass_object.price;
                                        glass_object.SetUpLockStatus(false);
                                        break;
                                        case popupType.glass_h:
                                            if(glass_object==null)
                                                return;
                                            GlobalStatsLib.GlobalStats.Scores -= glass_object.price;
                                            glass_object.SetUpLockStatus(false);
                                            break;
                                            case popupType.stick_s:
                                                if(stick_object==null)
                                                    return;
                                                GlobalStatsLib.GlobalStats.Scores -= stick_object.price;
                                                stick_object.SetUpLockStatus(false);
                                                break;
                                                case popupType.stick_m:
                                                    if(stick_object==null)
                                                        return;
                                                    GlobalStatsLib.GlobalStats.Scores -= stick_object.price;
                                                    stick_object.SetUpLockStatus(false);
                                                    break;
                                                    case popupType.stick_h:
                                                        if(stick_object==null)
                                                            return;
                                                        GlobalStatsLib.GlobalStats.Scores -= stick_object.price;
                                                        stick_object.SetUpLockStatus(false);
                                                        break;
                                                    default:
                                                        // Reached for any value without a case; the
                                                        // exception skips the hide below, so the popup stays
                                                        // open.
                                                        throw new ArgumentOutOfRangeException();


            }
            // Runs only when a case ends with break.
            bodyObject.SetActive(false);
        });
        
        close_.onClick.AddListener((() =>
        {
            thisClose();
        }));
       
        
    }

    /// <summary>
    /// Hides the popup without clearing the stored type, index or item references.
    /// </summary>
    public void thisClose()
    {
        SoundController.Instance.Play("click");
        bodyObject.SetActive(false);
    }

    public void Init(popupType type)
    {
        actualType = type;
        // The enum name is the lookup key, so glass_m looks up the string "glass_m".
        description.text = Localization.inst.GetString(type.ToString());
        bodyObject.SetActive(true);
    }
    /// <summary>
    /// Only stores the index. It has to be set before confirm is pressed, and it can be set either
    /// before or after Init.
    /// </summary>
    public void selectorInit(int itemIndex)
    {
        selectorIndex = itemIndex;
    }
    
    public void gameInit(InstFruitButton fruitObject)
    {
        fruit_object = fruitObject;
    }

    public void glassInit(glass_button glassButton)
    {
        glass_object = glassButton;
    }
    public void stickInit(sticker_button stickerButton)
    {
        stick_object = stickerButton;
    }
    // Update is called once per frame
    void Update()
    {
    }
}
