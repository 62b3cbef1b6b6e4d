/// <summary>
/// Small string helpers, usable as extensions or as static calls.
/// </summary>
public static class StringExtention
{
    /// <summary>
    /// True for null, the empty string and a string of white space only.
    /// </summary>
    public static bool IsNullEmptyWhiteSpace(this string Text)
    {
        return string.IsNullOrEmpty(Text) || Text.Trim().Length == 0;
    }
}
