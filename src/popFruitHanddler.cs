/*
 * Builds the fruit and topping panel for the cocktail at Game.itemIndex and spawns chosen pieces
 * into the drink. Start picks which fruit prefabs to offer by the cocktail type, resizes the panel
 * and scroller to fit one or two rows, spawns toppings, then lays the fruits out in rows of five.
 * Inst places a piece at a random point inside the drink's spawn bounds, sets its score, hands it
 * to GameUI and plays a sound. Awake stores the instance in the static inst field.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Object = System.Object;
using Random = UnityEngine.Random;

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
    /// <summary>
    /// Panel height with no fruits, and the base to which row heights are added when fruits are
    /// shown.
    /// </summary>
    public float sizeEmpty;
    public float sizeFull;
    public int MaxFruitCount = 10; // мас количество фруктов
    private void Awake() {
        inst = this;
    }
    
    void Start() {
        // получаем какие фрукты у нас есть и генерируем их для показа
        #region GetFruitsTypeByAds

        var curCoctailType = Fruits.Instance.This_List[Game.itemIndex].thisTypeToStickers;
        // Copy of the fruit list with null slots removed; the free and coins cases remove each
        // pick from it, so no fruit is offered twice.
        var fruits = Fruits.Instance.FruitsList.Where(t => t != null).ToList();
        var panelFruits = new List<GameObject>();

        switch (curCoctailType) {
            case GlobalStatsLib.coctailType.free: {
                // The float bound is drawn again on every iteration and i starts at 0. Since the
                // bound is at least 3 and at most 5.1, i always reaches 3 and never 6, giving four
                // to six fruits.
                for (int i = 0; i <= Random.Range(3, 5.1f); i++) {
                    var pickedFruit = fruits.RandomElement();
                    panelFruits.Add(pickedFruit);
                    fruits.Remove(pickedFruit);
                }

            }
                break;
            case GlobalStatsLib.coctailType.ads:
                panelFruits = Fruits.Instance.FruitsList.Where(t => t != null).ToList();
                break;
            case GlobalStatsLib.coctailType.coins:
                // Same redrawn bound with 15 to 20.1, which gives sixteen to twenty-one picks.
                for (int i = 0; i <= Random.Range(15, 20.1f); i++) {
                    var pickedFruit = fruits.RandomElement();
                    panelFruits.Add(pickedFruit);
                    fruits.Remove(pickedFruit);
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Sizing by count: none hides the scroller and sets the height to sizeEmpty. Up to five
        // fits one row plus 20. Up to ten fits two rows, with 20 between them in the scroller and
        // 40 extra on the panel. Above ten, the code only activates the scroller and keeps the
        // current sizes.
        var count = panelFruits.Count;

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

        // Free cocktails get the topping named fruit3 first plus two others picked at random
        // without repeats; other types get every non-null topping.
        if (Fruits.Instance.This_List[Game.itemIndex].thisTypeToStickers == GlobalStatsLib.coctailType.free) {
            var fruitsLit = new List<GameObject>();
            foreach (var fruit in Fruits.Instance.UpFruitAndToople) {
                fruitsLit.Add(fruit);
            }
            var curbase = fruitsLit.FirstOrDefault(t => t.name == "fruit3");
            var s = Instantiate(curbase, PerentTransformToToople);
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
                var toppingButton = Instantiate(fruit, PerentTransformToToople);
                toppingButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }

        // Fills rows of five: countInt counts the items in the current row, and the sixth item
        // starts a new horizontalCall row. For example, twelve fruits give rows of 5, 5 and 2, and
        // one row is created even with no fruits.
        int countInt = 0;
        GameObject row = Instantiate(horizontalCall, PerentTransformToFruit);
        foreach (var fruit in panelFruits) {
                if (countInt < 5) {
                    countInt++;
                    Instantiate(fruit, row.GetComponent<RectTransform>());
                } else {
                    row = Instantiate(horizontalCall, PerentTransformToFruit);
                    countInt = 0;
                    countInt++;
                    Instantiate(fruit, row.GetComponent<RectTransform>());
                }
            } 
        #endregion

    }
    /// <summary>
    /// Spawns a copy of instObject at a random point between the drink's left and right spawn
    /// markers, keeping the prefab's z. addingScores picks the score: none gives 0, one gives
    /// stockScores, and two gives stockScores + 1, so 2 becomes 3.
    /// </summary>
    public void Inst(GameObject instObject, TipeAddingScores addingScores, double stockScores, bool isIce = false) {
        // The check uses >, so a list holding exactly MaxFruitCount items still accepts one more;
        // past that, a localized toast is shown and nothing spawns.
        if(GameUI.Instance.ReturnList.Count > MaxFruitCount) {NativeFeatues.inst.ShowLongToast(Localization.inst.GetString("errFruits"));return;}
        var piece = Instantiate(instObject);
            var drink = FindObjectOfType<Drink>();
                piece.transform.position =
                    new Vector3(
                        Random.Range(drink.LeftBordToCreate.position.x,
                            drink.RightBordToCreate.position.x),
                        Random.Range(drink.LeftBordToCreate.position.y,
                            drink.RightBordToCreate.position.y),
                        instObject.transform.position.z);
                switch (addingScores) {
                    case TipeAddingScores.none:
                        piece.GetComponent<Thing>().SetUpScores(0, drink.isEmpty);
                        break;
                    case TipeAddingScores.one:
                        piece.GetComponent<Thing>().SetUpScores(stockScores, drink.isEmpty);
                        break;
                    case TipeAddingScores.two:
                        piece.GetComponent<Thing>().SetUpScores(stockScores + 1, drink.isEmpty);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(addingScores), addingScores, null);
                }

                GameUI.Instance.SetStack(piece);
                // An empty drink plays the ice or the plain empty sound depending on isIce; a
                // drink with content plays the splash.
                if(drink.isEmpty){
               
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
