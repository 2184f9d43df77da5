using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Object = System.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Builds the fruit and topping panels for the current recipe and spawns picked items into the
/// drink.
/// </summary>
public class popFruitHanddler : MonoBehaviour {
    #region InitalizerAsSingelTone

    public static popFruitHanddler inst;

    #endregion

    #region GameObjectRef

    /// <summary>
    /// Перент фруктов
    /// </summary>
    public RectTransform PerentTransformToFruit;
    /// <summary>
    /// Перент тоалетсов
    /// </summary>
    public RectTransform PerentTransformToToople;
    /// <summary>
    /// Горизонтальным список, куда дихнмчски будут спавнить фрукты
    /// </summary>
    public GameObject horizontalCall;
    
    /// <summary>
    /// Скроллер
    /// </summary>
    public GameObject ScrollRectDown;
    
    #endregion
    public float sizeEmpty;
    public float sizeFull;
    public int MaxFruitCount = 10; // мас количество фруктов
    private void Awake() {
        // The last instance to wake becomes the shared instance. Other scripts call Inst through
        // it.
        inst = this;
    }
    
    void Start() {
        // получаем какие фрукты у нас есть и генерируем их для показа
        #region GetFruitsTypeByAds

        var curCoctailType = Fruits.Instance.This_List[Game.itemIndex].thisTypeToStickers;
        // Null entries are dropped, so no null can be picked or spawned.
        var fruits = Fruits.Instance.FruitsList.Where(t => t != null).ToList();
        var cForPop = new List<GameObject>();

        switch (curCoctailType) {
            case GlobalStatsLib.coctailType.free: {
                // The bound is rerolled on every pass and <= is used, so the count varies. Picks
                // are removed, so there are no duplicates, but the loop runs past the list if it
                // is shorter than the count.
                for (int ij = 0; ij <= Random.Range(3, 5.1f); ij++) {
                    var _curIdxFruit = fruits.RandomElement();
                    cForPop.Add(_curIdxFruit);
                    fruits.Remove(_curIdxFruit);
                }

            }
                break;
            case GlobalStatsLib.coctailType.ads:
                // Ad-unlocked recipes show every fruit.
                cForPop = Fruits.Instance.FruitsList.Where(t => t != null).ToList();
                break;
            case GlobalStatsLib.coctailType.coins:
                // Same draw as the free case, with a larger count of roughly 16 to 21.
                for (int ij = 0; ij <= Random.Range(15, 20.1f); ij++) {
                    var _curIdxFruit = fruits.RandomElement();
                    cForPop.Add(_curIdxFruit);
                    fruits.Remove(_curIdxFruit);
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        var count = cForPop.Count;

        // растягиваем контроллер для показа экрана, в зависимости фрукты или нет
        if (count == 0) {
            ScrollRectDown.SetActive(false);
            Rect r = GetComponent<RectTransform>().rect;
            r.height = sizeEmpty;
            GetComponent<RectTransform>().sizeDelta = new Vector2(r.width, r.height);
        } else if (count <= 5) {
            ScrollRectDown.SetActive(true);
            ScrollRectDown.GetComponent<RectTransform>().sizeDelta = new Vector2(ScrollRectDown.GetComponent<RectTransform>().rect.width, horizontalCall.GetComponent<RectTransform>().rect.height);
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width, sizeEmpty + horizontalCall.GetComponent<RectTransform>().rect.height + 20);
        } else if (count <= 10) {
            ScrollRectDown.SetActive(true);
            ScrollRectDown.GetComponent<RectTransform>().sizeDelta = new Vector2(ScrollRectDown.GetComponent<RectTransform>().rect.width, (horizontalCall.GetComponent<RectTransform>().rect.height * 2) + 20);
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width, sizeEmpty + (horizontalCall.GetComponent<RectTransform>().rect.height * 2) + 40);
        } else {
            ScrollRectDown.SetActive(true);
        }

        // Free recipes get "fruit3" plus two random other toppings. If "fruit3" is missing,
        // Instantiate receives null.
        if (Fruits.Instance.This_List[Game.itemIndex].thisTypeToStickers == GlobalStatsLib.coctailType.free) {
            var fruitsLit = new List<GameObject>();
            foreach (var fruit in Fruits.Instance.UpFruitAndToople) {
                fruitsLit.Add(fruit);
            }
            var curbase = fruitsLit.FirstOrDefault(t => t.name == "fruit3");
            var s = Instantiate(curbase, PerentTransformToToople);
            // The scale is reset to 1 because parenting under a scaled UI can change it.
            s.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            fruitsLit.Remove(curbase);
            
            for (int i = 0; i < 2; i++) {
                curbase = fruitsLit.RandomElement();
                s = Instantiate(curbase, PerentTransformToToople);
                s.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                fruitsLit.Remove(curbase);
            }
        } else {
            
            foreach (var fruit in Fruits.Instance.UpFruitAndToople.Where(t => t != null)) {
                var _fr = Instantiate(fruit, PerentTransformToToople);
                _fr.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }

        int countInt = 0;
        // Items are laid out five per row. When a row fills, a new horizontalCall row is made and
        // the counter restarts at 1 for the item placed in it.
        GameObject instHanlder = Instantiate(horizontalCall, PerentTransformToFruit);
        foreach (var fruit in cForPop) {
                if (countInt < 5) {
                    countInt++;
                    Instantiate(fruit, instHanlder.GetComponent<RectTransform>());
                } else {
                    instHanlder = Instantiate(horizontalCall, PerentTransformToFruit);
                    countInt = 0;
                    countInt++;
                    Instantiate(fruit, instHanlder.GetComponent<RectTransform>());
                }
            } 
        #endregion

    }
    /// <summary>
    /// Drops one item into the drink. Once the ReturnList count is past MaxFruitCount, it shows a
    /// toast and spawns nothing.
    /// </summary>
    public void Inst(GameObject instObject, TipeAddingScores isDouble, double stockScores, bool isIce = false) {
        if(GameUI.Instance.ReturnList.Count > MaxFruitCount) {NativeFeatues.inst.ShowLongToast(Localization.inst.GetString("errFruits"));return;}
        var tempObj = Instantiate(instObject);
            var gi = FindObjectOfType<Drink>();
                // The spawn point is random inside the box between the drink's left and right
                // borders, and keeps the prefab's own z.
                tempObj.transform.position =
                    new Vector3(
                        Random.Range(gi.LeftBordToCreate.position.x,
                            gi.RightBordToCreate.position.x),
                        Random.Range(gi.LeftBordToCreate.position.y,
                            gi.RightBordToCreate.position.y),
                        instObject.transform.position.z);
                // The scores depend on the mode: none gives 0, one gives stockScores, two gives
                // stockScores + 1. isEmpty is read before the item is stacked.
                switch (isDouble) {
                    case TipeAddingScores.none:
                        tempObj.GetComponent<Thing>().SetUpScores(0, gi.isEmpty);
                        break;
                    case TipeAddingScores.one:
                        tempObj.GetComponent<Thing>().SetUpScores(stockScores, gi.isEmpty);
                        break;
                    case TipeAddingScores.two:
                        tempObj.GetComponent<Thing>().SetUpScores(stockScores + 1, gi.isEmpty);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(isDouble), isDouble, null);
                }

                // The item is registered before the sound plays. The sound choice uses the
                // emptiness read earlier.
                GameUI.Instance.SetSteck(tempObj);
                if(gi.isEmpty){
               
                    if (isIce) {
                        SoundController.Instance.Play("empty_ice");
                    }
                    else {
                        SoundController.Instance.Play("coctail_empty");
                    }
                }
                else {
                   SoundController.Instance.Play("coktail_splash");
                }
                
    }
	
    // Update is called once per frame
    void Update() {
	
    }
}
