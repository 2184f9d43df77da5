/*
 * Serializable wrapper exposing a list of glass GameObjects for inspector setup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GlassButton {

    public List<GameObject> GlassButton_list; // масмсив стаканов
}
