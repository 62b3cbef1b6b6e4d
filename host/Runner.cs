// The host's part as the engine's player: it boots the game (prefabs, scenes, the first scene),
// runs frames, and turns typed commands into input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TapsellSDK;
using UnityEngine;
using UnityEngine.UI;

public static class Runner
{
    public const float Frame = 1f / 60f;

    /// <summary>Starts the game afresh in the first scene (Intro unless another is named).</summary>
    public static void Boot(string firstScene = "Intro")
    {
        Engine.Reset();
        PublicDataControl.PDC = null;
        initGame.Mission = null;
        initGame.selectedMission = default(SealedFloat);
        initGame.RideIndex = -1;
        TapsellControl.available_UnlockDevice = TapsellControl.available_WhenDie = TapsellControl.available_GetCoin = false;
        TapsellControl.available_DobuleCoin = TapsellControl.available_AddTime = false;
        AdadShow.adadInitialized = false;
        ShowCG.BackScene.Clear();
        Tapsell.Reset();
        AndroidJavaObject.Calls.Clear();
        Engine.Build(Prefabs.Create);
        Scenes.Register();
        if (firstScene != "Intro")
        {
            // One frame, so that what the code keeps across scenes marks itself kept before the load.
            Engine.Build(Scenes.Persistent);
            Engine.Step(Frame);
        }
        Engine.LoadScene(firstScene);
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += Frame) Engine.Step(Frame);
    }

    public static void Press()
    {
        Input.PressMouse(0);
        Engine.Step(Frame);
    }

    public static void Release()
    {
        Input.ReleaseMouse(0);
        Engine.Step(Frame);
    }

    public static void Tap()
    {
        Press();
        Release();
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Step(Frame);
    }

    /// <summary>A touch across the screen at its middle height, from x1 to x2 (pixels).</summary>
    public static void Drag(float x1, float x2)
    {
        const int steps = 10;
        for (int i = 0; i <= steps + 1; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
            float x = x1 + (x2 - x1) * Math.Min(i, steps) / steps;
            Input.SetTouches(new Touch { position = new Vector2(x, Camera.ScreenHeight / 2), phase = phase });
            Engine.Step(Frame);
        }
    }

    /// <summary>Drawing order: a later object is drawn over an earlier one.</summary>
    static int Order(Transform t)
    {
        int order = 0;
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(x => x.parent == null).Select(x => x.gameObject))
            if (Walk(root.transform, t, ref order)) return order;
        return order;
    }

    static bool Walk(Transform at, Transform target, ref int order)
    {
        order++;
        if (at == target) return true;
        foreach (Transform child in at)
            if (Walk(child, target, ref order)) return true;
        return false;
    }

    /// <summary>True when an open window is drawn over the control, so the touch lands on the window.</summary>
    static bool Covered(Selectable s)
    {
        SceneAndWindowController swc = SceneAndWindowController.Instance;
        if (swc == null) return false;
        foreach (InnerWindows w in swc.InnerWindow)
        {
            if (w.Window == null || !w.Window.activeInHierarchy) continue;
            Transform t = s.transform;
            while (t != null && t != w.Window.transform) t = t.parent;
            if (t == null && Order(w.Window.transform) > Order(s.transform)) return true;
        }
        return false;
    }

    static bool Clickable(Selectable s)
    {
        return s.interactable && !Covered(s);
    }

    /// <summary>Clicks the active button, or flips the active toggle, of that name; false when there is none to click.</summary>
    public static bool Click(string name)
    {
        Button b = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == name && Clickable(x));
        Toggle t = UnityEngine.Object.FindObjectsOfType<Toggle>().FirstOrDefault(x => x.name == name && Clickable(x));
        if (b != null) b.onClick.Invoke();
        else if (t != null) t.isOn = !t.isOn;
        else return false;
        Engine.Step(Frame);
        return true;
    }

    public static bool Type(string name, string text)
    {
        InputField f = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(x => x.name == name);
        if (f == null) return false;
        f.text = text;
        Engine.Step(Frame);
        return true;
    }

    /// <summary>The open windows, each active Text with its object's name, what can be clicked, and the balance.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene: " + Engine.ActiveScene);
        SceneAndWindowController swc = SceneAndWindowController.Instance;
        if (swc != null)
            sb.AppendLine("windows: " + string.Join(", ", swc.InnerWindow.Where(w => w.Window != null && w.Window.activeInHierarchy).Select(w => w.RootName)));
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.name != "Label" && !string.IsNullOrEmpty(t.text)) sb.AppendLine("  " + t.name + ": " + t.text.Replace("\r\n", " / ").Replace("\n", " / "));
        var clickable = UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => (s is Button || s is Toggle) && Clickable(s))
            .Select(s => s is Toggle tg ? s.name + (tg.isOn ? "[on]" : "[off]") : s.name);
        sb.AppendLine("click: " + string.Join(", ", clickable));
        sb.AppendLine("sounds: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name)));
        if (PublicDataControl.PDC != null)
            sb.AppendLine("coins: " + PublicDataControl.PDC.GetCoinReal() + "  gems: " + PublicDataControl.PDC.GetGemReal());
        return sb.ToString().TrimEnd();
    }

    /// <summary>Runs one typed command; false when the host should stop.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        float F(int i) { return float.Parse(words[i], CultureInfo.InvariantCulture); }
        switch (words[0])
        {
            case "wait": Wait(F(1)); break;
            case "tap": Tap(); break;
            case "press": Press(); break;
            case "release": Release(); break;
            case "key":
                if (words.Length > 1 && words[1] == "escape") Key(KeyCode.Escape);
                else Console.WriteLine("unknown key");
                break;
            case "click":
                if (words.Length < 2 || !Click(words[1])) Console.WriteLine("nothing to click named " + (words.Length > 1 ? words[1] : ""));
                break;
            case "type":
                if (words.Length < 2 || !Type(words[1], words.Length > 2 ? words[2] : string.Empty)) Console.WriteLine("no input field named " + (words.Length > 1 ? words[1] : ""));
                break;
            case "drag":
                words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                Drag(F(1), F(2));
                break;
            case "show": Console.WriteLine(Show()); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        return !Engine.QuitRequested;
    }
}
