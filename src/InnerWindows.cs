using UnityEngine;

/// <summary>
/// Helper class
/// </summary>
[System.Serializable]
public class InnerWindows
{
    /// <summary>
    /// Name window
    /// </summary>
    public string RootName;

    /// <summary>
    /// Game object window
    /// </summary>
    public GameObject Window;
}
