using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a Persian input field: error() marks the field as wrong by giving its Image ErrorColor.
/// </summary>
public class persianTextBoxControl : MonoBehaviour
{
    public Color ErrorColor = Color.red;

    public void error()
    {
        Image img = GetComponent<Image>();
        if (img != null)
            img.color = ErrorColor;
    }
}
