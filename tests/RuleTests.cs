/*
 * Checks game rules through helpers inherited from GameTest: each test sets up state (saved prefs,
 * scores, a popup or a started level), drives the game by scripted commands or direct calls, then
 * asserts on scene objects, the score, the shown popup or the sounds heard. Several tests read or
 * set private Drink members by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GlobalStatsLib;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, case by case.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void SelectTilesAreLockedByIndexUntilSavedUnlocked()
    {
        // Index 9 is missing from the expected locked list below, so a saved ItemLock_9 of 0 must
        // leave that tile unlocked.
        PlayerPrefs.SetInt("ItemLock_9", 0);
        Run("click Play");
        // Tile names pad the index to two digits, so index 3 is looked up as Item_03.
        var locked = Enumerable.Range(0, Scenes.ItemCount).Where(i => Locked("Item_" + i.ToString("D2")));
        Assert.Equal(new[] { 3, 4, 5, 10, 11, 15, 16, 17, 21, 22, 23 }, locked);
    }

    [Theory]
    [InlineData(0, 4, 6, 3, 10)]
    [InlineData(2, 16, 21, 5, 15)]
    public void RecipeTypeDrawsDistinctFruitsAndStickers(int item, int fewest, int most, int toppings, int stickers)
    {
        Play(item);
        Run("click FruitsTab");
        var fruits = Find("FruitList").GetComponentsInChildren<InstFruitButton>().Select(f => f.name).ToList();
        Assert.InRange(fruits.Count, fewest, most);
        Assert.Equal(fruits.Count, fruits.Distinct().Count());
        // Fruit buttons sit in rows of five, and (count + 4) / 5 rounds up: 7 fruits need 2 rows.
        Assert.Equal((fruits.Count + 4) / 5, Find("FruitList").transform.childCount);
        // Panel height steps by fruit count: up to 5 gives 310, up to 10 gives 420, more gives
        // 100, so 12 fruits give 100.
        Assert.Equal(fruits.Count <= 5 ? 310 : fruits.Count <= 10 ? 420 : 100, Find<RectTransform>("FruitPanel").sizeDelta.y);
        var tops = Find("Toppings").GetComponentsInChildren<InstFruitButton>().Select(f => f.name).ToList();
        Assert.Equal(toppings, tops.Distinct().Count());
        // Every recipe's toppings must include the fruit3 clone.
        Assert.Contains("fruit3(Clone)", tops);
        Run("click GlassesTab");
        Assert.Equal(stickers, Find("Stickers").GetComponentsInChildren<sticker_button>().Length);
        // With 10 stickers (first data row) the panel is 560 high; with 15 (second row) it is 100.
        Assert.Equal(stickers <= 11 ? 560 : 100, Find<RectTransform>("GlassPanel").sizeDelta.y);
    }

    /// <summary>
    /// Clips the polygon to the part at or below level, adding the crossing point on each edge that
    /// crosses it, then takes the shoelace area in x and y. A unit square cut at 0.5 keeps (0,0),
    /// (1,0), (1,0.5), (0,0.5), giving area 0.5.
    /// </summary>
    static float AreaBelow(Vector3[] ring, float level)
    {
        var kept = new List<Vector3>();
        for (var i = 0; i < ring.Length; i++)
        {
            Vector3 a = ring[i], b = ring[(i + 1) % ring.Length];
            if (a.y <= level) kept.Add(a);
            if (a.y <= level != b.y <= level) kept.Add(Vector3.Lerp(a, b, (level - a.y) / (b.y - a.y)));
        }
        var area = 0f;
        for (var i = 0; i < kept.Count; i++)
        {
            Vector3 a = kept[i], b = kept[(i + 1) % kept.Count];
            area += a.x * b.y - b.x * a.y;
        }
        return Math.Abs(area) / 2;
    }

    // The bottom triangle, the middle band and the top triangle of a tilted glass.
    [Theory]
    [InlineData(0.02f)]
    [InlineData(0.5f)]
    [InlineData(0.98f)]
    public void WaterlineKeepsTheLiquidArea(float fill)
    {
        Play(1);
        Run("wait 0.1");
        var drink = UnityEngine.Object.FindObjectOfType<Drink>();
        drink.transform.rotation = Quaternion.Euler(0, 0, 20);
        // Corners go round the glass in order so the clipped ring stays a simple polygon.
        var ring = new[] { "pointLeftBottom", "pointRightBottom", "pointRightTop", "pointLeftTop" }
            .Select(n => ((Transform)Field(drink, n)).position).ToArray();
        var space = fill * (float)Field(drink, "maxSpace");
        typeof(Drink).GetField("space", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(drink, space);
        // Recomputes the waterline at once from the planted space, without waiting for frames.
        typeof(Drink).GetMethod("UpdateLiquid", BindingFlags.Instance | BindingFlags.NonPublic, Type.EmptyTypes).Invoke(drink, null);
        // The tolerance is 0.2% of the target area.
        Assert.Equal(space, AreaBelow(ring, drink.waterline.position.y), space * 0.002f);
    }

    [Theory]
    [InlineData("1 0", true)]
    [InlineData("-1 0", true)]
    [InlineData("0.2 -1", false)]
    public void OnlyATiltPastTheRimPours(string tilt, bool pours)
    {
        Play(1);
        Run("wait 2.5", "tilt " + tilt, "wait 1");
        var drink = UnityEngine.Object.FindObjectOfType<Drink>();
        // A pour must bring the relative space below 0.7 and give a positive bandwidth; a tilt of
        // 0.2 -1 must do neither.
        Assert.Equal(pours, drink.relativeSpace < 0.7f);
        Assert.Equal(pours, (float)Field(drink, "bandwidth") > 0);
    }

    [Theory]
    [InlineData(popupType.selector_buy)]
    [InlineData(popupType.game_bay)]
    [InlineData(popupType.glass_m)]
    [InlineData(popupType.stick_h)]
    public void ConfirmWithoutItsItemKeepsThePopupAndTheCoins(popupType type)
    {
        GlobalStats.Scores = 100;
        popupInitText.Instance.Init(type);
        Run("click Confirm");
        Assert.Equal(Prompt(type.ToString()), Popup);
        // The score of 100 set above must be unchanged.
        Assert.Equal(100, GlobalStats.Scores);
    }

    [Fact]
    public void FruitDroppedIntoAnEmptyGlassSoundsByKind()
    {
        Play(1);
        // The tilt and five-second wait run before any fruit is added.
        Run("wait 2.5", "tilt 1 0", "wait 5", "click FruitsTab", "click fruit1");
        Assert.True(Said("sound: empty_ice"));
        Assert.False(Said("sound: coctail_empty"));
        Run("click Fruit04");
        Assert.True(Said("sound: coctail_empty"));
    }
}
