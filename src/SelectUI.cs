/*
 * Builds the item selection screen. It loads item prefabs from Resources, puts the first half on
 * one frame and the rest on a second, and slides the two frames with DOTween when the arrow
 * buttons are pressed. Each button either starts the Game scene with its index in Game.itemIndex
 * or, while locked, opens a popup. UnlockItem saves an item's unlocked state and rewires its
 * button, and needs InitItemsLayer to have filled itemButtons first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectUI : MonoBehaviour
{
    public RectTransform itemListFrame;
    public RectTransform itemListFrame2;

    /// <summary>
    /// Indexed the same as the loaded prefabs, so an item index is also a slot here.
    /// </summary>
    private SelectItemButton[] itemButtons;

    private int unlockingItemIndex;

    public Text ScoresText;
    public Button ButtonLeft;
    public Button ButtonRight;
    public Button Back;

    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        InitItemsLayer();
        ButtonRight.onClick.AddListener(() =>
        {
            // Killing running tweens first stops a quick second press from fighting a slide still
            // in progress. The frames sit 800 units apart, one at 0 and one off screen.
            itemListFrame.DOKill();
            itemListFrame2.DOKill();
            itemListFrame.DOLocalMoveX(-800, 0.3f);
            ButtonLeft.gameObject.SetActive(true);

            itemListFrame2.DOLocalMoveX(0, 0.3f);
            ButtonRight.gameObject.SetActive(false);
        });

        ButtonLeft.onClick.AddListener(() =>
        {
            itemListFrame.DOKill();
            itemListFrame2.DOKill();
            itemListFrame.DOLocalMoveX(0, 0.3f);

            ButtonLeft.gameObject.SetActive(false);

            itemListFrame2.DOLocalMoveX(800, 0.3f);
            ButtonRight.gameObject.SetActive(true);
        });
        
        Back.onClick.AddListener(() =>
        {
            SoundController.Instance.Play("click", false);
            SceneManager.LoadScene("Start");
            AdmobController.Instance.SceneLoading();
        });
        
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes an open popup first, and leaves the scene only when no popup is shown.
            if (popupInitText.Instance.bodyObject.activeSelf)
            {
                popupInitText.Instance.thisClose();
            }
            else
            {
                SoundController.Instance.Play("click", false);
                SceneManager.LoadScene("Start");
                AdmobController.Instance.SceneLoading();
            }
        }
        ScoresText.text = GlobalStatsLib.GlobalStats.Scores.ToString();
    }

    private void InitItemsLayer()
    {
        var itemPrefabs = Resources.LoadAll<GameObject>("Prefabs/Items/Min");
        itemButtons = new SelectItemButton[itemPrefabs.Length];

        for (int i = 0; i < itemPrefabs.Length/2; i++)
        {
            // Because && binds before ||, indices 0-2 and 6-8 are always unlocked. Any other index
            // stays locked until its ItemLock_ key is saved as 0, and the default is 1; for
            // example, index 4 with no saved key stays locked.
            var islocked = !(i < 3 || i > 5 && i < 9);
            islocked = islocked && PlayerPrefs.GetInt("ItemLock_" + i, 1) > 0;
            
            var selectButton = Instantiate(itemPrefabs[i]).GetComponent<SelectItemButton>();
            
            selectButton.lockedImage.SetActive(islocked);
            selectButton.tform.SetParent(itemListFrame, false);
            // A for loop shares one i across all iterations, so each listener captures this copy;
            // without it, every button would see the final value of i.
            var itemIndex = i;
            
            if (islocked)
            {
                selectButton.button.onClick.AddListener(() =>
                {
                    unlockingItemIndex = itemIndex;

                    //попап
                    popupInitText.Instance.Init(popupType.ShowAdDesc);

                    popupInitText.Instance.selectorInit(itemIndex);
                    

                    SoundController.Instance.Play("click", false);
                });
            }
            else
            {
                selectButton.button.onClick.AddListener(() =>
                {
                    Game.itemIndex = itemIndex;

                    SoundController.Instance.Play("click", false);
                    SceneManager.LoadScene("Game");
                    AdmobController.Instance.SceneLoading();
                });
            }
            itemButtons[i] = selectButton;

        }

        for (int i = itemPrefabs.Length/2; i < itemPrefabs.Length; i++) {
            // The free indices here are 12-14 and 18-20, fixed whatever the prefab count; with 24
            // prefabs, this half starts at 12.
            var islocked = !(i > 11 && i < 15 || i > 17 && i < 21);
            islocked = islocked && PlayerPrefs.GetInt("ItemLock_" + i, 1) > 0;
            


            var selectButton = Instantiate(itemPrefabs[i]).GetComponent<SelectItemButton>();
            selectButton.lockedImage.SetActive(islocked);
            selectButton.tform.SetParent(itemListFrame2, false);
            var itemIndex = i;

            if (islocked)
            {
                selectButton.button.onClick.AddListener(() =>
                {
                    //очков хватает на покупку
                    if (GlobalStatsLib.GlobalStats.Scores >= GlobalStatsLib.GlobalStats.DrinkCoast)
                    {
                        unlockingItemIndex = itemIndex;

                        //попап
                        popupInitText.Instance.Init(popupType.selector_buy);

                        popupInitText.Instance.selectorInit(itemIndex);
                    }
                    //не хватает на покупку
                    else
                    {
                        unlockingItemIndex = itemIndex;

                        //попап, что очков не хватает
                        popupInitText.Instance.Init(popupType.main_need);
                    }

                    SoundController.Instance.Play("click", false);
                });
            }
            else
            {
                selectButton.button.onClick.AddListener(() =>
                {
                    Game.itemIndex = itemIndex;

                    SoundController.Instance.Play("click", false);
                    SceneManager.LoadScene("Game");
                    AdmobController.Instance.SceneLoading();
                });
            }
            itemButtons[i] = selectButton;
        }
    }

    public void UnlockItem(int itemIndex)
    {
        // Zero marks the item unlocked, and InitItemsLayer reads it on the next load.
        PlayerPrefs.SetInt("ItemLock_" + itemIndex, 0);
        itemButtons[itemIndex].lockedImage.SetActive(false);
        // Removing the locked handler first stops it from firing together with the play handler;
        // RemoveAllListeners clears only listeners added from code.
        itemButtons[itemIndex].button.onClick.RemoveAllListeners();
        
        itemButtons[itemIndex].button.onClick.AddListener(() =>
        {
            Game.itemIndex = itemIndex;
            
            SoundController.Instance.Play("click", false);
            SceneManager.LoadScene("Game");
            AdmobController.Instance.SceneLoading();
        });
    }
}
