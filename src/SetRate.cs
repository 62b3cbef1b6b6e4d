using System;
using UnityEngine;

/// <summary>
/// Counts the starts of the menu and, until the player has rated the game, opens the rating
/// window every EveryStarts starts. Rate and Later are for that window's buttons.
/// </summary>
public class SetRate : MonoBehaviour
{
    public static SetRate Instance;
    /// <summary>
    /// The rating window opens at every this many starts (5 opens it at the 5th, 10th, ...).
    /// </summary>
    public int EveryStarts = 5;
    /// <summary>
    /// The rating window's name in SceneAndWindowController.
    /// </summary>
    public string WindowName = "Rate";
    public comment comment;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// One more start of the menu: counted in PublicDataControl.GameCount and saved.
    /// </summary>
    public void Inc()
    {
        PublicDataControl pdc = GetData();
        pdc.GameCount++;
        pdc.Save();
        if (!pdc.setComment && EveryStarts > 0 && pdc.GameCount % EveryStarts == 0
            && SceneAndWindowController.Instance != null)
        {
            SceneAndWindowController.Instance.Show(WindowName);
        }
    }

    /// <summary>
    /// Opens the market's review page and stops asking.
    /// </summary>
    public void Rate()
    {
        if (comment != null)
        {
            try
            {
                comment.setComment();
            }
            catch (Exception e)
            {
                Debug.Log("Rating page could not be opened: " + e.Message);
            }
        }
        PublicDataControl pdc = GetData();
        pdc.setComment = true;
        pdc.Save();
        Close();
    }

    /// <summary>
    /// Closes the window; it opens again after EveryStarts more starts.
    /// </summary>
    public void Later()
    {
        Close();
    }

    void Close()
    {
        if (SceneAndWindowController.Instance != null)
            SceneAndWindowController.Instance.Back();
    }

    static PublicDataControl GetData()
    {
        if (PublicDataControl.PDC == null)
        {
            PublicDataControl pdc = new PublicDataControl();
            pdc.Reload();
        }
        return PublicDataControl.PDC;
    }
}
