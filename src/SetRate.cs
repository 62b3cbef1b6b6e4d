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

    /// <summary>
    /// One more start of the menu: counted in PublicDataControl.GameCount and saved.
    /// </summary>
    public void Inc()
    {
        PublicDataControl.PDC.GameCount++;
        PublicDataControl.PDC.Save();
        if (!PublicDataControl.PDC.setComment && PublicDataControl.PDC.GameCount % EveryStarts == 0)
        {
            SceneAndWindowController.Instance.Show(WindowName);
        }
    }

    /// <summary>
    /// Opens the market's review page and stops asking.
    /// </summary>
    public void Rate()
    {
        comment.setComment();
        PublicDataControl.PDC.setComment = true;
        PublicDataControl.PDC.Save();
        SceneAndWindowController.Instance.Back();
    }

    public void Later()
    {
        SceneAndWindowController.Instance.Back();
    }
}
