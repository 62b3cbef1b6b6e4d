// The host's scene-building helpers: plain objects, UI controls and blank placeholder art.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    /// <summary>
    /// Creates an empty object and sets its local position last, so the position is relative to
    /// parent when one is given. With no parent it is a world position: Obj("Sun", null, 0, 20, 0)
    /// lands at (0, 20, 0).
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local values rather than its world pose, so the
        // localPosition set next is measured from the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Unity adds the component first, then runs init on it, so callers can set its fields inline.
    /// If go is already active in the hierarchy, Unity runs the component's Awake inside
    /// AddComponent, before init sets those fields. Under the inactive prefab root, Awake waits
    /// until an active copy exists.
    /// </summary>
    public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        T c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        // Passing RectTransform to the constructor gives the object a RectTransform in place of a
        // plain Transform, so UI layout can size and anchor it.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        // The object is deactivated only after parenting, so a control can be built hidden and
        // shown later. Components added while it is inactive do not run Awake until it is
        // activated.
        if (!active) go.SetActive(false);
        return go;
    }

    public static Text Text(Transform parent, string name, string text = "", float width = 400)
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        // Every text gets a fixed height of 40, and only the width varies. With the default width,
        // sizeDelta is (400, 40).
        t.rectTransform.sizeDelta = new Vector2(width, 40);
        return t;
    }

    public static Image Image(Transform parent, string name)
    {
        Image i = UI(name, parent).AddComponent<Image>();
        // The placeholder sprite and its texture take the object's name, so each piece of art can
        // be told apart by name.
        i.sprite = Sprite(name);
        return i;
    }

    public static RawImage RawImage(Transform parent, string name)
    {
        RawImage r = UI(name, parent).AddComponent<RawImage>();
        r.texture = Texture(name);
        return r;
    }

    /// <summary>A button with an image and a label; onClick is what the scene wires to it.</summary>
    public static Button Button(Transform parent, string name, UnityAction onClick = null, bool active = true)
    {
        // The label child carries the button's own name as its text. When onClick is null, callers
        // add listeners later themselves, as the Play scene does for the Forghon ride button.
        GameObject go = UI(name, parent, active);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        Text(go.transform, "Label", name);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(Transform parent, string name, bool isOn = false)
    {
        GameObject go = UI(name, parent);
        go.AddComponent<Image>();
        Toggle t = go.AddComponent<Toggle>();
        t.isOn = isOn;
        return t;
    }

    public static InputField Input(Transform parent, string name)
    {
        GameObject go = UI(name, parent);
        go.AddComponent<Image>();
        InputField f = go.AddComponent<InputField>();
        // The field gets a background image and three Text children of the default size. These
        // children are created in this order under the names given.
        Text(go.transform, "Placeholder");
        Text(go.transform, "RawText");
        Text(go.transform, "Text");
        return f;
    }

    /// <summary>A window of the window controller: inactive until shown.</summary>
    public static GameObject Window(SceneAndWindowController swc, string name, Transform parent)
    {
        // A window starts inactive and is registered in the controller's InnerWindow list with
        // RootName equal to its object name. Registering a name twice adds two entries.
        GameObject w = UI(name, parent, false);
        w.AddComponent<Image>();
        swc.InnerWindow.Add(new InnerWindows { RootName = name, Window = w });
        return w;
    }

    public static Texture2D Texture(string name)
    {
        return new Texture2D(4, 4) { name = name };
    }

    public static Sprite Sprite(string name)
    {
        // The sprite covers the whole 4×4 placeholder texture, with its pivot at the centre.
        return UnityEngine.Sprite.Create(Texture(name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    /// <summary>A silent clip of that length.</summary>
    public static AudioClip Clip(string name, float seconds)
    {
        // The length in samples is seconds times 44100, truncated. For example, 1.5 s gives 66150
        // samples of mono 44.1 kHz audio, and the clip is not streamed.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static List<AudioClip> Clips(string name, int count, float seconds)
    {
        List<AudioClip> list = new List<AudioClip>();
        // Each clip name gets the index appended: Clips("Amadan", 2, 1.5f) gives Amadan0 and
        // Amadan1. A count of 0 gives an empty list.
        for (int i = 0; i < count; i++) list.Add(Clip(name + i, seconds));
        return list;
    }

    public static AudioSource Audio(GameObject go, AudioClip clip = null)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        a.clip = clip;
        return a;
    }

    public static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger = false, float cy = 0)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        // The centre is offset only vertically by cy. Setting cy to half of sy puts the box's
        // bottom at the object's origin: sy 1.2 with cy 0.6 spans y 0 to 1.2.
        b.size = new Vector3(sx, sy, sz);
        b.center = new Vector3(0, cy, 0);
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>An animation state of AAAnimation going to a position over seconds on a linear curve.</summary>
    public static AAAnimation.StatesInfo State(string name, Vector3 position, float seconds, bool scale = false)
    {
        // Speed receives the duration in seconds, rotation is not animated, and the target scale
        // is one. Scale is animated only when scale is true.
        return new AAAnimation.StatesInfo
        {
            Name = name,
            Position = position,
            Rotation = Vector3.zero,
            Scale = Vector3.one,
            Speed = seconds,
            curve = AnimationCurve.Linear(0, 0, 1, 1),
            RotationAnimaton = false,
            ScaleAnimaton = scale,
            WhenStart = new UnityEvent(),
            WhenDone = new UnityEvent()
        };
    }

    public static AAAnimation Anim(GameObject go, int startIndex, params AAAnimation.StatesInfo[] states)
    {
        AAAnimation a = go.AddComponent<AAAnimation>();
        // The states are copied into a new list. currentIndex is set straight from startIndex: the
        // prefabs pass -1, and the panels pass 0 or 1.
        a.States = new List<AAAnimation.StatesInfo>(states);
        a.currentIndex = startIndex;
        return a;
    }

    public static SealedFloat Sealed(float v)
    {
        // This compiles only because SealedFloat accepts an implicit conversion from float.
        return v;
    }
}
