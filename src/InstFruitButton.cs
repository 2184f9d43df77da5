/*
 * A button that spawns a random object from InstObjects through popFruitHanddler.inst when
 * unlocked, and when locked opens a purchase or not-enough popup. The lock state is saved in
 * PlayerPrefs under the GameObject name plus "_itsfruitCall", and lockObject's visibility follows
 * it. The price comes from GlobalStats for coastType.
 */
#region

using System;
using System.Collections.Generic;
using GlobalStatsLib;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

#endregion

public class InstFruitButton : MonoBehaviour
{
    public GameObject lockObject;
    /// <summary>
    /// Fixed once in Start, so a later SetUpLockStatus call does not change it.
    /// </summary>
    private TipeAddingScores addingScores;
    public bool isIce;
    public bool isLock = true;
    public double stockScores = 1;
    public GlobalStatsLib.coastType coastType;

    public Text coastText;

    public List<GameObject> InstObjects;

    private popFruitHanddler initiater
    {
        get { return popFruitHanddler.inst; }
    }

    public double price
    {
        get { return GlobalStats.GetPriceForType(coastType); }
    }

    // Use this for initialization
    private void Start()
    {
        // Reads the saved lock state first, because the value of addingScores below depends on it.
        RefreshLock();

        addingScores = !isLock ? TipeAddingScores.one : TipeAddingScores.two;
        coastText.text = price.ToString();

        GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundPlayer.PlayClick();
            if (isLock)
            {
                // Example: with 40 scores and fruitMedium priced at 25, 15 remains, so the
                // purchase popup opens.
                if (GlobalStats.Scores - price >= 0)
                {
                    switch (coastType)
                    {
                        case coastType.fruit:
                            popupInitText.Instance.Init(popupType.game_bay);
                            break;
                        case coastType.fruitMedium:
                            popupInitText.Instance.Init(popupType.game_bay_m);
                            break;
                        case coastType.fruitHard:
                            popupInitText.Instance.Init(popupType.game_bay_h);
                            break;
                        // none opens no typed popup, yet gameInit still runs.
                        case coastType.none:
                            break;
                        // Other cost types, such as drink or the glass types, throw here once they
                        // are affordable.
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    popupInitText.Instance.gameInit(this);
                }
                else
                {
                    popupInitText.Instance.Init(popupType.main_need);
                }
                // A locked click never spawns anything.
                return;
            }

            var obj = MyUtils.RandomElement(InstObjects);
            initiater.Inst(obj, addingScores, stockScores, isIce);
        });
    }

    private void RefreshLock()
    {
        // The key uses the GameObject name, so buttons with the same name share one lock state.
        if (PlayerPrefs.HasKey(gameObject.name + "_itsfruitCall"))
        {
            isLock = bool.Parse(PlayerPrefs.GetString(gameObject.name + "_itsfruitCall"));
        }
        else
        {
            PlayerPrefs.SetString(gameObject.name + "_itsfruitCall", isLock.ToString());
        }

        lockObject.SetActive(isLock);
    }

    public void SetUpLockStatus(bool value)
    {
        // Saves first, so RefreshLock reads the new value back and updates lockObject.
        PlayerPrefs.SetString(gameObject.name + "_itsfruitCall", value.ToString());
        RefreshLock();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
