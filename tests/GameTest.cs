using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share one engine: each starts the game afresh at its title screen, plays it through
/// the example host's commands, and fails if a script threw on the way.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest() => Host.Boot();

    public void Dispose() => Assert.Empty(Engine.Errors);

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Assert.True(Host.Run(command), command);
    }

    /// <summary>From the title screen into the game with that item.</summary>
    protected static void Play(int item) => Run("click Play", "click Item_" + item.ToString("D2"));

    protected static GameObject Find(string name, int nth = 1) =>
        Engine.Objects.Where(g => g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)")).Skip(nth - 1).FirstOrDefault();

    protected static T Find<T>(string name, int nth = 1) => Find(name, nth).GetComponent<T>();

    protected static bool Said(string text) => Engine.Output.Any(line => line.Contains(text));

    protected static string Text(string name) => Find<Text>(name).text;

    protected static string Prompt(string key) => Localization.inst.GetString(key);

    /// <summary>The confirm popup's text while it is open, else null.</summary>
    protected static string Popup => popupInitText.Instance.bodyObject.activeSelf ? popupInitText.Instance.description.text : null;

    protected static bool Locked(string name, int nth = 1) => Find(name, nth).transform.GetChild(0).gameObject.activeSelf;

    protected static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
}
