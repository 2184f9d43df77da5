/*
 * Plays each job of the game from the title screen through the host's text commands (clicks, keys,
 * waits, tilts, swipes, language and permission changes, and messages sent to scripts), then
 * checks the resulting objects, saved preferences, scores and logged lines. Native plugin, ad,
 * sound and camera calls are checked as lines in Engine.Output through Said, and some tests clear
 * that log first so a line from earlier play cannot satisfy a later check. Several tests set
 * GlobalStats.Scores before buying, so every price can be read off as a difference. A few tests
 * drive Engine.Step themselves where a fixed wait would be too coarse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using GlobalStatsLib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, played from the title screen.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Start-up logs the launch check and the native interstitial call. The license, policy and
    /// more-games objects are missing or inactive, since Find only sees objects active in the
    /// hierarchy, so the license popup is opened by invoking StartUI's button event directly.
    /// Escape on the title screen makes the exit call, and Play shows an interstitial before the
    /// first item page appears.
    /// </summary>
    [Fact]
    public void TitleScreen()
    {
        Assert.True(Said("android: currentActivity.checkStartFromGameCenter()"));
        Assert.True(Said("android: currentActivity.showCustomNativeInterAd()"));
        Assert.Null(Find("MoreGames"));
        Assert.Null(Find("LicenseButton"));
        Assert.Null(Find("PolicyText"));
        Run("click Policy");
        Assert.True(Said("android: com.alvera.utils.game.VIVOGameUtil.showPrompt(currentActivity)"));
        UnityEngine.Object.FindObjectOfType<StartUI>().LicenseButton.onClick.Invoke();
        Assert.NotNull(Find("LicensePopup"));
        Run("key Escape");
        Assert.True(Said("VIVOGameUtil.vivoExit(currentActivity)"));
        Run("click Play");
        Assert.True(Said("ad: interstitial"));
        Assert.NotNull(Find("Page1"));
    }

    /// <summary>
    /// Page1 holds twelve items (0 to 11) and Page2 begins with Item_12. Right slides both pages
    /// 800 units to the left within half a second and hides the Right arrow; Left slides them back
    /// to 0 and 800.
    /// </summary>
    [Fact]
    public void ItemSelection()
    {
        Run("click Play");
        var page1 = Find("Page1").transform;
        var page2 = Find("Page2").transform;
        Assert.Equal(12, page1.childCount);
        Assert.Equal("Item_12(Clone)", page2.GetChild(0).name);
        Run("click Right", "wait 0.5");
        Assert.Equal(-800, page1.localPosition.x, 2);
        Assert.Equal(0, page2.localPosition.x, 2);
        Assert.Null(Find("Right"));
        Run("click Left", "wait 0.5");
        Assert.Equal(0, page1.localPosition.x, 2);
        Assert.Equal(800, page2.localPosition.x, 2);
        // The score label picks up a new GlobalStats.Scores value within a tenth of a second, with
        // no click needed.
        GlobalStats.Scores = 7;
        Run("wait 0.1");
        Assert.Equal("7", Text("Scores"));

        // Item_03 is tinted a fifth of the way toward gray, so its red is 1 + (0.5 − 1) × 0.2 =
        // 0.9, and no full-screen ad call is logged. After the first Escape no popup is showing,
        // and the second Escape returns to the title screen.
        Run("click Item_03");
        Assert.Equal(Color.Lerp(Color.white, Color.gray, 0.2f).r, Find<Image>("Item_03").color.r);
        Assert.False(Said("showProbFullScreenAd"));
        Run("key Escape");
        Assert.Null(Popup);
        Run("key Escape");
        Assert.NotNull(Find("Play"));
        Run("click Play", "click Back");
        Assert.NotNull(Find("Play"));
        // Item_20 logs the full-screen ad call, sets Game.itemIndex to 20 and shows the Drink_20
        // object.
        Run("click Play", "click Item_20");
        Assert.True(Said("android: com.godlu.utils.game.VIVOGameUtil.showProbFullScreenAd(currentActivity)"));
        Assert.Equal(20, Game.itemIndex);
        Assert.NotNull(Find("Drink_20"));
    }

    /// <summary>
    /// A video-locked item asks for an ad. The send command delivers ShowUnityAd with UnlockItem,
    /// which writes ItemLock_4 as 0; the default of 1 in GetInt shows that the key was really
    /// written. The lock overlay (child 0) is hidden and stays hidden after leaving and re-entering
    /// the item screen.
    /// </summary>
    [Fact]
    public void UnlockByVideo()
    {
        Run("click Play", "click Item_04");
        Assert.Equal(Prompt("ShowAdDesc"), Popup);
        Run("click Confirm");
        Assert.True(Said("android: currentActivity.showUnlockVideoAd()"));
        Run("send ShowUnityAd UnlockItem");
        Assert.Equal(0, PlayerPrefs.GetInt("ItemLock_4", 1));
        Assert.False(Locked("Item_04"));
        Run("click Back", "click Play");
        Assert.False(Locked("Item_04"));
        Run("click Item_04");
        Assert.NotNull(Find("Drink_04"));
    }

    /// <summary>
    /// Starting from 60 points, Item_15 costs 50 and leaves 10. Item_16 then shows the not-enough
    /// prompt, whose Confirm starts a coins video and leaves the score unchanged.
    /// </summary>
    [Fact]
    public void BuyWithPoints()
    {
        GlobalStats.Scores = 60;
        Run("click Play", "click Item_15");
        Assert.Equal(Prompt("selector_buy"), Popup);
        Run("click Confirm");
        Assert.Equal(10, GlobalStats.Scores);
        Assert.Equal(0, PlayerPrefs.GetInt("ItemLock_15", 1));
        Assert.False(Locked("Item_15"));
        Run("click Item_16");
        Assert.Equal(Prompt("main_need"), Popup);
        Run("click Confirm");
        Assert.True(Said("android: currentActivity.showAddCoinsVideoAd()"));
        Assert.Equal(10, GlobalStats.Scores);
    }

    /// <summary>
    /// The coins button's video adds 50 points once the AddCoins message arrives, and the coins
    /// sound is played.
    /// </summary>
    [Fact]
    public void CoinsByVideo()
    {
        Play(1);
        Run("click Coins");
        Assert.Equal(Prompt("main_add"), Popup);
        Run("click Confirm");
        Assert.True(Said("android: currentActivity.showAddCoinsVideoAd()"));
        var before = GlobalStats.Scores;
        Run("send ShowUnityAd AddCoins");
        Assert.Equal(before + 50, GlobalStats.Scores);
        Assert.True(Said("sound: coins"));
    }

    /// <summary>
    /// Music is switched on first so the last check can show that leaving the game stops the idle
    /// loop. The camera size is 25 / (10 × 1080 / 1920) = 25 / 5.625 ≈ 4.444, and the camera sits
    /// at that size − 5 ≈ −0.556 on y. The shake hint is absent at first and shows after waiting,
    /// tipping and six more seconds, and its alpha keeps changing after that.
    /// </summary>
    [Fact]
    public void GameScreen()
    {
        Run("click Music");
        Play(1);
        Assert.Equal(5f * 5f / (10f * 1080 / 1920), Camera.main.orthographicSize, 3);
        Assert.Equal(Camera.main.orthographicSize - 5, Camera.main.transform.position.y, 3);
        Assert.Null(Find("Background"));
        Assert.NotNull(Find("Drink_01"));
        GlobalStats.Scores = 12;
        Run("wait 0.1");
        Assert.Equal("12", Text("Scores"));
        Assert.Null(Find("ShakeText"));
        Run("wait 2.5", "tilt 1 0", "wait 6");
        Assert.Equal("摇一摇！", Text("ShakeText"));
        var alpha = Find<Text>("ShakeText").color.a;
        Run("wait 0.3");
        Assert.NotEqual(alpha, Find<Text>("ShakeText").color.a);
        Run("click Back");
        Assert.NotNull(Find("Play"));
        Assert.False(SoundController.Instance.src.GetElementAtName("idle").isPlaying);
    }

    /// <summary>
    /// Tipping sideways turns the glass to about 270° and pours with a sound; once it is empty it
    /// pays 3 points, and standing it upright again pays nothing more. A shake (tilt 0 3) followed
    /// by upright plays the pour-in sound and refills it. With mute on, the pour is still logged,
    /// with a muted mark.
    /// </summary>
    [Fact]
    public void DrinkPoursAndRefills()
    {
        Play(1);
        var drink = UnityEngine.Object.FindObjectOfType<Drink>();
        Run("wait 2.5");
        Assert.InRange(drink.relativeSpace, 0.78f, 0.85f);
        var scores = GlobalStats.Scores;
        Run("tilt 1 0", "wait 1");
        Assert.InRange(drink.transform.rotation.eulerAngles.z, 265, 275);
        Assert.True(drink.relativeSpace < 0.7f);
        Assert.True(Said("sound: pour_out"));
        Run("wait 5");
        Assert.True(drink.isEmpty);
        Assert.Equal(scores + 3, GlobalStats.Scores);
        Run("tilt 0 -1", "wait 2");
        Assert.Equal(scores + 3, GlobalStats.Scores);
        // Cleared so the pour-in check cannot match a line from the first fill.
        Engine.Output.Clear();
        Run("tilt 0 3", "tilt 0 -1");
        Assert.True(Said("sound: pour_in"));
        Run("wait 1");
        Assert.False(drink.isEmpty);
        SoundController.Instance.isMute = true;
        Run("tilt 1 0", "wait 1");
        Assert.True(Said("sound: pour_out (muted)"));
    }

    /// <summary>
    /// Item 0 starts with an Ice piece that drops in and scores 1 point within two seconds. A fruit
    /// from the panel then scores a second point, and its ReturnList entry compares equal to null
    /// because destroyed objects do.
    /// </summary>
    [Fact]
    public void Pieces()
    {
        Play(0);
        Run("wait 0.1");
        Assert.NotNull(Find("Ice"));
        Run("wait 2");
        Assert.Null(Find("Ice"));
        Assert.Equal(1, GlobalStats.Scores);
        Run("click FruitsTab", "click fruit3");
        Assert.Single(GameUI.Instance.ReturnList);
        Run("wait 2");
        Assert.All(GameUI.Instance.ReturnList, piece => Assert.True(piece == null));
        Assert.Equal(2, GlobalStats.Scores);

        // With gravity off the new fruit piece stays where it is. The loop steps frame by frame so
        // the score is read the moment the glass is empty.
        Run("click fruit3");
        var thing = GameUI.Instance.ReturnList.Last().GetComponent<Thing>();
        thing.GetComponent<Rigidbody2D>().gravityScale = 0;
        var drink = UnityEngine.Object.FindObjectOfType<Drink>();
        Run("tilt 1 0");
        while (!drink.isEmpty) Engine.Step();
        // A piece was in the glass while it filled, so emptying it scores 1, not 3.
        Assert.Equal(3, GlobalStats.Scores);
        // The piece's scoresAdded is 1 after 2.5 s and 0 a second later. Standing the glass
        // upright and pressing F sets it back to 1, brings Ice back and plays things_in; the log
        // is cleared first so that sound is a new one.
        Run("wait 2.5");
        Assert.Equal(1, thing.scoresAdded);
        Run("wait 1");
        Assert.Equal(0, thing.scoresAdded);
        Engine.Output.Clear();
        Run("tilt 0 -1", "wait 1", "key F");
        Assert.Equal(1, thing.scoresAdded);
        Assert.NotNull(Find("Ice"));
        Assert.True(Said("sound: things_in"));
    }

    /// <summary>
    /// Two still fruit pieces without gravity get the same push. Swiping up sets their vertical
    /// speed to 51. Swiping left gives a horizontal speed between −34.9 and −17.8, with 17 upward.
    /// </summary>
    [Fact]
    public void SwipePushesPieces()
    {
        Play(1);
        Run("click FruitsTab", "click fruit3", "click fruit3");
        var bodies = GameUI.Instance.ReturnList.Select(g => g.GetComponent<Rigidbody2D>()).ToList();
        foreach (var body in bodies)
        {
            body.gravityScale = 0;
            body.velocity = new Vector2(0, 0);
        }
        Run("swipe up");
        Assert.All(bodies, b => Assert.Equal(51, b.velocity.y, 3));
        foreach (var body in bodies) body.velocity = new Vector2(0, 0);
        Run("swipe left");
        Assert.All(bodies, b => Assert.InRange(b.velocity.x, -34.9f, -17.8f));
        Assert.All(bodies, b => Assert.Equal(17, b.velocity.y, 3));
    }

    /// <summary>
    /// The fruit panel has 21 buttons spread over five lists, and there are five topping groups.
    /// Fruit04 is free and its piece scores 1. Buying the locked Fruit02 at 100 points costs 25 and
    /// saves its unlock under the clone's name.
    /// </summary>
    [Fact]
    public void FruitPanel()
    {
        Play(1);
        Run("wait 2.5", "click FruitsTab");
        Assert.Equal(21, Find("FruitList").GetComponentsInChildren<InstFruitButton>().Length);
        Assert.Equal(5, Find("FruitList").transform.childCount);
        Assert.Equal(5, Find("Toppings").transform.childCount);
        Run("click Fruit04");
        Assert.Equal(1, GameUI.Instance.ReturnList.Last().GetComponent<Thing>().scoresAdded);
        Assert.True(Said("sound: coktail_splash"));

        GlobalStats.Scores = 100;
        Run("click Fruit02");
        Assert.Equal(Prompt("game_bay_m"), Popup);
        Run("click Confirm");
        Assert.Equal(75, GlobalStats.Scores);
        Assert.Equal("False", PlayerPrefs.GetString("Fruit02(Clone)_itsfruitCall"));
        Assert.False(Locked("Fruit02"));
        // Bought while locked, so its pieces score in mode two: one more than its stock scores.
        Run("click Fruit02");
        Assert.Equal(2, GameUI.Instance.ReturnList.Last().GetComponent<Thing>().scoresAdded);

        // Fruit03 needs more than 10 points. The two earlier pieces plus ten more Fruit04 clicks
        // make twelve tries, yet the list holds eleven and the error toast is logged, so the last
        // try is refused.
        GlobalStats.Scores = 10;
        Run("click Fruit03");
        Assert.Equal(Prompt("main_need"), Popup);
        Run("click Close");
        Run(Enumerable.Repeat("click Fruit04", 10).ToArray());
        Assert.True(Said("ShowToast(" + Prompt("errFruits") + ", True)"));
        Assert.Equal(11, GameUI.Instance.ReturnList.Count);
    }

    /// <summary>
    /// The glass tab shows six glass rows and four sticker rows holding sixteen buttons in all;
    /// glass 1 is shown and its choice is marked by child 2.
    /// </summary>
    [Fact]
    public void GlassesAndStickers()
    {
        Play(1);
        Run("click GlassesTab");
        var shown = Find<Image>("GlassImage");
        Assert.Equal(6, Find("Glasses").transform.childCount);
        Assert.Equal(4, Find("Stickers").transform.childCount);
        Assert.Equal(16, Find("Stickers").GetComponentsInChildren<sticker_button>().Length);
        Assert.Equal("glass_shown_1", shown.sprite.name);
        Assert.True(Find("GlassChoice").transform.GetChild(2).gameObject.activeSelf);

        // Sticker 1 adds one animated child to the glass, and sampling every 0.7 s for 7 s sees
        // exactly its two frames. Sticker 2 replaces it and unmarks sticker 1; clicking sticker 2
        // again removes it. Picking the shown glass 1 again clears both the sprite and the
        // sticker, after which choosing a sticker is refused with a toast.
        Run("click StickerChoice 1");
        Assert.Equal(1, shown.transform.childCount);
        Assert.True(Find("StickerChoice", 1).transform.GetChild(2).gameObject.activeSelf);
        var seen = new HashSet<string>();
        for (var i = 0; i < 10; i++)
        {
            Run("wait 0.7");
            seen.Add(shown.transform.GetChild(0).GetComponent<Image>().sprite.name);
        }
        Assert.Equal(new HashSet<string> { "sticker_1a", "sticker_1b" }, seen);
        Run("click StickerChoice 2");
        Assert.Equal(1, shown.transform.childCount);
        Assert.False(Find("StickerChoice", 1).transform.GetChild(2).gameObject.activeSelf);
        Run("click StickerChoice 2");
        Assert.Equal(0, shown.transform.childCount);
        Run("click StickerChoice 1", "click GlassChoice 1");
        Assert.Null(shown.sprite);
        Assert.Equal(0, shown.transform.childCount);
        Run("click StickerChoice 1");
        Assert.True(Said("ShowToast(" + Prompt("stickerErr") + ", True)"));

        // Prices traced: glass 3 costs 30 (40 → 10) and glass 4 costs more than 10. Sticker 3
        // costs 20 (20 → 0) and is saved as False under sticker_3_itsglassCall.
        GlobalStats.Scores = 40;
        Run("click GlassChoice 3");
        Assert.Equal(Prompt("glass_h"), Popup);
        Run("click Confirm");
        Assert.Equal(10, GlobalStats.Scores);
        Assert.False(Locked("GlassChoice", 3));
        Run("click GlassChoice 4");
        Assert.Equal(Prompt("main_need"), Popup);
        GlobalStats.Scores = 20;
        Run("click Close", "click StickerChoice 3");
        Assert.Equal(Prompt("stick_s"), Popup);
        Run("click Confirm");
        Assert.Equal(0, GlobalStats.Scores);
        Assert.Equal("False", PlayerPrefs.GetString("sticker_3_itsglassCall"));
        Assert.False(Locked("StickerChoice", 3));
    }

    /// <summary>
    /// The glass list has seven children with the first glass icon at index 2, and its height is 6
    /// × 80.55 + 20 = 503.3. Entry 2 shows glass_1 at full alpha and logs an interstitial call;
    /// ClearGlass removes the sprite and makes the image transparent.
    /// </summary>
    [Fact]
    public void GlassList()
    {
        Play(1);
        Run("click GlassListButton");
        var content = Find("GlassListContent").transform;
        Assert.Equal(7, content.childCount);
        Assert.Equal("glass_icon_1", content.GetChild(2).GetComponent<Image>().sprite.name);
        Assert.Equal(6 * 80.55f + 20, Find<RectTransform>("GlassList").sizeDelta.y, 2);
        Run("click GlassEntry 2");
        var glass = Find<Image>("GlassSprite");
        Assert.Equal("glass_1", glass.sprite.name);
        Assert.Equal(1, glass.color.a);
        Assert.True(Said("android: com.alvera.utils.game.VIVOGameUtil.showProbInterAd(currentActivity)"));
        Run("click ClearGlass");
        Assert.Null(glass.sprite);
        Assert.Equal(0, glass.color.a);
    }

    /// <summary>
    /// Highlight pulses while no panel has been opened. Each tab opens its own panel, closes the
    /// other and switches to its _open sprite, and a second click on the open tab closes it. Once a
    /// tab has been used the highlight stays gone, even in a new game.
    /// </summary>
    [Fact]
    public void PanelSwitch()
    {
        Play(1);
        var highlight = Find<Image>("Highlight");
        var alpha = highlight.color.a;
        Run("wait 0.3");
        Assert.NotEqual(alpha, highlight.color.a);
        Run("click FruitsTab");
        Assert.NotNull(Find("FruitPanel"));
        Assert.Null(Find("GlassPanel"));
        Assert.Equal("fruits_tab_open", Find<Image>("FruitsTab").sprite.name);
        Run("click GlassesTab");
        Assert.Null(Find("FruitPanel"));
        Assert.NotNull(Find("GlassPanel"));
        Assert.Equal("glasses_tab_open", Find<Image>("GlassesTab").sprite.name);
        Assert.Null(Find("Highlight"));
        Run("click GlassesTab");
        Assert.Null(Find("GlassPanel"));
        Assert.Equal("glasses_tab", Find<Image>("GlassesTab").sprite.name);
        Run("click Back");
        Play(1);
        Assert.Null(Find("Highlight"));
    }

    /// <summary>
    /// Each popupType opens with the localized text keyed by the enum's own name, never the
    /// missing-key text, and Close hides it. The license popup closes with its own LicenseClose
    /// button after a short wait.
    /// </summary>
    [Fact]
    public void Popups()
    {
        foreach (popupType type in Enum.GetValues(typeof(popupType)))
        {
            popupInitText.Instance.Init(type);
            Assert.Equal(Prompt(type.ToString()), Popup);
            Assert.NotEqual("parse error", Popup);
            Run("click Close");
            Assert.Null(Popup);
        }
        UnityEngine.Object.FindObjectOfType<StartUI>().LicenseButton.onClick.Invoke();
        Run("wait 0.1", "click LicenseClose");
        Assert.Null(Find("LicensePopup"));
    }

    /// <summary>
    /// Music toggles the looping idle clip and its icon. Mute is saved as the string True, and a
    /// muted Play is still logged, with a muted mark. PlayClick leaves an active SoundPlayer object
    /// and logs the click sound.
    /// </summary>
    [Fact]
    public void Sound()
    {
        var idle = SoundController.Instance.src.GetElementAtName("idle");
        Run("click Music");
        Assert.True(idle.isPlaying && idle.loop);
        Assert.Equal("music_on", Find<Image>("Music").sprite.name);
        Run("click Music");
        Assert.False(idle.isPlaying);
        Assert.Equal("music_off", Find<Image>("Music").sprite.name);
        SoundController.Instance.isMute = true;
        Assert.Equal("True", PlayerPrefs.GetString("mute_sound"));
        Engine.Output.Clear();
        SoundController.Instance.Play("coins");
        Assert.True(Said("sound: coins (muted)"));
        SoundController.Instance.Stop("coins");
        Assert.False(SoundController.Instance.src.GetElementAtName("coins").isPlaying);
        SoundPlayer.PlayClick();
        Assert.NotNull(Find("SoundPlayer"));
        Assert.True(Said("sound: click"));
    }

    /// <summary>
    /// With camera permission denied, the back-camera button logs the denial and shows nothing. On
    /// the next click it shows the back camera's texture at 1280 / 720 ≈ 1.778 aspect, turned 270°.
    /// </summary>
    [Fact]
    public void CameraFeed()
    {
        Play(1);
        Run("permission deny", "click CameraBackButton", "wait 0.1");
        Assert.True(Said("permission: CAMERA denied"));
        Assert.Null(Find("CameraBack"));
        Run("click CameraBackButton", "wait 0.1");
        var back = Find("CameraBack");
        Assert.Equal("Back Camera", back.GetComponent<RawImage>().texture.name);
        Assert.Equal(1280f / 720, back.GetComponent<AspectRatioFitter>().aspectRatio, 3);
        Assert.Equal(270, back.transform.localEulerAngles.z, 1);

        // A second back-facing device is listed only for the CameraButton click, and the list is
        // restored before the checks. Exactly one camera line ending in on is logged, so only one
        // device is started, and stopping clears the view's texture.
        var phone = WebCamTexture.devices;
        WebCamTexture.devices = phone.Append(new WebCamDevice { name = "Back Wide Camera" }).ToArray();
        var before = Engine.Output.Count;
        Run("click CameraButton", "wait 0.1");
        WebCamTexture.devices = phone;
        Assert.Single(Engine.Output.Skip(before), line => line.StartsWith("camera:") && line.EndsWith(" on"));
        Assert.Equal("camera_stop", Find<Image>("CameraButton").sprite.name);
        Assert.NotNull(Find<RawImage>("CameraView").texture);
        Run("click CameraButton", "wait 0.1");
        Assert.Equal("camera_play", Find<Image>("CameraButton").sprite.name);
        Assert.Null(Find<RawImage>("CameraView").texture);

        // Photo then Snap logs the plugin's OpenCamera call and an interstitial call.
        Run("click Photo", "click Snap");
        Assert.True(Said("android: ozgurgorgulu.unitydeviceinfoplugin.Native.OpenCamera()"));
        Assert.True(Said("android: com.godlu.utils.game.VIVOGameUtil.showProbInterAd(currentActivity)"));
    }

    /// <summary>
    /// Each of the four buttons logs its native call with fixed arguments; the toast uses the
    /// localized shake text with a False flag.
    /// </summary>
    [Fact]
    public void NativeFeatures()
    {
        Play(1);
        Run("click Share", "click Alert", "click Notify", "click Toast");
        Assert.True(Said("Native.Share(This is shared text., Example share intent)"));
        Assert.True(Said("Native.ShowAlertDialog(This is alert dialog title., Sample message, Dismiss, True)"));
        Assert.True(Said("Native.SendNotification(Notification title, Notification content)"));
        Assert.True(Said("Native.ShowToast(" + Prompt("shake") + ", False)"));
    }

    /// <summary>
    /// Going to the game and back shows the interstitial twice, and a single AdmobController
    /// remains after returning to the title screen.
    /// </summary>
    [Fact]
    public void InterstitialOnSceneChange()
    {
        Run("click Play", "click Back");
        Assert.Equal(2, Engine.Output.Count(l => l == "ad: interstitial interstitial-unit shown"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdmobController>());
    }

    /// <summary>
    /// An unknown key gives the key itself from LanguageController but parse error from
    /// Localization. Ukrainian maps to Russian in Localization yet leaves LanguageController in
    /// English; choosing Russian switches both, so the title and the shake text come out in
    /// Russian.
    /// </summary>
    [Fact]
    public void Texts()
    {
        Assert.Equal("Oops..", LanguageController.GetString("ios_alert_title_oops"));
        Assert.Equal("no_such_code", LanguageController.GetString("no_such_code"));
        Assert.Equal("parse error", Localization.inst.GetString("no_such_key"));
        Run("lang Ukrainian");
        Assert.Equal(stringFormatLang.Russian, Localization.inst.GetLanguage());
        Assert.Equal("Oops..", LanguageController.GetString("ios_alert_title_oops"));
        Run("lang Russian");
        Assert.Equal("Ой..", LanguageController.GetString("ios_alert_title_oops"));
        Run("click Play", "wait 0.1");
        Assert.Equal("50", Find("Item_03").GetComponentsInChildren<Text>()[0].text);
        Run("click Back");
        Assert.Equal("Симулятор напитков", Text("Title"));
        Play(1);
        Assert.Equal("Потряси!", GameUI.Instance.shakeText.text);
    }

    /// <summary>
    /// Prices are listed for all eight coastType values, in enum order. Scores are stored as text,
    /// so a fraction such as 12.5 comes back whole. A glass locked at start stays locked when
    /// StartLOCKED is cleared later, until isLock itself is set. Glass 4 saved as locked is
    /// unlocked again by a round of play. Day reads 2 before it is set, and LoadBool writes its key
    /// when it is missing.
    /// </summary>
    [Fact]
    public void PricesAndSavedValues()
    {
        Assert.Equal(new double[] { 50, 20, 25, 30, 20, 25, 30, 0 }, Enum.GetValues<coastType>().Select(GlobalStats.GetPriceForType));
        GlobalStats.Scores = 12.5;
        Assert.Equal("12.5", PlayerPrefs.GetString("Scores"));
        Assert.Equal(12.5, GlobalStats.Scores);

        var glass = new Glasses { NumericKey = 9, StartLOCKED = true };
        Assert.True(glass.isLock);
        glass.StartLOCKED = false;
        Assert.True(glass.isLock);
        glass.isLock = false;
        Assert.Equal("False", PlayerPrefs.GetString("glass_9_itsglassCall"));
        Assert.False(new Stickers { NumericKey = 9, StartLOCKED = true }.isLock);

        PlayerPrefs.SetString("glass_4_itsglassCall", "True");
        Run("click Play", "click Back");
        Assert.Equal("False", PlayerPrefs.GetString("glass_4_itsglassCall"));

        Preferences.SoundEnabled = false;
        Assert.False(Preferences.SoundEnabled);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled", 1));
        Preferences.VibrationEnabled = true;
        Assert.Equal(1, PlayerPrefs.GetInt("VibrationEnabled", 0));

        Assert.Equal(2, Gamedate.inst.getInt("day"));
        Gamedate.inst.SetInt("day", 5);
        Assert.Equal(5, Gamedate.inst.getInt("day"));

        Assert.False(MyUtils.LoadBool("flag"));
        Assert.True(PlayerPrefs.HasKey("flag"));
        MyUtils.SaveBool("flag", true);
        Assert.True(MyUtils.LoadBool("flag"));
    }

    /// <summary>
    /// RandomElement gives null on an empty list. The color helpers take red 1 → 0.5 → 0.75 →
    /// 0.375: ToGray(0) gives gray, and the next two calls land halfway from the current red toward
    /// white and toward black. GetElementAtName finds a source by its clip's name even with a
    /// clipless source listed first, and GetNotPlaying passes over the playing source and gives
    /// null for an empty list.
    /// </summary>
    [Fact]
    public void MyUtilsHelpers()
    {
        Assert.Null(new List<string>().RandomElement());
        Assert.Equal("only", new List<string> { "only" }.RandomElement());

        var image = new GameObject("image", typeof(Image)).GetComponent<Image>();
        image.ToGray(0);
        Assert.Equal(0.5f, image.color.r);
        image.ToWhite(0.5f);
        Assert.Equal(0.75f, image.color.r);
        image.ToColor(new Color(0, 0, 0), 0.5f);
        Assert.Equal(0.375f, image.color.r);

        var go = new GameObject("sources");
        var named = go.AddComponent<AudioSource>();
        named.clip = AudioClip.Create("beep", 44100, 1, 44100, false);
        var empty = go.AddComponent<AudioSource>();
        var sources = new List<AudioSource> { empty, named };
        Assert.Same(named, sources.GetElementAtName("beep"));
        Assert.Null(sources.GetElementAtName("boop"));
        Assert.Same(empty, sources.GetEmptySrc());
        named.Play();
        Assert.Same(empty, sources.GetNotPlaying());
        Assert.Null(new List<AudioSource>().GetNotPlaying());
    }

    /// <summary>
    /// getChildGameObject finds an inactive grandchild by name, and getParentGameObject(leaf, 1)
    /// returns root, two levels up. moveInHierarchy(-1) moves second from index 1 to 0.
    /// </summary>
    [Fact]
    public void SFunHelpers()
    {
        var root = new GameObject("root", typeof(RectTransform));
        var child = new GameObject("child", typeof(RectTransform));
        child.transform.SetParent(root.transform);
        var leaf = new GameObject("leaf");
        leaf.transform.SetParent(child.transform);
        leaf.SetActive(false);
        Assert.Same(leaf, SFun.getChildGameObject(root, "leaf"));
        Assert.Null(SFun.getChildGameObject(root, "none"));
        Assert.Same(root, SFun.getParentGameObject(leaf, 1));
        var second = new GameObject("second");
        second.transform.SetParent(root.transform);
        SFun.moveInHierarchy(-1, second);
        Assert.Equal(0, second.transform.GetSiblingIndex());

        root.GetComponent<RectTransform>().anchorMin = new Vector2(0.25f, 0);
        root.GetComponent<RectTransform>().anchorMax = new Vector2(0.75f, 0.5f);
        child.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
        child.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        // Sizes follow the anchor spans: the root spans half the width, which gives 540 here, and
        // half the height, which gives 960. The child spans half of the root's 540 and all of its
        // 960, giving 270 by 960.
        Assert.Equal(540, SFun.getSizeGameObject(root).x);
        Assert.Equal(new Vector2(270, 960).ToString(), SFun.getSizeGameObjectChild(root, child).ToString());

        // HexToColor needs eight hex digits including alpha; six digits throw
        // ArgumentOutOfRangeException.
        Assert.Equal("FF8000", SFun.ColorToHex(new Color32(255, 128, 0, 255)));
        Color32 parsed = SFun.HexToColor("FF800040");
        Assert.Equal(new byte[] { 255, 128, 0, 64 }, new[] { parsed.r, parsed.g, parsed.b, parsed.a });
        Assert.Throws<ArgumentOutOfRangeException>(() => SFun.HexToColor("FF8000"));
        Assert.Equal("en", SFun.systemLangShort());

        // The 4 × 2 texture holds red i/8 at pixel i, row by row, so the sprite rect at x 2 to 3
        // and y 0 to 1 picks pixels 2, 3, 6 and 7. A sprite covering the whole texture gives back
        // that texture itself.
        var texture = new Texture2D(4, 2);
        texture.SetPixels(Enumerable.Range(0, 8).Select(i => new Color(i / 8f, 0, 0)).ToArray());
        var part = SFun.textureFromSprite(Sprite.Create(texture, new Rect(2, 0, 2, 2), new Vector2(0.5f, 0.5f)));
        Assert.Equal(new[] { 2 / 8f, 3 / 8f, 6 / 8f, 7 / 8f }, part.GetPixels(0, 0, 2, 2).Select(c => c.r));
        Assert.Same(texture, SFun.textureFromSprite(Sprite.Create(texture, new Rect(0, 0, 4, 2), new Vector2(0.5f, 0.5f))));

        // The saved file is checked as a PNG: the signature first, then the IHDR width 4 and
        // height 2 as big-endian integers in bytes 16 to 23.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        SFun.SaveTextureToFile(texture, "shot");
        var png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "shot.png"));
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        Assert.Equal(new byte[] { 0, 0, 0, 4, 0, 0, 0, 2 }, png.Skip(16).Take(8));

        // LoadTerrain(terrain, 1) gives layer 1 full weight. With one texel at 0.6 on layer 1 and
        // 0.4 on layer 2, UpdateTerrainTexture(terrain, 2, 1) sets layer 2 to 0 and leaves layer 1
        // at 0.6.
        var terrain = new TerrainData { alphamapResolution = 2, alphamapLayers = 3 };
        SFun.LoadTerrain(terrain, 1);
        Assert.Equal(new[] { 0f, 1f, 0f }, Enumerable.Range(0, 3).Select(l => terrain.GetAlphamaps(1, 1, 1, 1)[0, 0, l]));
        var weights = terrain.GetAlphamaps(0, 0, 2, 2);
        weights[0, 0, 2] = 0.4f;
        weights[0, 0, 1] = 0.6f;
        terrain.SetAlphamaps(0, 0, weights);
        SFun.UpdateTerrainTexture(terrain, 2, 1);
        Assert.Equal(new[] { 0f, 0.6f, 0f }, Enumerable.Range(0, 3).Select(l => terrain.GetAlphamaps(0, 0, 1, 1)[0, 0, l]));
    }

    /// <summary>
    /// Runs the connectivity coroutine on a live behaviour and steps up to 1,500 frames, sleeping
    /// 10 ms after each (about 15 s), until an answer arrives. The extra half second lets any
    /// second callback land, so a duplicate answer would show in the returned array.
    /// </summary>
    static bool[] CheckInternet()
    {
        var answers = new List<bool>();
        SoundController.Instance.StartCoroutine(SFun.checkInternetConnection(answers.Add));
        for (var i = 0; i < 1500 && answers.Count == 0; i++)
        {
            Engine.Step();
            Thread.Sleep(10);
        }
        Run("wait 0.5");
        return answers.ToArray();
    }

    [Fact]
    public void InternetCheck()
    {
        // The phone's requests go through a proxy on this machine that answers once, then closes.
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        var answered = Task.Run(() =>
        {
            using var client = proxy.AcceptTcpClient();
            var stream = client.GetStream();
            stream.Read(new byte[4096]);
            stream.Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8);
        });
        WWW.proxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
        Assert.Equal(new[] { true }, CheckInternet());
        answered.Wait();
        proxy.Stop();
        Assert.Equal(new[] { false }, CheckInternet());
    }

    /// <summary>
    /// Over 100 frames the drink line's sprite runs through its three frames and wraps back to the
    /// first one; only changes of sprite are recorded.
    /// </summary>
    [Fact]
    public void Animations()
    {
        Play(1);
        var line = Find<SpriteRenderer>("DrinkLine");
        var shown = new List<string> { line.sprite.name };
        for (var i = 0; i < 100; i++)
        {
            Engine.Step();
            if (line.sprite.name != shown.Last()) shown.Add(line.sprite.name);
        }
        Assert.Equal(new[] { "drink_line_0", "drink_line_1", "drink_line_2", "drink_line_0" }, shown);
    }
}
