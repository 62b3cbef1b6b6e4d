using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar (the ride's shield and reload): Value in percent, 0 to 100, shown as Bar's fillAmount.
/// </summary>
public class ProgressBarControl : MonoBehaviour
{
    public Image Bar;

    private float value;

    /// <summary>
    /// Kept within 0..100; 50 fills half the bar.
    /// </summary>
    public float Value
    {
        get { return value; }
        set
        {
            this.value = Mathf.Clamp(value, 0f, 100f);
            if (Bar != null)
                Bar.fillAmount = this.value / 100f;
        }
    }
}
