using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades every Text, Image and RawImage under this object. Fade(0) (FadeType.FadeIn) brings them
/// to the alpha each had when first seen, Fade(1) (FadeType.FadeOut) takes them to 0 and then
/// deactivates the object; enabling the object again fades it in. Both take Duration seconds of
/// unscaled time.
/// </summary>
public class FadeControl : MonoBehaviour
{
    /// <summary>
    /// Seconds for a whole fade.
    /// </summary>
    const float Duration = 0.5f;

    private List<Graphic> controls = new List<Graphic>();
    private List<float> alphas = new List<float>();
    private bool recorded;
    /// <summary>
    /// How visible the controls are: 0 hidden, 1 at their own alpha.
    /// </summary>
    private float level = 1;
    /// <summary>
    /// 1 while fading in, -1 while fading out, 0 when still.
    /// </summary>
    private int direction;

    void Awake()
    {
        Record();
    }

    void OnEnable()
    {
        level = 0;
        Apply();
        direction = 1;
    }

    void Update()
    {
        if (direction == 0)
            return;
        level = Mathf.Clamp01(level + direction * Time.unscaledDeltaTime / Duration);
        Apply();
        if (direction > 0 && level >= 1)
        {
            direction = 0;
        }
        else if (direction < 0 && level <= 0)
        {
            direction = 0;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Type is a FadeType as a number: 0 fades in (activating the object first), 1 fades out.
    /// </summary>
    public void Fade(float Type)
    {
        Record();
        if (Type == (int)FadeType.FadeIn)
        {
            gameObject.SetActive(true);
            direction = 1;
        }
        else if (gameObject.activeInHierarchy)
        {
            direction = -1;
        }
        else
        {
            // A hidden object or parent stops Update, so the fade-out ends at once.
            level = 0;
            Apply();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Notes each control under this object, inactive ones too, with the alpha it has now. Runs
    /// once, before any fade has changed them.
    /// </summary>
    void Record()
    {
        if (recorded)
            return;
        recorded = true;
        foreach (Text item in GetComponentsInChildren<Text>(true))
            Add(item);
        foreach (Image item in GetComponentsInChildren<Image>(true))
            Add(item);
        foreach (RawImage item in GetComponentsInChildren<RawImage>(true))
            Add(item);
    }

    void Add(Graphic item)
    {
        controls.Add(item);
        alphas.Add(item.color.a);
    }

    void Apply()
    {
        for (int i = 0; i < controls.Count; i++)
        {
            Graphic item = controls[i];
            Color c = item.color;
            item.color = new Color(c.r, c.g, c.b, alphas[i] * level);
        }
    }
}
