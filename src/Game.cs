/*
 * Sets up a level: it narrows the main camera to the background's width, hides the background,
 * then loads the drink prefab chosen by the static itemIndex one frame later.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Инициализация игры. Порядок выбранных предметов.
/// </summary>
public class Game : MonoBehaviour
{
    public static Game Instance;
    public SpriteRenderer bgRenderer;

    [HideInInspector]
    public static int itemIndex = 0;
    [HideInInspector]
    public Drink drink;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        FitCameraToBackground();
        StartCoroutine(LoadDrink());
    }

    IEnumerator LoadDrink()
    {
        // Waits one frame so the camera changes in FitCameraToBackground are applied before Drink
        // reads them in InitCorners.
        yield return null;
        // The index is zero-padded to two digits, e.g. 3 loads "Prefabs/Items/Drink_03"; the drink
        // is placed at z 200.
        drink = Instantiate(Resources.Load<GameObject>("Prefabs/Items/Drink_" + itemIndex.ToString("D2")), new Vector3(0f, 0f, 200f) ,Quaternion.identity).GetComponent<Drink>();
    }

    void FitCameraToBackground()
    {
        float camSizeY = Camera.main.orthographicSize;
        float camSizeX = camSizeY * 2f;
        float camSizeRealX = camSizeX * Camera.main.aspect;

        // When the background is narrower than the view, the size shrinks by the same ratio and
        // the camera drops to keep the bottom edge. E.g. size 5, aspect 0.5 and a 4-wide
        // background give size 4 and y -1, so the bottom stays at -5.
        if (bgRenderer.bounds.size.x < camSizeRealX)
        {
            Camera.main.orthographicSize = camSizeY * bgRenderer.bounds.size.x / camSizeRealX;
            Camera.main.transform.position = new Vector3(0, Camera.main.orthographicSize - camSizeY, 0);
        }
        // Used only for measuring, then hidden.
        bgRenderer.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
