/*
 * Fills a vertical list with a clear button followed by one button per glass index stored for the
 * current item, and applies the chosen glass sprite to glass_Image. Start sizes the list and
 * creates the buttons. Clicking a glass button calls Inst with that glass's sprite, while the
 * clear button hides the image.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopGlassHandler : MonoBehaviour
{
	public static PopGlassHandler inst;

	public RectTransform rect;

	public Image glass_Image;

	public GameObject clearButton;

	public float HightStep = 80.55f;

	private void Awake()
	{
		inst = this;
	}

	private void Start()
	{
		// Content height is (entries + 1) rows of HightStep plus vertical padding, where the extra
		// row is the clear button; with 3 entries and 10 + 10 padding that gives 4 × 80.55 + 20 =
		// 342.2.
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, (Fruits.Instance.gl_numeric[Game.itemIndex].numeric_glass.Count + 1) * HightStep + (rect.GetComponent<VerticalLayoutGroup>().padding.top + rect.GetComponent<VerticalLayoutGroup>().padding.bottom));
		// This object's own height follows the content up to six rows, then stays at 6 × HightStep
		// plus padding, so longer content extends beyond it.
		if (Fruits.Instance.gl_numeric[Game.itemIndex].numeric_glass.Count + 1 <= 6)
		{
			GetComponent<RectTransform>().sizeDelta = new Vector2(rect.sizeDelta.x, (Fruits.Instance.gl_numeric[Game.itemIndex].numeric_glass.Count + 1) * HightStep + (rect.GetComponent<VerticalLayoutGroup>().padding.top + rect.GetComponent<VerticalLayoutGroup>().padding.bottom));
		}
		else
		{
			GetComponent<RectTransform>().sizeDelta = new Vector2(rect.sizeDelta.x, 6f * HightStep + (rect.GetComponent<VerticalLayoutGroup>().padding.top + rect.GetComponent<VerticalLayoutGroup>().padding.bottom));
		}
		{
			// Created first, so the layout group places it at the top.
			GameObject cl = Instantiate(clearButton, rect);
			cl.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			cl.GetComponent<Button>().onClick.AddListener(delegate
			{
				SoundController.Instance.Play("click");
				glass_Image.color = new Color(1f, 1f, 1f, 0f);
				glass_Image.sprite = null;
			});
			foreach (int glass in Fruits.Instance.gl_numeric[Game.itemIndex].numeric_glass)
			{
				// Entries equal to 6 get no button, although the height above still counts them.
				if (glass != 6)
				{
					GameObject gl = Instantiate(Fruits.Instance.PrefabGlasses);
					gl.GetComponent<RectTransform>().SetParent(rect);
					gl.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
					gl.GetComponent<Image>().sprite = Fruits.Instance.gl_ico[glass];
					// foreach gives each iteration its own glass variable, so each listener keeps
					// its own index.
					gl.GetComponent<Button>().onClick.AddListener(delegate
					{
						Inst(Fruits.Instance.gl_sp[glass]);
					});
				}
			}
		}
	}

	public void Inst(Sprite glass_sp)
	{
		Debug.LogError("概率展示插屏广告");
		new AndroidJavaClass("com.alvera.utils.game.VIVOGameUtil").CallStatic("showProbInterAd", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
		SoundController.Instance.Play("click");
		glass_Image.sprite = glass_sp;
		// Full alpha undoes the transparent color that the clear button sets.
		glass_Image.color = new Color(1f, 1f, 1f, 1f);
	}

	private void Update()
	{
	}
}
