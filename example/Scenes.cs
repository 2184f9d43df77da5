/*
 * What Unity's editor would hold for this game: the prefabs under Resources and the prefabs that
 * scenes reference, and the three scenes "Start", "Select" and "Game", each object's serialized
 * fields set as the scene sets them and the buttons wired as the scene wires them. The art is
 * blank placeholder sprites; the audio clips only have names and lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GlobalStatsLib;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// This is the number of drinks. MakePrefabs registers Item_00 to Item_23 and Drink_00 to
    /// Drink_23, and BuildStart sizes gl_numeric and This_List to the same count.
    /// </summary>
    public const int ItemCount = 24;

    /// <summary>
    /// MakePrefabs fills these prefab references and the scene builders read them. A scene built
    /// before MakePrefabs has run would find them null.
    /// </summary>
    static GameObject soundPlayer, piece, slice, glassEntry, clearGlass, glassChoice, stickerChoice, stickerRow, fruitRow, sticker;
    static List<GameObject> fruits, toppings;
    static AudioClip pourIn, pourOut, bubbles, shake, things;

    /// <summary>Makes the prefabs and registers the scenes; Engine.Reset comes first.</summary>
    public static void Register()
    {
        // The three builders registered below read the static prefab fields that MakePrefabs sets.
        Engine.Build(MakePrefabs);
        Engine.RegisterScene("Start", BuildStart);
        Engine.RegisterScene("Select", BuildSelect);
        Engine.RegisterScene("Game", BuildGame);
    }

    /// <summary>
    /// Makes a placeholder sprite over a blank texture of the given size, with the pivot at its
    /// centre. The name is put on the texture.
    /// </summary>
    static Sprite Art(string name, int width = 100, int height = 100) =>
        Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// Makes a mono clip at 44100 Hz whose sample count is seconds × 44100, truncated: 0.2 s gives
    /// 8820 samples and 1.5 s gives 66150.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static GameObject World(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // SetParent with false keeps the child's local position, rotation and scale, so positions
        // set afterwards are relative to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// RectTransform goes first in the component list so that UI nodes get a RectTransform rather
    /// than a plain Transform.
    /// </summary>
    static GameObject Node(string name, Transform parent, params Type[] components) =>
        World(name, parent, components.Prepend(typeof(RectTransform)).ToArray());

    static Text Label(string name, Transform parent, string text)
    {
        var label = Node(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick = null, params Type[] more)
    {
        // Every button gets an Image and a Button plus any extra scripts. Its sprite is named
        // after the lower-cased object name, so "Play" shows as play.
        var button = Node(name, parent, new[] { typeof(Image), typeof(Button) }.Concat(more).ToArray()).GetComponent<Button>();
        button.GetComponent<Image>().sprite = Art(name.ToLowerInvariant());
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Deactivates the object and returns it, so a build step can hide it inline. It stays hidden
    /// until a script activates it.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // What the inspector sets on a private [SerializeField].
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Makes a world-space piece with a 40 by 40 sprite, a Rigidbody2D and Thing, placed at (x, y).
    /// The caller gets whatever Engine.Prefab returns.
    /// </summary>
    static GameObject Piece(string name, float x, float y)
    {
        var go = World(name, null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Thing));
        go.GetComponent<SpriteRenderer>().sprite = Art(name.ToLowerInvariant(), 40, 40);
        go.transform.position = new Vector3(x, y, 0);
        return Engine.Prefab(go);
    }

    // A shop button: its lock overlay, its price text and, for glasses and stickers, the chosen mark.
    static GameObject ShopButton(string name, Type script, bool choice = false)
    {
        // Children are added in a fixed order: Lock at index 0, Price at 1 and Selected at 2.
        // Fruit and MakePrefabs rely on this order through GetChild.
        var go = Btn(name, null, null, script).gameObject;
        Node("Lock", go.transform, typeof(Image));
        Label("Price", go.transform, "");
        if (choice) Node("Selected", go.transform, typeof(Image));
        return go;
    }

    static InstFruitButton Fruit(string name, int i)
    {
        var go = ShopButton(name, typeof(InstFruitButton));
        var fruit = go.GetComponent<InstFruitButton>();
        fruit.lockObject = go.transform.GetChild(0).gameObject;
        fruit.coastText = go.transform.GetChild(1).GetComponent<Text>();
        // The fields cycle with i. For i = 1 the button costs fruit, is locked, has no ice and has
        // stock 2; for i = 3 it costs fruitHard, is locked, has ice and has stock 2; for i = 4 it
        // costs fruit, is unlocked, has no ice and has stock 1.
        fruit.coastType = new[] { coastType.fruit, coastType.fruit, coastType.fruitMedium, coastType.fruitHard }[i % 4];
        fruit.isLock = i % 4 != 0;
        fruit.isIce = i % 3 == 0;
        fruit.stockScores = 1 + i % 2;
        // slice and piece must already be set when this runs, and MakePrefabs sets them before it
        // builds any fruit.
        fruit.InstObjects = new List<GameObject> { slice, piece };
        Engine.Prefab(go);
        return fruit;
    }

    static void MakePrefabs()
    {
        soundPlayer = World("SoundPlayer", null, typeof(SoundPlayer), typeof(AudioSource));
        // The SoundPlayer prefab is wired to its own AudioSource with a 0.2 s click clip. It is
        // then registered in Resources under its name.
        soundPlayer.GetComponent<SoundPlayer>().audioSource = soundPlayer.GetComponent<AudioSource>();
        soundPlayer.GetComponent<AudioSource>().clip = Clip("click", 0.2f);
        Resources.Add("SoundPlayer", soundPlayer);

        piece = Piece("Ice", 0, 1);
        slice = Piece("Slice", 0, 2);
        pourIn = Clip("pour_in", 2);
        pourOut = Clip("pour_out", 1);
        bubbles = Clip("bubbles", 1.5f);
        shake = Clip("shake", 1);
        things = Clip("things_in", 0.5f);

        for (var i = 0; i < ItemCount; i++)
        {
            // D2 pads the index to two digits, so item 5 becomes Item_05 and Drink_05.
            Resources.Add("Prefabs/Items/Min/Item_" + i.ToString("D2"), Tile(i));
            Resources.Add("Prefabs/Items/Drink_" + i.ToString("D2"), Drink(i));
        }

        glassEntry = Engine.Prefab(Btn("GlassEntry", null).gameObject);
        clearGlass = Engine.Prefab(Btn("ClearGlass", null).gameObject);
        glassChoice = Engine.Prefab(ShopButton("GlassChoice", typeof(glass_button), true));
        stickerChoice = Engine.Prefab(ShopButton("StickerChoice", typeof(sticker_button), true));
        // Both choice prefabs share ShopButton's child layout, so the same indices wire the lock,
        // the price and the selected mark on each.
        foreach (var choice in new[] { glassChoice, stickerChoice })
        {
            var script = choice.GetComponent<MonoBehaviour>();
            Set(script, "lockObject", choice.transform.GetChild(0).gameObject);
            Set(script, "coastText", choice.transform.GetChild(1).GetComponent<Text>());
            Set(script, "SelectedObject", choice.transform.GetChild(2).gameObject);
        }
        stickerRow = Engine.Prefab(Node("StickerRow", null));
        // Sticker rows are 500 by 100 and fruit rows are 500 by 90.
        stickerRow.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 100);
        fruitRow = Engine.Prefab(Node("FruitRow", null));
        fruitRow.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 90);
        sticker = Engine.Prefab(Node("Sticker", null, typeof(Image), typeof(animationStickers)));

        // Builds twenty-one fruit buttons, Fruit01 to Fruit21. The cycle index starts at 1, so
        // Fruit01 to Fruit03 are locked and Fruit04 is the first unlocked one.
        fruits = Enumerable.Range(1, 21).Select(i => Fruit("Fruit" + i.ToString("D2"), i).gameObject).ToList();
        // Builds five toppings, fruit1 to fruit5, all with index 0: each costs fruit, is unlocked,
        // has ice and has stock 1.
        toppings = Enumerable.Range(1, 5).Select(i => Fruit("fruit" + i, 0).gameObject).ToList();
    }

    static GameObject Tile(int i)
    {
        var go = Btn("Item_" + i.ToString("D2"), null, null, typeof(SelectItemButton)).gameObject;
        var tile = go.GetComponent<SelectItemButton>();
        tile.tform = go.GetComponent<RectTransform>();
        tile.button = go.GetComponent<Button>();
        // The Price text sits under Lock, so hiding the lock overlay hides the price too. It is
        // priced as coastType.drink.
        tile.lockedImage = Node("Lock", go.transform, typeof(Image));
        Set(tile, "image", go.GetComponent<Image>());
        Node("Price", tile.lockedImage.transform, typeof(Text), typeof(LockedCoastText)).GetComponent<LockedCoastText>().ThisType = coastType.drink;
        return go;
    }

    static GameObject Drink(int i)
    {
        var go = World("Drink_" + i.ToString("D2"), null, typeof(SpriteRenderer), typeof(Drink));
        var drink = go.GetComponent<Drink>();
        drink.drinkRenderer = go.GetComponent<SpriteRenderer>();
        drink.drinkRenderer.sprite = Art("drink_" + i.ToString("D2"), 600, 1000);
        // The drink art and its waterline start with their renderers disabled, so Show lists them
        // by name only until something enables them.
        drink.drinkRenderer.enabled = false;
        drink.waterline = World("Waterline", go.transform, typeof(SpriteRenderer)).transform;
        drink.waterline.GetComponent<SpriteRenderer>().sprite = Art("waterline", 600, 10);
        drink.waterline.GetComponent<SpriteRenderer>().enabled = false;
        // The four corner points are assigned through Set and left at the drink's local origin.
        foreach (var corner in new[] { "pointLeftBottom", "pointRightBottom", "pointRightTop", "pointLeftTop" })
            Set(drink, corner, World(corner, go.transform).transform);
        drink.cam = World("DrinkCamera", go.transform, typeof(Camera)).GetComponent<Camera>();
        drink.LeftBordToCreate = World("LeftBorder", go.transform).transform;
        // The spawn borders sit at local (-1, 1) and (1, 2).
        drink.LeftBordToCreate.localPosition = new Vector3(-1, 1, 0);
        drink.RightBordToCreate = World("RightBorder", go.transform).transform;
        drink.RightBordToCreate.localPosition = new Vector3(1, 2, 0);
        drink.inSound = pourIn;
        drink.outSound = pourOut;
        drink.bubblesSound = bubbles;
        // Even drinks get a shake sound and one Ice entry in things. Odd drinks get a null shake
        // sound and an empty things array rather than null.
        drink.shakeSound = i % 2 == 0 ? shake : null;
        drink.thingsSound = things;
        drink.things = i % 2 == 0 ? new[] { new Drink.Things { prefab = piece } } : new Drink.Things[0];
        return go;
    }

    static void BuildStart()
    {
        var sound = World("SoundController", null, typeof(SoundController)).GetComponent<SoundController>();
        // The SoundController gets six named clips in this order, and the idle clip is 30 seconds
        // long.
        sound.clip = new List<AudioClip>
        {
            Clip("click", 0.2f), Clip("coins", 1), Clip("idle", 30), Clip("empty_ice", 1), Clip("coctail_empty", 1), Clip("coktail_splash", 1)
        };

        var popup = Node("Popup", null, typeof(popupInitText)).GetComponent<popupInitText>();
        // Body and LicensePopup start hidden, and LicenseClose's popupOpenner is pointed at the
        // license popup.
        popup.bodyObject = Hidden(Node("Body", popup.transform));
        popup.description = Label("Description", popup.bodyObject.transform, "");
        popup.do_ = Btn("Confirm", popup.bodyObject.transform);
        popup.DoText = Label("ConfirmText", popup.do_.transform, "");
        popup.close_ = Btn("Close", popup.bodyObject.transform);
        popup.LicensePopUpObjects = Hidden(Node("LicensePopup", popup.transform));
        Label("LicenseText", popup.LicensePopUpObjects.transform, "License");
        Btn("LicenseClose", popup.LicensePopUpObjects.transform, null, typeof(popupOpenner)).GetComponent<popupOpenner>().ObjPOPUP = popup.LicensePopUpObjects;

        World("ShowUnityAd", null, typeof(ShowUnityAd));
        World("NativeFeatues", null, typeof(NativeFeatues));
        World("AdmobController", null, typeof(AdmobController)).GetComponent<AdmobController>().interstitialUnitId = "interstitial-unit";
        World("Gamedate", null, typeof(Gamedate));
        var content = World("Fruits", null, typeof(Fruits)).GetComponent<Fruits>();
        content.FruitsList = fruits;
        content.UpFruitAndToople = toppings;
        // There are seven glass icons and seven glass sprites, with indices 0 to 6.
        content.gl_ico = Enumerable.Range(0, 7).Select(g => Art("glass_icon_" + g)).ToList();
        content.gl_sp = Enumerable.Range(0, 7).Select(g => Art("glass_" + g, 600, 1000)).ToList();
        content.gl_numeric = Enumerable.Range(0, ItemCount).Select(i => new numericListFromGlass
        {
            numeric_glass = i % 2 == 0 ? new List<int> { 0, 1, 2, 6 } : new List<int> { 0, 1, 2, 3, 4, 5, 6 }
        }).ToList();
        content.PrefabGlasses = glassEntry;
        var glassPrices = new[] { coastType.glass_s_c, coastType.glass_m_c, coastType.glass_h_c };
        // Glasses 1 to 6 are built here, and only 1 and 2 start unlocked. The price cycles small,
        // medium, high, so glass 4 costs glass_s_c again.
        content.glassesList = Enumerable.Range(1, 6).Select(g => new Glasses
        {
            NumericKey = g, SpriteButton = Art("glass_button_" + g), spriteInScene = Art("glass_shown_" + g, 600, 1000),
            StartLOCKED = g > 2, coastType = glassPrices[(g - 1) % 3]
        }).ToList();
        // Builds eighteen stickers with two sprites each. Those with s divisible by 3 start
        // locked, 17 and 18 have DontneedSticker set, and s % 3 picks the price: sticker 1 costs
        // glass_m_c, 2 costs glass_h_c and 3 costs glass_s_c.
        content.stickersList = Enumerable.Range(1, 18).Select(s => new Stickers
        {
            NumericKey = s, keyLock = "sticker_", Name = "sticker" + s, buttonSprite = Art("sticker_button_" + s),
            prefabObjectToInstantiate = sticker, spListToInstance = new List<Sprite> { Art("sticker_" + s + "a"), Art("sticker_" + s + "b") },
            StartLOCKED = s % 3 == 0, DontneedSticker = s > 16, coastType = glassPrices[s % 3]
        }).ToList();
        // Item i gets coctailType (i % 3): items 0, 3, 6 and so on are free, items 1, 4 and so on
        // are ads, and items 2, 5 and so on are coins.
        content.This_List = Enumerable.Range(0, ItemCount).Select(i => new FruitType { thisTypeToStickers = (coctailType)(i % 3) }).ToList();

        var camera = World("Main Camera", null, typeof(Camera));
        // The MainCamera tag is the one Camera.main looks for.
        camera.tag = "MainCamera";
        var canvas = Node("Canvas", null, typeof(StartUI));
        var start = canvas.GetComponent<StartUI>();
        // The title label also gets a LocalizeText whose text_ru is set alongside the label's own
        // text.
        Label("Title", canvas.transform, "饮料模拟器").gameObject.AddComponent<LocalizeText>().text_ru = "Симулятор напитков";
        start.playButton = Btn("Play", canvas.transform);
        start.moreGamesButton = Btn("MoreGames", canvas.transform);
        start.policyButton = Btn("Policy", canvas.transform);
        start.LicenseButton = Btn("LicenseButton", canvas.transform);
        start.PoliceText = Label("PolicyText", canvas.transform, "");
        var mute = Btn("Music", canvas.transform, null, typeof(soumdMuteButton)).GetComponent<soumdMuteButton>();
        // The mute button is given its own Image and the music_off and music_on sprites.
        mute.img = mute.GetComponent<Image>();
        mute.mute = Art("music_off");
        mute.notMute = Art("music_on");
    }

    static void BuildSelect()
    {
        World("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        var canvas = Node("Canvas", null, typeof(SelectUI));
        var select = canvas.GetComponent<SelectUI>();
        select.itemListFrame = Node("Page1", canvas.transform).GetComponent<RectTransform>();
        select.itemListFrame2 = Node("Page2", canvas.transform).GetComponent<RectTransform>();
        // Page2 starts 800 units to the right of Page1, and the Left button starts hidden.
        select.itemListFrame2.localPosition = new Vector3(800, 0, 0);
        select.ScoresText = Label("Scores", canvas.transform, "");
        select.ButtonLeft = Btn("Left", canvas.transform);
        select.ButtonLeft.gameObject.SetActive(false);
        select.ButtonRight = Btn("Right", canvas.transform);
        select.Back = Btn("Back", canvas.transform);
    }

    static void BuildGame()
    {
        var camera = World("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        var game = World("Game", null, typeof(Game)).GetComponent<Game>();
        game.bgRenderer = World("Background", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        game.bgRenderer.sprite = Art("background", 500, 1000);
        World("SwipeManager", null, typeof(SwipeManager));
        var line = World("DrinkLine", null, typeof(SpriteRenderer), typeof(DrinkLineHandl)).GetComponent<DrinkLineHandl>();
        line.spRender = line.GetComponent<SpriteRenderer>();
        // The drink line gets three 600 by 20 sprites and a step of 0.5 seconds.
        line.SpList = Enumerable.Range(0, 3).Select(i => Art("drink_line_" + i, 600, 20)).ToList();
        line.stepSecond = 0.5f;

        var canvas = Node("Canvas", null, typeof(GameUI));
        var ui = canvas.GetComponent<GameUI>();
        ui.scorestextInGame = Label("Scores", canvas.transform, "");
        // The shake prompt starts hidden.
        ui.shakeText = Hidden(Label("ShakeText", canvas.transform, "").gameObject).GetComponent<Text>();
        ui.Back = Btn("Back", canvas.transform);
        Btn("Coins", canvas.transform, null, typeof(popupOpenInGame));

        var shown = Node("GlassImage", canvas.transform, typeof(Image)).GetComponent<Image>();
        // The glass image starts fully transparent, with alpha 0. The glasses popup is given it as
        // glassImage.
        shown.color = new Color(1, 1, 1, 0);
        // The fruit panel and the glass panel both start hidden. The fruit panel's empty and full
        // sizes are 200 and 600, and the glass panel's are 300 and 700. The Tabs object holds both
        // panels.
        var fruitPanel = Hidden(Node("FruitPanel", canvas.transform, typeof(popFruitHanddler)));
        var handler = fruitPanel.GetComponent<popFruitHanddler>();
        handler.ScrollRectDown = Node("FruitScroll", fruitPanel.transform);
        handler.PerentTransformToFruit = Node("FruitList", handler.ScrollRectDown.transform).GetComponent<RectTransform>();
        handler.PerentTransformToToople = Node("Toppings", fruitPanel.transform).GetComponent<RectTransform>();
        handler.horizontalCall = fruitRow;
        handler.sizeEmpty = 200;
        handler.sizeFull = 600;

        var glassPanel = Hidden(Node("GlassPanel", canvas.transform, typeof(GlassAndStickersPopup)));
        var glasses = glassPanel.GetComponent<GlassAndStickersPopup>();
        glasses.glassImage = shown;
        glasses.sizeEmpty = 300;
        glasses.sizeFull = 700;
        glasses.glassesCallPrefab = glassChoice;
        glasses.stickerCallPrefab = stickerChoice;
        glasses.stickersLineryPrefab = stickerRow;
        glasses.GlassesTransform = Node("Glasses", glassPanel.transform).GetComponent<RectTransform>();
        glasses.ScrollRectOBJ = Node("StickerScroll", glassPanel.transform);
        glasses.StickersTransform = Node("Stickers", glasses.ScrollRectOBJ.transform).GetComponent<RectTransform>();

        var tabs = Node("Tabs", canvas.transform, typeof(checker_popup)).GetComponent<checker_popup>();
        tabs.fruit_noda = fruitPanel;
        tabs.glass_noda = glassPanel;
        tabs.f_idle = Art("fruits_tab");
        tabs.f_open = Art("fruits_tab_open");
        tabs.g_idle = Art("glasses_tab");
        tabs.g_open = Art("glasses_tab_open");
        tabs.f_button = Btn("FruitsTab", tabs.transform);
        tabs.g_butoon = Btn("GlassesTab", tabs.transform);
        // The tab sprites come in idle and open pairs, and the highlight image starts hidden.
        tabs.startColorImage = Hidden(Node("Highlight", tabs.transform, typeof(Image))).GetComponent<Image>();

        var list = Hidden(Node("GlassList", canvas.transform, typeof(PopGlassHandler)));
        var pop = list.GetComponent<PopGlassHandler>();
        pop.rect = Node("GlassListContent", list.transform, typeof(VerticalLayoutGroup)).GetComponent<RectTransform>();
        // The glass list's content stacks vertically with 10 units of padding above and below.
        pop.rect.GetComponent<VerticalLayoutGroup>().padding = new RectOffset { top = 10, bottom = 10 };
        pop.glass_Image = Node("GlassSprite", canvas.transform, typeof(Image)).GetComponent<Image>();
        pop.clearButton = clearGlass;
        // GlassListButton's popupOpenner points at the hidden GlassList, and CameraBackButton's
        // points at the hidden CameraBack.
        Btn("GlassListButton", canvas.transform, null, typeof(popupOpenner)).GetComponent<popupOpenner>().ObjPOPUP = list;

        var view = Node("CameraView", canvas.transform, typeof(WebCamera)).GetComponent<WebCamera>();
        // The camera button's click is bound to this scene's WebCamera PlayStop when the scene is
        // built.
        var cameraButton = Btn("CameraButton", canvas.transform, view.PlayStop, typeof(UICameraButton)).GetComponent<UICameraButton>();
        cameraButton.Play = Art("camera_play");
        cameraButton.Stop = Art("camera_stop");
        var back = Hidden(Node("CameraBack", canvas.transform, typeof(RawImage), typeof(AspectRatioFitter), typeof(rawBtn)));
        Btn("CameraBackButton", canvas.transform, null, typeof(popupOpenner)).GetComponent<popupOpenner>().ObjPOPUP = back;
        // These lambdas read NativeFeatues.inst only when clicked. The Game scene makes no
        // NativeFeatues of its own, so they use whatever instance inst holds at that moment.
        Btn("Photo", canvas.transform, () => NativeFeatues.inst.OpenCamera());
        Btn("Snap", canvas.transform, ui.Click);
        Btn("Share", canvas.transform, () => NativeFeatues.inst.Share());
        Btn("Alert", canvas.transform, () => NativeFeatues.inst.ShowAlertDialog());
        Btn("Notify", canvas.transform, () => NativeFeatues.inst.SendNotification());
        // The toast text is looked up through Localization.inst at click time.
        Btn("Toast", canvas.transform, () => NativeFeatues.inst.ShowShortToast(Localization.inst.GetString("shake")));
    }
}
