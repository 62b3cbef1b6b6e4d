using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a Persian input field: error() marks the field as wrong by making its Image red.
/// </summary>
public class persianTextBoxControl : MonoBehaviour
{
    public void error()
    {
        GetComponent<Image>().color = Color.red;
    }
}
