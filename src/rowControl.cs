using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The row template of GridView: its texts, images and buttons, filled in order.
/// </summary>
public class rowControl : MonoBehaviour
{
    public Button[] buttons;
    public Text[] Texts;
    public RawImage[] Images;

    /// <summary>
    /// The i-th string goes into the i-th Text; strings beyond the Texts are ignored.
    /// </summary>
    public void SetText(params string[] text)
    {
        for (int i = 0; i < text.Length && i < Texts.Length; i++)
            Texts[i].text = text[i];
    }

    /// <summary>
    /// The i-th texture goes into the i-th RawImage; textures beyond the RawImages are ignored.
    /// </summary>
    public void SetImage(Texture[] images)
    {
        for (int i = 0; i < images.Length && i < Images.Length; i++)
            Images[i].texture = images[i];
    }
}
