/*
 * Static helpers for per-frame interpolation steps, percentage and range mapping, one-shot sounds,
 * mm:ss text, alpha changes and reflective component copies. The Lerp family returns a step size
 * to add each frame, not an interpolated value. The PlaySoundAtPoint overloads spawn a temporary
 * GameObject with an AudioSource and give a Destroy component the clip length. GetWorldPosition is
 * the one instance method, and it depends on Camera.main and the physics scene.
 */
using System;

using UnityEngine;
using UnityEngine.Audio;

public class Library
{
    /// <summary>
    /// Per-frame step that covers From to To over Duration seconds, in unscaled time so the speed
    /// does not depend on time scaling (a time scale of 0 included). A zero Duration returns the
    /// whole distance in one step.
    /// </summary>
    public static float Lerp(float From, float To, float Duration)
    {
        if (Duration == 0) return Mathf.Abs((From - To) / 1);
        return Mathf.Abs(From - To) / Duration * Time.unscaledDeltaTime;
    }
    /// <summary>
    /// Like Lerp but keeps the sign of From minus To, so the step is negative when To is larger:
    /// From 0, To 10, Duration 2 at 0.02 s per frame gives -0.1.
    /// </summary>
    public static float LerpSign(float From, float To, float Duration)
    {
        if (Duration == 0) return Mathf.Abs((From - To) / 1);
        return (From - To) / Duration * Time.unscaledDeltaTime;
    }
    /// <summary>
    /// Computes the same step as Lerp.
    /// </summary>
    public static float LerpWithoutTimeScale(float From, float To, float Duration)
    {
        if (Duration == 0) return Mathf.Abs((From - To) / 1);
        return Mathf.Abs(From - To) / Duration * Time.unscaledDeltaTime;
    }
    /// <summary>
    /// Returns PercentValue percent of Maximum, e.g. 25 and 80 give 20.
    /// </summary>
    public static float PercentValue(float PercentValue, float Maximum)
    {
        return (PercentValue) * Maximum / 100;
    }
    public static double PercentValue(double PercentValue, double Maximum)
    {
        return (PercentValue) * Maximum / 100;
    }
    /// <summary>
    /// Share of Value in Total as a percent, e.g. 30 of 120 gives 25; a zero Total gives 0 instead
    /// of dividing.
    /// </summary>
    public static float Percent(float Value, float Total)
    {
        if (Total == 0) return 0;
        return Value * 100 / Total;
    }
    public static double Percent(double Value, double Total)
    {
        return Value * 100 / Total;
    }
    /// <summary>
    /// The multiply and divide by 100 cancel, so this scales a value in 0..MaxRange onto
    /// 0..Maximum: 5 of 10 onto 40 gives 20. A zero MaxRange gives 0.
    /// </summary>
    public static float Percent(float PercentValue, float MaxRange, float Maximum)
    {
        if (MaxRange == 0) return 0;
        return (PercentValue * 100) / MaxRange * Maximum / 100;
    }
    public static double Percent(double PercentValue, double MaxRange, double Maximum)
    {
        if (MaxRange == 0d) return 0d;
        return (PercentValue * 100) / MaxRange * Maximum / 100d;
    }
    /// <summary>
    /// Same mapping as the three-argument overload, raised to Minimum when it falls below it.
    /// </summary>
    public static float Percent(float PercentValue, float MaxRange, float Maximum, float Minimum)
    {
        float value = (PercentValue * 100) / MaxRange * Maximum / 100;
        return (value < Minimum) ? Minimum : value;
    }
    /// <summary>
    /// Maps Value in 0..MaxRange onto Minimum..Maximum, counting down from Minimum when Minimum is
    /// the larger: Value 5, MaxRange 10, Minimum 100, Maximum 50 gives span 50, offset 25, result
    /// 75. Equal bounds return Minimum without using MaxRange.
    /// </summary>
    public static float PercentValueMinMax(float Value, float MaxRange, float Minimum, float Maximum)
    {
        if (Minimum == Maximum)
            return Minimum;
        float FinalMax = Mathf.Abs(Maximum - Minimum);
        float Percent = (Value * FinalMax) / MaxRange;
        if (Minimum > Maximum)
            return Minimum - Percent;
        else

            return Percent + Minimum;
    }
    /// <summary>
    /// Adds the scaled offset to Minimum, and a negative offset is clamped to Minimum: 5 of 10 with
    /// Maximum 50 and Minimum 10 gives 20 + 10 = 30.
    /// </summary>
    public static float SignPercent(float PercentValue, float MaxRange, float Maximum, float Minimum)
    {
        float value = ((PercentValue * 100) / MaxRange * (Maximum - Minimum)) / 100;
        return (value + Minimum < Minimum) ? Minimum : value + Minimum;
    }
    /// <summary>
    /// The clip plays from a new object at Position through the given mixer group, and the Destroy
    /// component receives the clip length as LongTime.
    /// </summary>
    public static void PlaySoundAtPoint(Vector3 Position, AudioMixerGroup AMG, AudioClip SoundClip)
    {
        GameObject go = new GameObject();
        go.transform.position = Position;
        go.AddComponent<AudioSource>().outputAudioMixerGroup = AMG;
        go.GetComponent<AudioSource>().clip = SoundClip;
        go.GetComponent<AudioSource>().Play();
        go.AddComponent<Destroy>().LongTime = SoundClip.length;
    }
    public static void PlaySoundAtPoint(Vector3 Position, AudioMixerGroup AMG, AudioClip SoundClip, float minDistance, float maxDistance, float _3D = 1f)
    {
        GameObject go = new GameObject();
        go.transform.position = Position;
        AudioSource aus = go.AddComponent<AudioSource>();
        aus.outputAudioMixerGroup = AMG;
        aus.clip = SoundClip;
        aus.Play();
        // spatialBlend 1 is fully 3D and 0 fully 2D; minDistance and maxDistance bound the
        // distance rolloff.
        aus.spatialBlend = _3D;
        aus.minDistance = minDistance;
        aus.maxDistance = maxDistance;
        go.AddComponent<Destroy>().LongTime = SoundClip.length;
    }
    /// <summary>
    /// The result is minutes and seconds with no hour wrap: 3725.9 truncates to 3725, giving
    /// "62:05".
    /// </summary>
    public static string SecondToHourFormat(float Second)
    {
        int minutes = Mathf.FloorToInt((int)(Second / 60F));
        int seconds = ((int)Second % 60);
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }
    public static string SecondToHourFormat(double Second)
    {
        int minutes = Mathf.FloorToInt((int)(Second / 60f));
        int seconds = ((int)Second % 60);
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }
    /// <summary>
    /// Color is a struct, so Current is left unchanged and a copy with the new alpha is returned.
    /// </summary>
    public static Color FadeOut(Color Current, float alpha)
    {
        return new Color(Current.r, Current.g, Current.b, alpha);
    }
    /// <summary>
    /// Adds a component of the runtime type and copies the public fields found by reflection;
    /// properties are not copied.
    /// </summary>
    public static Component CopyComponent(Component original, GameObject destination)
    {
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);

        // Copied fields can be restricted with BindingFlags  
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy;
    }

    /// <summary>
    /// Generic form of the copy above, cast back to T.
    /// </summary>
    public static T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy as T;
    }
    /// <summary>
    /// Casts a ray from the main camera through a screen point. When nothing is hit, hit stays
    /// default, so the result is Vector3.zero.
    /// </summary>
    public Vector3 GetWorldPosition(Vector3 posScreen)
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(posScreen);
        Physics.Raycast(ray, out hit);
        return hit.point;
    }



}
