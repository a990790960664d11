/*
 * Builds the Unity scenes by name, opens Main and runs the engine once, then treats each line from
 * standard input as a command for Commands.Run and writes what that command produced. Commands
 * points Engine.Log at a per-command buffer, so log lines and command replies come out together in
 * one block. Objects are addressed by slash paths through active children, and pointer commands
 * turn them into screen points. Look prints the active hierarchy with the text, sprite, colour and
 * state of each node.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: Android platform, the seven scenes, Main, then one command a line from stdin.
/// </summary>
public static class Program
{
    public static void RegisterScenes()
    {
        Engine.RegisterScene("Main", MainScene.Build);
        Engine.RegisterScene("List", ListScene.Build);
        Engine.RegisterScene("Game", GameScene.Build);
        Engine.RegisterScene("Tutorial", TutorialScene.Build);
        Engine.RegisterScene("JungleIntro", IntroScenes.BuildJungle);
        Engine.RegisterScene("IslandIntro", IntroScenes.BuildIsland);
        Engine.RegisterScene("SouthpoleIntro", IntroScenes.BuildSouthpole);
    }

    static void Main()
    {
        // Set before any scene is registered or built, so scene code that reads the platform sees
        // Android.
        Application.platform = RuntimePlatform.Android;
        RegisterScenes();
        SceneManager.LoadScene("Main");
        Engine.Run(1f);
        string line;
        // QuitRequested is checked before every read, so once it is set no further line is
        // consumed; end of input also ends the loop.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                // Write rather than WriteLine, since every piece of the output already ends in a
                // line break.
                Console.Write(Commands.Run(line));
            }
            catch (Exception e)
            {
                // A failing command (bad number, unknown key name, missing coordinate) becomes one
                // error line and the loop goes on; anything that command logged before throwing is
                // dropped with its buffer.
                Console.WriteLine("error: " + e.Message);
            }
        }
    }
}

/// <summary>
/// The typed commands; Run returns what the command printed, log lines included.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Last position set by touch or move, reused by release so the pointer lifts where it last
    /// was.
    /// </summary>
    static Vector2 pointer;

    public static string Run(string line)
    {
        StringBuilder output = new StringBuilder();
        Action<string> log = Engine.Log;
        Engine.Log = text => output.AppendLine(text);
        try
        {
            Execute(line.Trim(), output);
        }
        finally
        {
            // Restored in finally, so a throwing command cannot leave the log pointed at a
            // discarded buffer.
            Engine.Log = log;
        }
        return output.ToString();
    }

    static void Execute(string line, StringBuilder output)
    {
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        GameObject go = null;
        // True when the first word of the argument is a number: "touch 100 200" takes coordinates,
        // while "touch Canvas/okBtn" looks up an object.
        bool point = float.TryParse(arg.Split(' ')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x);
        // press, down and up always need an object, while touch and move need one only when no
        // coordinates were given.
        if (cmd == "press" || cmd == "down" || cmd == "up" || ((cmd == "touch" || cmd == "move") && !point))
        {
            go = Find(arg);
            if (go == null)
            {
                output.AppendLine("no active object " + arg);
                return;
            }
        }
        switch (cmd)
        {
            // A blank line returns before the trailing Engine.Run, so it advances nothing.
            case "": return;
            case "press":
                Input.SetPointer(ScreenPoint(go), true);
                Engine.Frame();
                // The pointer is lifted at Input.mousePosition after one frame held down at the
                // object's point.
                Input.SetPointer(Input.mousePosition, false);
                break;
            case "down": Engine.PointerDown(go); break;
            case "up": Engine.PointerUp(go); break;
            case "touch":
            case "move":
                pointer = go != null ? ScreenPoint(go) : ParsePoint(arg);
                Input.SetPointer(pointer, true);
                break;
            case "release": Input.SetPointer(pointer, false); break;
            // Key names match case-insensitively; an unknown name throws and is reported as an
            // error line.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
            // wait, look, prefs, quit and unknown commands return early and skip the 0.1 run
            // below.
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return;
            case "look": Look(arg, output); return;
            case "prefs": Prefs(output); return;
            case "quit": Application.Quit(); return;
            default: output.AppendLine("unknown command " + cmd); return;
        }
        // Every pointer and key command is followed by this run, so its effects are visible to the
        // next command.
        Engine.Run(0.1f);
    }

    /// <summary>
    /// The active object of that name; "a/b" walks down from a to its active child b.
    /// </summary>
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('/');
        // Only the first part goes through GameObject.Find; each later part must be a direct,
        // active child, the first by that name wins, and any miss yields null.
        GameObject go = GameObject.Find(parts[0]);
        for (int i = 1; i < parts.Length && go != null; i++)
        {
            GameObject next = null;
            foreach (Transform child in go.transform)
            {
                if (child.name == parts[i] && child.gameObject.activeInHierarchy)
                {
                    next = child.gameObject;
                    break;
                }
            }
            go = next;
        }
        return go;
    }

    /// <summary>
    /// UI objects' positions are screen pixels; world objects go through the main camera.
    /// </summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        if (go.GetComponent<RectTransform>() != null)
        {
            return go.transform.position;
        }
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    static Vector2 ParsePoint(string arg)
    {
        // Needs two numbers: "touch 5" passes the number test but throws here on the missing y.
        string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }

    static void Look(string name, StringBuilder output)
    {
        if (name != "")
        {
            GameObject go = Find(name);
            if (go == null)
            {
                output.AppendLine("no active object " + name);
                return;
            }
            Look(go.transform, 0, output);
            return;
        }
        // With no name, every root transform is printed in the order FindObjectsOfType returns
        // them.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null)
            {
                Look(t, 0, output);
            }
        }
    }

    static void Look(Transform t, int depth, StringBuilder output)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        // Two spaces of indent per level of depth.
        output.Append(' ', depth * 2).Append(t.name);
        Text text = t.GetComponent<Text>();
        if (text != null)
        {
            output.Append(" \"").Append(text.text).Append("\" ").Append(Hex(text.color));
        }
        Image img = t.GetComponent<Image>();
        if (img != null)
        {
            output.Append(img.enabled ? "" : " hidden").Append(" sprite=").Append(SpriteName(img.sprite)).Append(' ').Append(Hex(img.color));
        }
        SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            output.Append(" sprite=").Append(SpriteName(sr.sprite)).Append(' ').Append(Hex(sr.color));
        }
        Animator animator = t.GetComponent<Animator>();
        if (animator != null && animator.stateName != "")
        {
            output.Append(" anim=").Append(animator.stateName);
        }
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null && toggle.isOn)
        {
            output.Append(" on");
        }
        Button btn = t.GetComponent<Button>();
        if (btn != null && !btn.interactable)
        {
            output.Append(" disabled");
        }
        output.AppendLine();
        foreach (Transform child in t)
        {
            Look(child, depth + 1, output);
        }
    }

    /// <summary>
    /// A sprite's name, or for a picture cut from an atlas the texture and the cut rect.
    /// </summary>
    static string SpriteName(Sprite spr)
    {
        if (spr == null)
        {
            return "none";
        }
        if (spr.name != "")
        {
            return spr.name;
        }
        Rect r = spr.rect;
        // For example, an unnamed sprite cut at x 0, y 64, size 32 by 32 from texture "tiles"
        // prints "tiles[0,64 32x32]".
        return spr.texture.name + "[" + r.x + "," + r.y + " " + r.width + "x" + r.height + "]";
    }

    static string Hex(Color c)
    {
        return "#" + Byte(c.r) + Byte(c.g) + Byte(c.b) + Byte(c.a);
    }

    static string Byte(float v)
    {
        // Scales a channel to 0..255 as two hex digits, e.g. 0.2 gives 51, shown as "33"; the
        // clamp keeps values above 1 or below 0 at FF or 00.
        return Mathf.Clamp(Mathf.RoundToInt(v * 255), 0, 255).ToString("X2");
    }

    static void Prefs(StringBuilder output)
    {
        foreach (string row in PlayerPrefs.Lines())
        {
            output.AppendLine(row);
        }
    }
}
