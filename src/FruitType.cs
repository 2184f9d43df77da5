/*
 * Serializable data holder for the cocktail type assigned to a fruit.
 */
using UnityEngine;
using System;

[Serializable]
public class FruitType {
    // type fruit
    public GlobalStatsLib.coctailType thisTypeToStickers;
}
