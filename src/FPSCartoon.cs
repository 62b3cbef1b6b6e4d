/*
 * Counts frames in one-second windows and draws the latest count as an FPS label in the top-left
 * corner.
 */
using UnityEngine;

public class FPSCartoon : MonoBehaviour
{
    private float timeleft;    // Left time for current interval
    private float fps;
    private int frames;

    private readonly GUIStyle guiStyleHeader = new GUIStyle();

    void Awake()
    {
        guiStyleHeader.fontSize = 14;
        guiStyleHeader.normal.textColor = new Color(1, 1, 1);
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, 30, 30), "FPS: " + (int)fps, guiStyleHeader);
    }

    private void Update()
    {
        timeleft -= Time.deltaTime;
        frames++;
        // timeleft starts at 0, so the first frame reports 1 before a full second has been
        // counted.
        if (timeleft <= 0.0)
        {
            fps = frames;

            timeleft = 1.0f;
            frames = 0;
        }
    }
}
