/*
 * Blends the scene between day and night. Each frame it steps the light's intensity and colour,
 * the night sky's alpha and the fog colour. It also runs a separate fog change toward the colour
 * and start and end distances given to SetFog. Change starts a day-night transition that ends
 * after Duration seconds by snapping every value to the other state and flipping Status, while Set
 * jumps straight to a state. A fog change asked for during a transition is deferred until Status
 * flips, and while a fog change runs the transition waits. Nothing advances while the environment
 * generator is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayNightControl : MonoBehaviour
{
    public Light L;
    public float DayLightIntensity;
    public float NightLightIntensity;
    public Color DayFog;
    public Color NightFog;
    public Color DayLightColor;
    public Color NightLightColor;
    public RawImage DaySky;
    public RawImage NightSky;
    public RawImage SkyFog;

    /// <summary>
    /// Current state; a transition heads toward the other state and flips this only at its end.
    /// </summary>
    public DayNightStatus Status;
    public float Duration = 4;
    /// <summary>
    /// True while a day-night transition is pending or running; changeDuration counts its seconds.
    /// </summary>
    public bool change;
    public float changeDuration;
    float startFogDay;

    float durationFog;
    bool changeFogColor;
    Color newFogColor;
    float fogElapsed;
    float startFog;
    float endFog;
    /// <summary>
    /// Marks a fog change requested during a day-night transition, to be started once Status has
    /// flipped.
    /// </summary>
    bool fogAfterDayNigh;

    public void Change()
    {
        change = true;
    }

    /// <summary>
    /// Restarts the fog timer and stores the target distances and duration. The colour for the
    /// current state becomes the fog target, and the other state's colour is kept for the next
    /// flip.
    /// </summary>
    public void SetFog(Color newColorDay, Color NewColorNight, float Start, float End, float Duration)
    {
        startFogDay = startFog = Start;
        endFog = End;
        fogElapsed = 0;
        durationFog = Duration;

        if (Status == DayNightStatus.Day)
        {
            NightFog = NewColorNight;
            newFogColor = newColorDay;
        }
        else
        {
            newFogColor = NewColorNight;
            DayFog = newColorDay;
        }
        // During a day-night transition the fog change is deferred; otherwise it begins on the
        // next frame.
        if (change)
        {
            changeFogColor = false;
            fogAfterDayNigh = true;

        }
        else {
            changeFogColor = true;
            fogAfterDayNigh = false;
        }
        // Runs after both branches, so DayFog always ends up equal to newColorDay.
        DayFog = newColorDay;

    }
    public void Update()
    {

        if (EnvironmentGenerator.Instance.Pause) { return; }

        // A running fog change takes the whole frame, so the day-night transition below does not
        // advance until it ends.
        if (changeFogColor)
        {
            fogElapsed += Time.deltaTime;
            // Steps from the current fog colour by Library.Lerp over the remaining time
            // (durationFog - fogElapsed), signed by calcColor toward newFogColor.
            RenderSettings.fogColor = calcColor(RenderSettings.fogColor, RenderSettings.fogColor, newFogColor, durationFog - fogElapsed);
            // The fog distance is moved down or up depending on which side of its target it lies.
            if (RenderSettings.fogStartDistance > startFog)
                RenderSettings.fogStartDistance -= Library.Lerp(RenderSettings.fogStartDistance, startFog, durationFog - fogElapsed);
            else
                RenderSettings.fogStartDistance += Library.Lerp(RenderSettings.fogStartDistance, startFog, durationFog - fogElapsed);
            if (RenderSettings.fogEndDistance > endFog)
                RenderSettings.fogEndDistance -= Library.Lerp(RenderSettings.fogEndDistance, endFog, durationFog - fogElapsed);
            else
                RenderSettings.fogEndDistance += Library.Lerp(RenderSettings.fogEndDistance, endFog, durationFog - fogElapsed);
            SkyFog.color = RenderSettings.fogColor;


            // Once fogElapsed reaches durationFog, the fog snaps exactly to its targets, which
            // removes any drift left by the per-frame steps.
            changeFogColor = !(fogElapsed >= durationFog);
            if (!changeFogColor)
            {
                SkyFog.color = RenderSettings.fogColor = newFogColor;
                RenderSettings.fogEndDistance  = endFog;
                RenderSettings.fogStartDistance = startFog;
            }
            return;
        }

        if (!change)
            return;

        changeDuration += Time.deltaTime;
        switch (Status)
        {
            case DayNightStatus.Day:
                // Intensity is stepped only while it is above the night level, and the end of the
                // transition sets it exactly.
                if (L.intensity > NightLightIntensity)
                    L.intensity -= Library.Lerp(DayLightIntensity, NightLightIntensity, Duration);

                // Night sky alpha rises by a fixed per-frame step, or falls when coming from
                // Night, and the end snaps it to 1 or 0.
                NightSky.color = new Color(1, 1, 1, NightSky.color.a + Library.Lerp(0, 1, Duration));
                L.color = calcColor(L.color, DayLightColor, NightLightColor, Duration);
                RenderSettings.fogColor = calcColor(RenderSettings.fogColor, DayFog, NightFog, Duration);
               
                break;


            case DayNightStatus.Night:

                if (L.intensity < DayLightIntensity)
                    L.intensity += Library.Lerp(NightLightIntensity, DayLightIntensity, Duration);

                NightSky.color = new Color(1, 1, 1, NightSky.color.a - Library.Lerp(1, 0, Duration));
                L.color = calcColor(L.color, NightLightColor, DayLightColor, Duration);
                RenderSettings.fogColor = calcColor(RenderSettings.fogColor, NightFog, DayFog, Duration);
                break;

        }
        SkyFog.color = RenderSettings.fogColor;
        // Example: with Duration 4, the transition ends on the first frame after more than 4
        // seconds have accumulated, whatever the steps reached.
        if (changeDuration > Duration)
        {
            switch (Status)
            {
                case DayNightStatus.Day:
                    L.intensity = NightLightIntensity;
                    L.color = NightLightColor;

                    NightSky.color = new Color(1, 1, 1, 1);
                    SkyFog.color = RenderSettings.fogColor = NightFog;

                    Status = DayNightStatus.Night;

                    break;
                case DayNightStatus.Night:
                    L.intensity = DayLightIntensity;
                    L.color = DayLightColor;

                    NightSky.color = new Color(1, 1, 1, 0);
                    SkyFog.color = RenderSettings.fogColor = DayFog;

                    Status = DayNightStatus.Day;
                    break;
                default:
                    break;
            }
            changeDuration = 0;
            change = false;
            
            // A deferred fog transition begins only after Status has flipped, toward the fog colour
            // of the new state.
            if (fogAfterDayNigh)
            {
                fogAfterDayNigh = false;
                newFogColor = Status == DayNightStatus.Day ? DayFog : NightFog;
                changeFogColor = true;
            }
        }
    }
    /// <summary>
    /// Starts on day fog regardless of Status; calling Set with Night puts the night values in
    /// place.
    /// </summary>
    public void Awake()
    {
        RenderSettings.fogColor = DayFog;
        SkyFog.color = RenderSettings.fogColor;
    }
    /// <summary>
    /// Returns Source plus, per channel, Library.Lerp(From, To, Duration), negated where that
    /// channel falls from From to To; the parameter hides the Duration field.
    /// </summary>
    Color calcColor(Color Source, Color From, Color To, float Duration)
    {
        float R = Library.Lerp(From.r, To.r, Duration);
        float G = Library.Lerp(From.g, To.g, Duration);
        float B = Library.Lerp(From.b, To.b, Duration);
        float A = Library.Lerp(From.a, To.a, Duration);

        if (From.r > To.r)
        {
            R *= -1;
        }
        if (From.g > To.g)
        {
            G *= -1;
        }
        if (From.b > To.b)
        {
            B *= -1;
        }
        if (From.a > To.a)
        {
            A *= -1;
        }
        return new Color(Source.r + R, Source.g + G, Source.b + B, Source.a + A);
    }
    /// <summary>
    /// Jumps straight to the given state and cancels a day-night transition; a running fog change
    /// keeps going.
    /// </summary>
    public void Set(DayNightStatus Status)
    {
        switch (Status)
        {
            case DayNightStatus.Day:
                L.intensity = DayLightIntensity;
                NightSky.color = new Color(1, 1, 1, 0);
                L.color = DayLightColor;
                RenderSettings.fogColor = DayFog;
                break;
            case DayNightStatus.Night:
                L.intensity = NightLightIntensity;
                NightSky.color = new Color(1, 1, 1, 1);
                L.color = NightLightColor;
                RenderSettings.fogColor = NightFog;
                break;
            default:
                break;
        }

        SkyFog.color = RenderSettings.fogColor;
        this.Status = Status;
        this.change = false;
        changeDuration = 0;
    }
}
