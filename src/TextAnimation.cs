/*
 * Types text into TxtShow one character at a time, drawn through RTLText.CRTL, adding a character
 * whenever the Speed-second countdown reaches zero; setting Text restarts from the first
 * character.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAnimation : MonoBehaviour
{

    public Text TxtShow;
    public float Speed;

    public string text;
    private bool changeText = false;

    private int len = 0;
    private float speed = 0;

    public void Start()
    {
        if (!text.IsNullEmptyWhiteSpace())
        {
            len = 0;
            changeText = true;
        }
    }

    public string Text
    {
        get { return this.text; }
        set { this.text = value; this.changeText = true; this.len = 0; }
    }

    public void Update()
    {
        if (TxtShow == null || !changeText) return;

        // A Speed of 0 or less adds one character per frame.
        if (len < text.Length && speed <= 0)
        {
            speed = Speed;
            len++;

            RTLText.CRTL(TxtShow, text.Substring(0, len));
        }


        if (speed > 0)
            speed -= Time.deltaTime;
    }
}
