using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The countdown of the GameOver and AddTime windows. It starts again each time it is enabled,
/// counts unscaled time (the AddTime window sets timeScale to 0), fills FillImage over Duration
/// seconds and raises OnFill once when full. Pause holds it.
/// </summary>
public class ClockControl : MonoBehaviour
{
    public delegate void Fill();
    public event Fill OnFill;

    public bool Pause;
    /// <summary>
    /// Seconds from empty to full.
    /// </summary>
    public float Duration = 10f;
    public Image FillImage;

    private float elapsed;
    private bool filled;

    void OnEnable()
    {
        elapsed = 0;
        filled = false;
        Pause = false;
        FillImage.fillAmount = 0;
    }

    void Update()
    {
        if (Pause || filled)
            return;
        elapsed += Time.unscaledDeltaTime;
        if (elapsed >= Duration)
        {
            FillImage.fillAmount = 1;
            filled = true;
            OnFill();
            return;
        }
        FillImage.fillAmount = elapsed / Duration;
    }
}
