/*
 * Hides every Text, Image and RawImage under this object on Awake. It fades them in together after
 * DelayTime and, when FadeOut is set or StartFadeOut is called, fades them back out DelayVisible
 * seconds later. Update moves one shared level, value, by a Library.Lerp step per frame and pushes
 * it to each control through Fade. OnFadeFinish reports the end of each phase, and each control's
 * alpha captured before hiding acts as its ceiling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using DG.Tweening;

public class FadeControl_Old : MonoBehaviour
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
    public bool FadeOut;
    public float DelayVisible = 1;
    private float startTime;
    float value;
    float fadeInFinishTime;
    bool done;
    bool doneFadeOut;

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
            // The alpha read here, before it is set to 0, is the ceiling that Fade uses for this
            // control.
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
            // The test uses the field value, which equals Value when Update calls Fade. With a
            // captured opacity of 0.5 and steps of 0.2, alpha goes 0.2, then 0.4, and stays at 0.4
            // once value reaches 0.6. On the way down it changes again only after value drops
            // below 0.5.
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
        startTime = Time.timeSinceLevelLoad;
        // With FadeOut off, the fade-out phase starts out finished, so Update stops after the
        // fade-in.
        doneFadeOut = !FadeOut;
        fadeInFinishTime = 0;
    }


    void Update()
    {
        if (done && doneFadeOut)
            return;
        if (Time.timeSinceLevelLoad >= startTime + DelayTime && !done)
        {
            value += Library.Lerp(0, 1, FadeDuartion);
            Fade(value);
            if (value >= 1)
            {
                done = true;
                fadeInFinishTime = Time.timeSinceLevelLoad;
                if (OnFadeFinish != null)
                    this.OnFadeFinish(FadeType.FadeIn);
            }
        }

        // fadeInFinishTime stays 0 until the fade-in ends or StartFadeOut sets it, which keeps
        // this branch closed until then.
        if (Time.timeSinceLevelLoad >= fadeInFinishTime + DelayVisible && !doneFadeOut && fadeInFinishTime > 0)
        {
            value -= Library.Lerp(0, 1, FadeDuartion);
            Fade(value);
            if (value <= 0)
            {
                doneFadeOut = true;
                if (OnFadeFinish != null)
                    this.OnFadeFinish(FadeType.FadeOut);
            }
        }
    }

    public void StartFadeOut()
    {
        // Starts the fade-out DelayVisible seconds from now even when FadeOut is off; value keeps
        // its current level, so the fade goes down from there.
        fadeInFinishTime = Time.timeSinceLevelLoad;
        doneFadeOut = false;
    }
    /// <summary>
    /// Resets so that re-enabling the object runs the fade-in (and the fade-out, when FadeOut is
    /// set) again, with every control at alpha 0.
    /// </summary>
    public void OnDisable()
    {
        value = 0;
        done = false;
        doneFadeOut = !FadeOut;
        fadeInFinishTime = 0;
        Fade(0);
    }
}
