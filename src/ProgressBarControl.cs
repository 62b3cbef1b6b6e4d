using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar (the ride's shield and reload): Value in percent, 0 to 100, shown as Bar's fillAmount.
/// </summary>
public class ProgressBarControl : MonoBehaviour
{
    public Image Bar;

    /// <summary>
    /// 50 fills half the bar.
    /// </summary>
    public float Value
    {
        set { Bar.fillAmount = value / 100f; }
    }
}
