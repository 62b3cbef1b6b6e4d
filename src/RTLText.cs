/*
 * Lays out right-to-left text in a UI Text. Unity's TextGenerator finds line breaks on a converted
 * and reversed copy, the original string is then rebuilt line by line with CRLF breaks, and the
 * result is converted again for display.
 */
using UnityEngine;
using UnityEngine.UI;

public class RTLText : MonoBehaviour
{

    public static void CRTL(Text text, string inputText)
    {
        string currentString = string.Empty;
        string reversed = inputText.faConvert();
        TextGenerationSettings set = text.GetGenerationSettings(text.rectTransform.rect.size);
        TextGenerator generatedString = new TextGenerator();

        for (int i = reversed.Length - 1; i >= 0; i--)
        {
            currentString += reversed.Substring(i, 1);
        }
        try
        {
            generatedString.Populate(currentString, set);
        }
        catch (System.Exception)
        {
        }
        currentString = string.Empty;
        // Every line except the last is cut from its startCharIdx to the next line's start and
        // then trimmed; for example, starts 0, 12 and 25 give the slices 0 to 12, 12 to 25, and
        // the tail from 25. Zero lines give empty text.
        for (int i = 0; i < generatedString.lineCount - 1; i++)
        {
            currentString += inputText.Substring(
                                 generatedString.lines[i].startCharIdx,
                                 generatedString.lines[i + 1].startCharIdx -
                                 generatedString.lines[i].startCharIdx).Trim() + "\r\n";
        }
        if (generatedString.lineCount > 1)
        {
            currentString += inputText.Substring(generatedString.lines[generatedString.lineCount - 1].startCharIdx).Trim();
        }
        if (generatedString.lineCount == 1)
        {
            currentString = inputText.Trim();
        }
        text.text = currentString.faConvert().Trim();
    }
}
