/*
 * Holds inspector-set lists of fruits, glasses, stickers and fruit types behind a static Instance.
 * The first instance survives scene loads and later copies destroy themselves. Every Awake, the
 * duplicate's included, also resets one stored flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using GlobalStatsLib;


public class Fruits : MonoBehaviour
{
    public List<GameObject> FruitsList;

    public List<GameObject> UpFruitAndToople;




    [SerializeField]
    public List<numericListFromGlass> gl_numeric;
    public List<Sprite> gl_ico;
    public List<Sprite> gl_sp;



    public static Fruits Instance;
    public GameObject PrefabGlasses;
    [SerializeField]
    public List<GlobalStatsLib.Glasses> glassesList; // Список очков в наличии.
    [SerializeField]
    public List<GlobalStatsLib.Stickers> stickersList;

    [SerializeField]
    public List<FruitType> This_List = new List<FruitType>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // The key is "glass_4_itsglassCall"; it is only overwritten to "False" when it already
        // exists.
        string keyItsGlassCall = "glass_" + 4 + "_itsglassCall";
        if (PlayerPrefs.HasKey(keyItsGlassCall))
        {
            PlayerPrefs.SetString(keyItsGlassCall, false.ToString());
        }
    }

}

/// <summary>
/// Wraps a list of ints so lists of them can be serialized, since Unity does not serialize nested
/// lists directly.
/// </summary>
[Serializable]
public class numericListFromGlass
{
    [SerializeField]
    public List<int> numeric_glass;

}
