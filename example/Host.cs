/*
 * The part of Unity and the phone that the example plays: it boots the game at the "Start" scene,
 * steps the frame loop, and turns typed commands into taps, keys, tilts, swipes, the Android
 * activity's messages, the phone's language and permission answers, and prints the screen.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const string Help = "commands: click NAME [N] | key Escape|F | tilt X Y | swipe up|down|left|right | wait SECONDS | send OBJECT METHOD | lang LANGUAGE | permission allow|deny | show | quit";

    /// <summary>
    /// Wait(2f / 60f) steps exactly two frames: t = 0 and t ≈ 0.0167 are below 2/60 − 0.001 ≈
    /// 0.0323, but t ≈ 0.0333 is not.
    /// </summary>
    public static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("Start");
        Wait(2f / 60f);
    }

    public static void Wait(float seconds)
    {
        // Steps whole 60 Hz frames, so Wait(0.5) steps 30 frames and a time of zero or less steps
        // none. The 0.001 slack keeps rounding in the summed steps from adding an extra frame.
        for (var t = 0f; t < seconds - 0.001f; t += 1f / 60f) Engine.Step();
    }

    /// <summary>
    /// The invariant culture parses "0.5" the same way under any system locale. Text that is not a
    /// number throws FormatException out of Run instead of making it return false.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Carries out one typed command; false when it is not understood.</summary>
    public static bool Run(string line)
    {
        // A blank line counts as understood and steps no frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "click" when words.Length > 1:
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                break;
            // Enum.TryParse is case-sensitive here, so "escape" fails the guard and falls through
            // to default.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Input.PressKey(key);
                break;
            case "tilt" when words.Length == 3:
                Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            // These cases return early. Swipe and wait step frames themselves, and the others only
            // set state or print, so they skip the two frames at the end.
            case "swipe" when words.Length == 2:
                Swipe(words[1]);
                return true;
            case "wait" when words.Length == 2:
                Wait(Number(words[1]));
                return true;
            case "send" when words.Length == 3:
                var target = GameObject.Find(words[1]);
                if (target == null) Console.WriteLine("no active object named " + words[1]);
                else target.SendMessage(words[2]);
                break;
            case "lang" when words.Length == 2 && Enum.TryParse(words[1], out SystemLanguage language):
                Application.systemLanguage = language;
                return true;
            case "permission" when words.Length == 2 && (words[1] == "allow" || words[1] == "deny"):
                UniAndroidPermission.allowNext = words[1] == "allow";
                return true;
            case "show":
                foreach (var root in Engine.Objects.Where(g => g.transform.parent == null)) Show(root.transform, "");
                return true;
            default:
                return false;
        }
        // One frame for the command to act, one for a scene it loads to start.
        Engine.Step();
        Engine.Step();
        return true;
    }

    /// <summary>As the event system does on a tap: pointer down, pointer up, then the button.</summary>
    static void Click(string name, int nth)
    {
        // The "(Clone)" suffix lets a prefab's name find its copies. Matches are counted in
        // Engine.Objects order, and an N of 0 or less makes Skip skip nothing, so it acts as 1.
        var target = Engine.Objects.Where(g => g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)")).Skip(nth - 1).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine("no active object named " + name);
            return;
        }
        // Every pointer-down handler runs, then every pointer-up handler, then the Button's
        // listeners. An object without a Button gets only the pointer calls.
        var data = new PointerEventData();
        foreach (var down in target.GetComponents<IPointerDownHandler>()) down.OnPointerDown(data);
        foreach (var up in target.GetComponents<IPointerUpHandler>()) up.OnPointerUp(data);
        target.GetComponent<Button>()?.onClick.Invoke();
    }

    static void Swipe(string direction)
    {
        // Any word other than up, down or left swipes right.
        var step = direction switch
        {
            "up" => new Vector3(0, 60, 0),
            "down" => new Vector3(0, -60, 0),
            "left" => new Vector3(-60, 0, 0),
            _ => new Vector3(60, 0, 0)
        };
        // The press starts at screen centre, and the finger moves 60 pixels after each of six
        // frames, 360 in all. The release then gets one more frame of its own.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.touching = true;
        for (var i = 0; i < 6; i++)
        {
            Engine.Step();
            Input.mousePosition += step;
        }
        Input.touching = false;
        Engine.Step();
    }

    static void Show(Transform t, string indent)
    {
        var go = t.gameObject;
        // An inactive object returns before its children are visited, so its whole subtree is left
        // out.
        if (!go.activeSelf) return;
        var line = indent + go.name;
        if (go.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
        if (go.GetComponent<Image>() is Image image && image.sprite != null) line += " [" + image.sprite.name + "]";
        if (go.GetComponent<RawImage>() is RawImage raw && raw.texture != null) line += " [" + raw.texture.name + "]";
        // A disabled sprite renderer adds nothing. An enabled one adds its sprite's name, its
        // world position and its z angle to one decimal.
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.enabled && sprite.sprite != null)
            line += " [" + sprite.sprite.name + "] at " + t.position + " angle " + t.rotation.eulerAngles.z.ToString("F1");
        Console.WriteLine(line);
        foreach (Transform child in t) Show(child, indent + "  ");
    }
}
