using System;
using UnityEngine;

/// <summary>
/// Save and Load in PlayerPrefs
/// </summary>
public static class ExtensionType
{
    #region Int Extention

    /// <summary>
    /// Save to PlayerPrefs to Name(key)
    /// </summary>
    /// <param name="v"></param>
    /// <param name="Name"></param>
    public static void Save(this int v, string Name)
    {
        // Both key and value are encrypted, so the same Name must be used with Load to read it
        // back.
        PlayerPrefs.SetString(Name.Encrypt(), v.ToString().Encrypt());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// return value string in PlayerPrefs (value Save with name "<b>Name</b>") 
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static int Load(this int v, string Name)
    {
        // A missing key defaults to an encrypted "0", so the decrypt path runs either way and
        // yields 0.
        var c = PlayerPrefs.GetString(Name.Encrypt(), "0".Encrypt());
        try
        {
            c = c.Decrypt();
            return int.Parse(c);
        }
        catch (Exception)
        {
            // Any decrypt or parse failure, such as a value edited outside the game, also returns
            // 0.
            return 0;
        }
    }

    #endregion

    #region Float Extention

    /// <summary>
    /// Save to PlayerPrefs to Name(key)
    /// </summary>
    /// <param name="v"></param>
    /// <param name="Name"></param>
    public static void Save(this float v, string Name)
    {
        PlayerPrefs.SetString(Name.Encrypt(), v.ToString().Encrypt());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// return value string in PlayerPrefs (value Save with name "<b>Name</b>") 
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static float Load(this float v, string Name)
    {
        var c = PlayerPrefs.GetString(Name.Encrypt(), "0".Encrypt());
        try
        {
            c = c.Decrypt();
            // float.Parse uses the current culture, as does ToString in Save, so a change of
            // culture between saving and loading can make this fail and return 0.
            return float.Parse(c);
        }
        catch (Exception)
        {
            return 0;
        }
    }

    #endregion

    #region String Extention

    /// <summary>
    /// Save to PlayerPrefs to Name(key)
    /// </summary>
    /// <param name="v"></param>
    /// <param name="Name"></param>
    public static void Save(this string v, string Name)
    {
        PlayerPrefs.SetString(Name.Encrypt(), v.ToString().Encrypt());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// return value string in PlayerPrefs (value Save with name "<b>Name</b>") 
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static string Load(this string v, string Name)
    {
        // A missing key returns an empty string; only a failed decrypt returns null.
        var c = PlayerPrefs.GetString(Name.Encrypt(), string.Empty);
        try
        {
            if (c != string.Empty) c = c.Decrypt();
            return c;
        }
        catch (Exception)
        {
            return null;
        }
    }

    #endregion
}
