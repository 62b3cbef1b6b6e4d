/*
 * Hides every Text, Image and RawImage under this object in Awake. From the first frame it lowers
 * a shared level from 1 by a Library.Lerp step per frame and applies it through Fade. When the
 * level reaches 0, it stops and raises OnFadeFinish with FadeOut.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using DG.Tweening;

public class FadeOut : MonoBehaviour
{
    public delegate void FadeFinish(FadeType FT);
    public event FadeFinish OnFadeFinish;

    public class TextOpacity
    {
        public Text Object;
        public float opacity;
    }
    public class ImageOpacity
    {
        public Image Object;
        public float opacity;
    }
    public class RawImageOpacity
    {
        public RawImage Object;
        public float opacity;
    }

    public float DelayTime;//delay befor fade process
    public float FadeDuartion = 5;
    public float DelayVisible = 1;
    float value;
    bool done;

    List<TextOpacity> textControls = new List<TextOpacity>();
    List<ImageOpacity> imageControls = new List<ImageOpacity>();
    List<RawImageOpacity> rawImageControls = new List<RawImageOpacity>();


    public void Awake()
    {
        GetAndHideObject();
    }
    public Color FadeOutProcess(Color Current, float alpha)
    {
        return new Color(Current.r, Current.g, Current.b, alpha);
    }

    public void GetAndHideObject()
    {
        foreach (var item in this.gameObject.GetComponentsInChildren<Text>())
        {
            textControls.Add(new TextOpacity { Object = item, opacity = item.color.a });
            item.color = FadeOutProcess(item.color, 0);
        }
        foreach (var item in this.gameObject.GetComponentsInChildren<Image>())
        {
            imageControls.Add(new ImageOpacity { Object = item, opacity = item.color.a });
            item.color = FadeOutProcess(item.color, 0);
        }
        foreach (var item in this.gameObject.GetComponentsInChildren<RawImage>())
        {
            rawImageControls.Add(new RawImageOpacity { Object = item, opacity = item.color.a });
            item.color = FadeOutProcess(item.color, 0);
        }
    }
    public void Fade(float Value)
    {
        foreach (var item in textControls)
        {
            // Controls start at alpha 0 from Awake and stay hidden until value drops below their
            // captured opacity. A fully opaque control then shows just under 1 and fades to 0.
            if (value < item.opacity)
                item.Object.color = FadeOutProcess(item.Object.color, Value);
        }
        foreach (var item in imageControls)
        {
            if (value < item.opacity)
                item.Object.color = FadeOutProcess(item.Object.color, Value);
        }
        foreach (var item in rawImageControls)
        {
            if (value < item.opacity)
                item.Object.color = FadeOutProcess(item.Object.color, Value);
        }
    }
    void Start()
    {
        // Starts at the top, so the first frame's step brings the level just below 1.
        value = 1;
    }


    void Update()
    {
        if (done)
            return;
        // A zero frame time, as when Time.timeScale is 0, holds the fade in place.
        if (Time.deltaTime == 0)
            return;
        value -= Library.Lerp(0, 1, FadeDuartion);
        Fade(value);
        if (value <= 0)
        {
            done = true;
            if (OnFadeFinish != null)
                this.OnFadeFinish(FadeType.FadeOut);
        }
    }

    public void OnDisable()
    {
        // Start runs only once per object, so this 0 stays. A re-enabled object reaches the done
        // branch on its first frame with a nonzero deltaTime.
        value = 0;
        done = false;
        Fade(0);
    }
}
