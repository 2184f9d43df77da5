/*
 * Builds a popup that lists glass buttons and a row-wrapped set of sticker buttons, and shows the
 * chosen glass sprite on glassImage with at most one sticker object placed on it. Start picks
 * which stickers to offer from the current item's sticker type and shrinks the layout when few are
 * offered. It then creates the buttons and subscribes handlers to SelectGlass and SelectSticker,
 * which are raised through OnSelectGlass and OnSelectSticker. The handlers update glassImage and
 * initedObject and report each outcome through the two result events. Awake publishes the
 * component as Instance.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using GlobalStatsLib;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

#endregion

public class GlassAndStickersPopup : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Set in Awake, so it holds whichever popup woke last.
    /// </summary>
    public static GlassAndStickersPopup Instance;
    /// <summary>
    /// Base height of the popup, used only when 11 or fewer stickers are offered.
    /// </summary>
    public float sizeEmpty;
    public float sizeFull;
    public Image glassImage;
    /// <summary>
    /// Sticker object currently placed on the glass; null means no sticker, and the sticker handler
    /// uses it to decide between placing, removing and replacing.
    /// </summary>
    public GameObject initedObject;

    public GameObject glassesCallPrefab;
    public GameObject stickerCallPrefab;
    public GameObject stickersLineryPrefab;
    public GameObject ScrollRectOBJ;
    public RectTransform GlassesTransform;
    public RectTransform StickersTransform;

    #endregion

    #region Subtitles

    public delegate void SelectedGlassesEvent(Glasses value);

    public delegate void SelectedGlassesResultEvent(Glasses value, bool status);

    public delegate void SelectedStickersEvent(Stickers value);

    public delegate void SelectedStickersResultEvent(Stickers value, bool status);


    public event SelectedGlassesEvent SelectGlass;
    public event SelectedStickersEvent SelectSticker;

    public event SelectedGlassesResultEvent SelectGlassResult;
    public event SelectedStickersResultEvent SelectStickerResult;

    public void OnSelectGlass(Glasses value)
    {
        // Copying to a local before the null check keeps the last subscriber from being removed
        // between the check and the call.
        var handler = SelectGlass;
        if (handler != null) handler(value);
    }

    public void OnSelectSticker(Stickers value)
    {
        var handler = SelectSticker;
        if (handler != null) handler(value);
    }


    public void OnSelectGlassResult(Glasses value, bool status)
    {
        var handler = SelectGlassResult;
        if (handler != null) handler(value, status);
    }

    public void OnSelectStickerResult(Stickers value, bool status)
    {
        var handler = SelectStickerResult;
        if (handler != null) handler(value, status);
    }

    #endregion

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        //add random stickers to visible popup
        var coctailType = Fruits.Instance.This_List[Game.itemIndex].thisTypeToStickers;
        // Candidates exclude DontneedSticker entries, and each pick below is removed from this
        // list, so the free and coins cases never offer the same sticker twice.
        var myStickers =
            Fruits.Instance.stickersList.Where(s => s.DontneedSticker == false)
                .ToList();
        var stickerscurrent = new List<Stickers>();
        switch (coctailType)
        {
            case coctailType.free:
                for (var i = 0; i < 10; i++)
                {
                    var stk = MyUtils.RandomElement(myStickers);
                    stickerscurrent.Add(stk);
                    myStickers.Remove(stk);
                }
                break;
            case coctailType.ads:
                // Takes the whole list, DontneedSticker entries included; those are filtered out
                // later, when the buttons are built.
                stickerscurrent = Fruits.Instance.stickersList;
                break;
            case coctailType.coins:
                for (var i = 0; i < 15; i++)
                {
                    var stk = MyUtils.RandomElement(myStickers);
                    stickerscurrent.Add(stk);
                    myStickers.Remove(stk);
                }

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // The free case always gives 10 and so always lands here, while coins gives 15 and never
        // does. Example: with a row height of 100, the scroll area becomes 220 high and the popup
        // sizeEmpty + 260.
        if (stickerscurrent.Count <= 11)
        {
            //случай когда требуется увеличить размер какого нибудь scrollview чтобы стикеры уместились
            ScrollRectOBJ.GetComponent<RectTransform>().sizeDelta = new Vector2(
                ScrollRectOBJ.GetComponent<RectTransform>().rect.width, stickersLineryPrefab.GetComponent<RectTransform>().rect.height*2 + 20);
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width,
                sizeEmpty + stickersLineryPrefab.GetComponent<RectTransform>().rect.height*2 + 60);
        }

        foreach (var glassesInfo in Fruits.Instance.glassesList)
        {
            // One button for every glass, whatever the sticker type.
            Instantiate(glassesCallPrefab, GlassesTransform).GetComponent<glass_button>().Init(glassesInfo);
        }
        var sticker_counter = 0;
        // Rows hold five stickers each, so 12 stickers give rows of 5, 5 and 2; the first row is
        // created even if no sticker follows.
        var cur_stick_parent = Instantiate(stickersLineryPrefab, StickersTransform);
        foreach (var stick in stickerscurrent.Where(t => t.DontneedSticker == false))
        {

            if (sticker_counter < 5)
            {
                sticker_counter++;
                Instantiate(stickerCallPrefab, cur_stick_parent.GetComponent<RectTransform>()).GetComponent<sticker_button>().Init(stick);
            }
            else
            {
                // The counter resets to 0 and is then raised to 1, counting the sticker placed in
                // the fresh row.
                cur_stick_parent = Instantiate(stickersLineryPrefab, StickersTransform);
                sticker_counter = 0;
                sticker_counter++;
                Instantiate(stickerCallPrefab, cur_stick_parent.GetComponent<RectTransform>()).GetComponent<sticker_button>().Init(stick);
            }
        }

        // Choosing the glass already shown clears it to transparent and also removes any placed
        // sticker, reporting a null sticker as deselected; choosing another glass swaps the sprite
        // and keeps the sticker.
        SelectGlass += value =>
        {
            if (glassImage.sprite == value.spriteInScene)
            {
                glassImage.sprite = null;
                glassImage.color = new Color(1, 1, 1, 0);
                OnSelectGlassResult(value,false);
                if (initedObject != null)
                {
                    Destroy(initedObject);
                    OnSelectStickerResult(null, false);
                }
            }
            else
            {
                glassImage.sprite = value.spriteInScene;
                glassImage.color = new Color(1, 1, 1, 1);
                OnSelectGlassResult(value,true);
            }
        };

        SelectSticker += value =>
        {
            // A sticker needs a glass, so with no sprite shown the handler only shows the
            // localized "stickerErr" toast.
            if (glassImage.sprite == null)
            {
                NativeFeatues.inst.ShowLongToast(Localization.inst.GetString("stickerErr"));
                return;
            }
            if (initedObject == null)
            {
                initedObject = value.InstObj(glassImage.GetComponent<RectTransform>());
                OnSelectStickerResult(value, true);
            }
            else
            {
                // Stickers.InstObj records its own instance, so a match means the same sticker was
                // chosen again and it is toggled off.
                if (value.initedObject != null && initedObject == value.initedObject)
                {
                    Destroy(initedObject);
                    OnSelectStickerResult(value, false);
                }
                else
                {
                    // A different sticker replaces the current one.
                    Destroy(initedObject);
                    initedObject = value.InstObj(glassImage.GetComponent<RectTransform>());
                    OnSelectStickerResult(value, true);
                }
            }
        };

        // Searches the whole scene and clicks the glass button whose NumericKey is 1, if one
        // exists.
        var firstGlass = FindObjectsOfType<glass_button>().FirstOrDefault(t => t.GlassInfo.NumericKey == 1);
        if (firstGlass != null)
        {
            firstGlass.Click();
        }
    }

    private void Update()
    {
    }
}
