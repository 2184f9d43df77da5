/*
 * Holds game-wide prices and a saved score, plus serializable descriptions of glasses and
 * stickers. GetPriceForType maps a coastType to one of the price fields. Scores and both isLock
 * properties keep their values in PlayerPrefs as strings, so they persist between sessions.
 * Glasses and Stickers build their lock keys the same way, seeding the stored value from
 * StartLOCKED on first read. Stickers.InstObj spawns the sticker's prefab under a parent and
 * remembers the instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GlobalStatsLib
{
    public static class GlobalStats
    {
        public static double popMoneyCoins = 50;
        public static double DrinkCoast = 50;
        public static double fruitCoast = 20;
        public static double fruitCoastMedium = 25;
        public static double fruitCoastHard = 30;

        public static double glass_s_coast = 20;
        public static double glass_m_cost = 25;
        public static double glass_h_coast = 30;

        /// <summary>
        /// none and any value without a case both return 0.
        /// </summary>
        public static double GetPriceForType(coastType type)
        {
            switch (type)
            {
                case coastType.drink:
                    return DrinkCoast;
                case coastType.fruit:
                    return fruitCoast;
                case coastType.none:
                    return 0;
                case coastType.fruitMedium:
                    return fruitCoastMedium;
                case coastType.fruitHard:
                    return fruitCoastHard;
                case coastType.glass_s_c:
                    return glass_s_coast;
                case coastType.glass_m_c:
                    return glass_m_cost;
                case coastType.glass_h_c:
                    return glass_h_coast;
                default:
                    return 0;
            }

        }

        public static double Scores
        {
            get
            {
                // PlayerPrefs has no double type, so the score is kept as text written with
                // ToString and read back with double.Parse; a missing key reads as 0.
                return PlayerPrefs.HasKey("Scores") ? double.Parse(PlayerPrefs.GetString("Scores")) : 0;
            }
            set 
            {
                PlayerPrefs.SetString("Scores", value.ToString());
            }
        }
    }

    [System.Serializable]
    public class Glasses
    {
        public Sprite SpriteButton;
        public Sprite spriteInScene;

        public bool StartLOCKED;
        public int NumericKey;

        /// <summary>
        /// Example: NumericKey 3 gives the key "glass_3_itsglassCall".
        /// </summary>
        public string keyLock = "glass_";
        public coastType coastType = coastType.glass_s_c;

        private string keyString
        {
            get
            {
                return keyLock + NumericKey + "_itsglassCall";
            }
        }

        public bool isLock
        {
            get
            {
                // The first read writes StartLOCKED, so later reads see the stored value even if
                // StartLOCKED changes in the inspector.
                if (!PlayerPrefs.HasKey(keyString)) PlayerPrefs.SetString(keyString, StartLOCKED.ToString());

                return bool.Parse(PlayerPrefs.GetString(keyString));
            }
            set { PlayerPrefs.SetString(keyString, value.ToString()); }
        }
    }

    [System.Serializable]
    public class Stickers
    {
        public GameObject prefabObjectToInstantiate;
        public Sprite buttonSprite;
        public List< Sprite> spListToInstance;
        public GameObject initedObject;

        public bool StartLOCKED;
        public int NumericKey;

        public bool isInst;
        public string Name;
        public bool DontneedSticker;

        /// <summary>
        /// With the default keyLock, a sticker and a glass with the same NumericKey read and write
        /// the same lock key.
        /// </summary>
        public string keyLock = "glass_";
        public coastType coastType = coastType.glass_h_c;

        private string keyString
        {
            get
            {
                return keyLock + NumericKey + "_itsglassCall";
            }
        }

        public bool isLock
        {
            get
            {
                if (!PlayerPrefs.HasKey(keyString)) PlayerPrefs.SetString(keyString, StartLOCKED.ToString());

                return bool.Parse(PlayerPrefs.GetString(keyString));
            }
            set { PlayerPrefs.SetString(keyString, value.ToString()); }
        }

        /// <summary>
        /// инициализировать объект в парент Трансформе
        /// </summary>
        public GameObject InstObj(RectTransform parentTransform)
        {
            var sticker = Object.Instantiate(prefabObjectToInstantiate, parentTransform);
            // The prefab must carry an Image and an animationStickers component; the first sprite
            // is random and the animation receives the whole list.
            sticker.GetComponent<UnityEngine.UI.Image>().sprite = MyUtils.RandomElement(spListToInstance);
            sticker.GetComponent<animationStickers>().InitializeAnimation(spListToInstance);
            // The popup compares against this instance to tell a repeated choice from a new one.
            isInst = true;
            initedObject = sticker;
            return sticker;
        }
    }
}
